using App.Reporting;
using Xunit;

namespace LivePolling.Tests
{
    public class HiddenStringTests
    {
        [Fact]
        public void EveryAccessorReadsTheEmbeddedPlaceholderAsBlank()
        {
            Assert.Equal(string.Empty, StringResources.ReadString(148791));
            Assert.Equal(string.Empty, CommLink.Strings.Get(5242));
            Assert.Equal(string.Empty, Analysis.ResourceStrings.GetString(4118));
            Assert.Equal(string.Empty, global::ResourceStrings.GetString(6453));
            Assert.Equal(string.Empty, Analysis.ResourceStrings2.GetString(16213));
            Assert.Equal(string.Empty, Presentation.LogMessages.Get(30852));
        }
    }
}
