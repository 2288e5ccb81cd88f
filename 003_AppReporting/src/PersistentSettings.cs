/*
 * Keeps string settings in two layers: a default dictionary given at load, and an override
 * dictionary read from and written to a settings file through the base ContextWrapper's
 * LoadFromFile, CreateNew and SaveToFile. Load stores the path and defaults, then calls Reload,
 * which clears the overrides and refills them from the file when it exists. Typed setters turn
 * values into strings and either change only the overrides or also call Save, which rebuilds the
 * context from every override and writes the whole file. Typed getters read through GetString,
 * where an override wins over its default, and parse the text back, throwing ArgumentException
 * when the key is unknown or the text does not parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using log4net;
using System.IO;
using SelnoNia.Application_Core.XML.Binding;
using System.Globalization;
namespace  App.Reporting { 
    public class PersistentSettings : ContextWrapper<SettingsType>, IConfigStore {
        /// <summary>
        /// Assigned only by Load; Reload and Save both need it set first.
        /// </summary>
        private string filePath;
        /// <summary>
        /// A private copy of the defaults passed to Load, so later changes to the caller's
        /// dictionary do not reach it. It stays null until Load runs, so Contains and every getter
        /// need Load first.
        /// </summary>
        private Dictionary<string, string> defaultSettings;
        /// <summary>
        /// Overrides keyed by setting name, filled from the file by ReadSettings and by the
        /// setters. Only these entries are ever written back; defaults never reach the file.
        /// </summary>
        private Dictionary<string, string> settings = new Dictionary<string, string>();
        /// <summary>
        /// Construction does no work; Load must follow before any get, set or save.
        /// </summary>
        public PersistentSettings() {
        }
        private static readonly ILog Log = LogManager.GetLogger(typeof(PersistentSettings));

        public void Load(string filePath, IDictionary<string, string> defaultSettings) {
            if (filePath == null) {
                throw new ArgumentNullException(StringResources.ReadString(93713), StringResources.ReadString(3515));
            }
            if (defaultSettings == null) {
                throw new ArgumentNullException(StringResources.ReadString(93746), StringResources.ReadString(3515));
            }
            this.filePath = filePath;
            // Reload runs last because it needs both filePath and the defaults in place, and it
            // discards any overrides set before this call.
            this.defaultSettings = new Dictionary<string, string>(defaultSettings);
            Reload();
        }

        /// <summary>
        /// Reads the file into memory and writes nothing to disk.
        /// </summary>
        public void Reload() {
            if (filePath == null) {
                throw new ArgumentNullException(StringResources.ReadString(93713), StringResources.ReadString(3515));
            }
            // Clearing first means a key removed from the file since the last load falls back to
            // its default instead of keeping a stale override.
            settings.Clear();
            if (File.Exists(filePath)) {
                base.LoadFromFile(filePath);
                ReadSettings();
                Log.Debug(StringResources.ReadString(93777) + settings.Count + StringResources.ReadString(93792) + filePath);
            } else {
                // A missing file leaves the overrides empty, so every lookup answers from the
                // defaults until something is set.
                base.CreateNew();
                Log.Debug(StringResources.ReadString(93833) + filePath + StringResources.ReadString(93969));
            }
        }

        /// <summary>
        /// Writes every in-memory override to the file. The override dictionary is kept as it is.
        /// </summary>
        public void Save() {
            // The order matters: the context is rebuilt from the overrides, then the folder is
            // created if needed, and only then is the file written.
            WriteSettings();
            EnsureDirectory();
            base.SaveToFile(filePath);
            Log.Debug(StringResources.ReadString(93974) + settings.Count + StringResources.ReadString(93987) + filePath);
        }

        public bool Contains(string key) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            // This checks only whether the key is known, as an override or as a default. The Get
            // methods rely on it as their existence check.
            return settings.ContainsKey(key) || defaultSettings.ContainsKey(key);
        }

        /// <summary>
        /// SetCount, SetFlag, SetTicks, SetRatio, SetWeight, SetDefaultDate and SetDefault change
        /// memory only; their values reach disk at the next Save, including the one any persistent
        /// setter triggers.
        /// </summary>
        public void SetCount(string key, int value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            SetTransient(key, value);
        }

        /// <summary>
        /// SetInt, SetBool, SetLong, SetFloat, SetDouble, SetDate and SetString save at once,
        /// rewriting the whole file with every override, pending transient ones included.
        /// </summary>
        public void SetInt(string key, int value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            SetPersistent(key, value);
        }

        public void SetFlag(string key, bool value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            SetTransient(key, value);
        }

        public void SetBool(string key, bool value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            SetPersistent(key, value);
        }

        public void SetTicks(string key, long value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            SetTransient(key, value);
        }

        public void SetLong(string key, long value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            SetPersistent(key, value);
        }

        public void SetRatio(string key, float value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            // Formatting with the invariant culture keeps the decimal point a dot, so GetFloat,
            // which parses with the invariant culture, reads it back; 0.5 is stored as "0.5" in
            // any locale.
            string text = value.ToString(CultureInfo.InvariantCulture);
            SetTransient(key, text);
        }

        public void SetWeight(string key, double value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            string text = value.ToString(CultureInfo.InvariantCulture);
            SetTransient(key, text);
        }

        public void SetDefaultDate(string key, ProxySetting value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            if (value == null) {
                throw new ArgumentNullException(StringResources.ReadString(94045));
            }
            // The stored text is the Signature, and GetDate later expects text that
            // ProxySetting.TryParse accepts.
            string text = value.Signature;
            SetTransient(key, text);
        }

        public void SetFloat(string key, float value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            string text = value.ToString(CultureInfo.InvariantCulture);
            SetPersistent(key, text);
        }

        public void SetDouble(string key, double value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            string text = value.ToString(CultureInfo.InvariantCulture);
            SetPersistent(key, text);
        }

        public void SetDate(string key, ProxySetting value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            if (value == null) {
                throw new ArgumentNullException(StringResources.ReadString(94070));
            }
            string text = value.Signature;
            SetPersistent(key, text);
        }

        public void SetDefault(string key, string value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            if (value == null) {
                throw new ArgumentNullException(StringResources.ReadString(94045), StringResources.ReadString(3515));
            }
            SetTransient(key, value);
        }

        /// <summary>
        /// Nothing is deleted: the default value is copied into the overrides and returned, and it
        /// is written to the file at the next Save. A key with no default makes the dictionary
        /// indexer throw KeyNotFoundException.
        /// </summary>
        public string Remove(string key) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            string text = defaultSettings[key];
            SetTransient(key, text);
            return text;
        }

        public void SetString(string key, string value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            if (value == null) {
                throw new ArgumentNullException(StringResources.ReadString(94045), StringResources.ReadString(3515));
            }
            SetPersistent(key, value);
        }

        public int GetInt(string key) {
            // Contains also rejects a null key with ArgumentNullException, so no separate null
            // check is needed here.
            if (!Contains(key)) {
                throw new ArgumentException(StringResources.ReadString(94095) + key + StringResources.ReadString(94136));
            }
            string text = GetString(key);
            int result;
            // This overload parses with the current culture's integer rules; SetInt stores the
            // boxed int's ToString text, so 42 is saved as "42" and read back as 42.
            if (!Int32.TryParse(text, out result)) {
                throw new ArgumentException(StringResources.ReadString(94253) + text + StringResources.ReadString(94316) + key);
            }
            return result;
        }

        public long GetLong(string key) {
            if (!Contains(key)) {
                throw new ArgumentException(StringResources.ReadString(94095) + key + StringResources.ReadString(94136));
            }
            string text = GetString(key);
            long result;
            if (!Int64.TryParse(text, out result)) {
                throw new ArgumentException(StringResources.ReadString(94343) + text + StringResources.ReadString(94316) + key);
            }
            return result;
        }

        public float GetFloat(string key) {
            if (!Contains(key)) {
                throw new ArgumentException(StringResources.ReadString(94095) + key + StringResources.ReadString(94136));
            }
            string text = GetString(key);
            float result;
            // NumberStyles.Float accepts a sign, a decimal point and an exponent but no thousands
            // separator, which matches the invariant text written by SetFloat and SetRatio.
            if (!Single.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) {
                throw new ArgumentException(StringResources.ReadString(94408) + text + StringResources.ReadString(94316) + key);
            }
            return result;
        }

        public double GetDouble(string key) {
            if (!Contains(key)) {
                throw new ArgumentException(StringResources.ReadString(94095) + key + StringResources.ReadString(94136));
            }
            string text = GetString(key);
            double result;
            if (!Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) {
                throw new ArgumentException(StringResources.ReadString(94475) + text + StringResources.ReadString(94316) + key);
            }
            return result;
        }

        public bool GetBool(string key) {
            if (!Contains(key)) {
                throw new ArgumentException(StringResources.ReadString(94095) + key + StringResources.ReadString(94136));
            }
            string text = GetString(key);
            bool result;
            // Boolean.TryParse ignores case and surrounding white space, so the "True" or "False"
            // text that SetBool and SetFlag store round-trips.
            if (!Boolean.TryParse(text, out result)) {
                throw new ArgumentException(StringResources.ReadString(94544) + text + StringResources.ReadString(94316) + key);
            }
            return result;
        }

        public ProxySetting GetDate(string key) {
            if (!Contains(key)) {
                throw new ArgumentException(StringResources.ReadString(94095) + key + StringResources.ReadString(94136));
            }
            string text = GetString(key);
            ProxySetting result;
            if (!ProxySetting.TryParse(text, out result)) {
                throw new ArgumentException(StringResources.ReadString(94609) + text + StringResources.ReadString(94316) + key);
            }
            return result;
        }

        public string GetString(string key) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024));
            }
            if (!Contains(key)) {
                throw new ArgumentException(StringResources.ReadString(94095) + key + StringResources.ReadString(94136));
            }
            string text = null;
            // An override wins; the default is read only when no override exists, and Contains has
            // already shown that one of the two holds.
            if (settings.ContainsKey(key)) {
                text = settings[key];
            } else {
                text = defaultSettings[key];
            }
            return text;
        }

        /// <summary>
        /// Reads the default alone and ignores any override, so it shows what Remove would restore
        /// for this key.
        /// </summary>
        public string GetRaw(string key) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024));
            }
            string text;
            if (!defaultSettings.TryGetValue(key, out text)) {
                throw new ArgumentException(StringResources.ReadString(94690) + key);
            }
            return text;
        }

        private void ReadSettings() {
            SettingsType context = base.Context;
            SettingType[] entries = context.Setting;
            if (entries == null) {
                return;
            }
            foreach (SettingType setting in entries) {
                string text = setting.Value;
                // A file entry with a null value is held as an empty string, so a later GetString
                // returns "" for it rather than null.
                if (setting.Value == null) {
                    text = string.Empty;
                }
                // With duplicate keys in the file, the last entry wins because each one overwrites
                // through the indexer.
                settings[setting.Key] = text;
            }
        }

        private void WriteSettings() {
            // CreateNew resets the context, so entries for keys no longer in the overrides are not
            // carried into the saved file.
            base.CreateNew();
            SettingsType context = base.Context;
            foreach (KeyValuePair<string, string> entry in settings) {
                SettingType setting = new SettingType();
                setting.Key = entry.Key;
                setting.Value = entry.Value;
                // The setting array is rebuilt one entry at a time by passing the new entry and
                // the current array to ActivityLog.Append and storing the result; entries follow
                // the dictionary's enumeration order.
                context.Setting = ActivityLog.Append(setting, context.Setting);
            }
        }

        private void SetTransient(string key, object value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            if (value == null) {
                throw new ArgumentNullException(StringResources.ReadString(94045), StringResources.ReadString(3515));
            }
            // Every value is stored as its ToString text, so SetFlag(key, true) stores "True" and
            // SetTicks(key, 10L) stores "10".
            settings[key] = value.ToString();
        }

        private void SetPersistent(string key, object value) {
            if (key == null) {
                throw new ArgumentNullException(StringResources.ReadString(94024), StringResources.ReadString(3515));
            }
            if (value == null) {
                throw new ArgumentNullException(StringResources.ReadString(94045), StringResources.ReadString(3515));
            }
            SetTransient(key, value);
            // Each persistent call pays for a full file write, so a run of persistent sets writes
            // the file once per call.
            Save();
        }

        private void EnsureDirectory() {
            string directory = Path.GetDirectoryName(filePath);
            // A bare file name such as "settings.dat" gives an empty directory name, and the check
            // is skipped because the file goes in the working directory.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory)) {
                Log.Debug(StringResources.ReadString(94781) + directory + StringResources.ReadString(94830));
                Directory.CreateDirectory(directory);
                Log.Debug(StringResources.ReadString(94781) + directory + StringResources.ReadString(1328));
            }
        }
    }
}
