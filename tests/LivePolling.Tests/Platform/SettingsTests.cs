using System;
using System.Collections.Generic;
using System.IO;
using App.Reporting;
using Xunit;

namespace LivePolling.Tests.Platform
{
    public class SettingsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
        private readonly Dictionary<string, string> defaults = new Dictionary<string, string> { { "Colour", "Red" }, { "Count", "3" } };

        private string File
        {
            get { return Path.Combine(folder, "Settings.xml"); }
        }

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void ASavedSettingIsWrittenToItsFileAndReadBackByTheNextStore()
        {
            PersistentSettings first = new PersistentSettings();
            first.Load(File, defaults);
            first.SetString("Colour", "Blue");

            PersistentSettings second = new PersistentSettings();
            second.Load(File, defaults);
            Assert.Equal("Blue", second.GetString("Colour"));
            Assert.Equal(3, second.GetInt("Count"));
        }

        [Fact]
        public void DefaultsApplyUntilSetAndRemoveGoesBackToTheDefault()
        {
            PersistentSettings store = new PersistentSettings();
            store.Load(File, defaults);
            Assert.False(System.IO.File.Exists(File));
            Assert.Equal("Red", store.GetString("Colour"));

            // A transient value lives in memory only: the next read of the file drops it.
            store.SetDefault("Colour", "Green");
            Assert.Equal("Green", store.GetString("Colour"));
            store.Reload();
            Assert.Equal("Red", store.GetString("Colour"));

            store.SetString("Colour", "Blue");
            Assert.Equal("Red", store.Remove("Colour"));
            Assert.Equal("Red", store.GetString("Colour"));
        }

        [Fact]
        public void UnknownKeysAndUnreadableValuesAreRefused()
        {
            PersistentSettings store = new PersistentSettings();
            store.Load(File, defaults);
            Assert.Throws<ArgumentException>(() => store.GetString("Size"));
            Assert.Throws<ArgumentException>(() => store.GetInt("Colour"));
            Assert.Throws<ArgumentException>(() => store.GetBool("Count"));
            Assert.Throws<KeyNotFoundException>(() => store.Remove("Size"));
            Assert.Throws<ArgumentNullException>(() => store.SetString("Colour", null));
        }
    }
}
