/*
 * Declares a keyed configuration store with a typed getter and setter for each value type, loading
 * from a path plus a values dictionary, and reloading and saving.
 */
using System.Collections.Generic;

namespace App.Reporting
{
    public interface IConfigStore
    {
        bool Contains(string key);
        /// <summary>
        /// Reads the value as a bool; Contains tells whether the key is known.
        /// </summary>
        bool GetBool(string key);
        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        double GetDouble(string key);
        /// <summary>
        /// GetDate, SetDate and SetDefaultDate read and write dates as ProxySetting rather than
        /// DateTime.
        /// </summary>
        ProxySetting GetDate(string key);
        string GetString(string key);
        string GetRaw(string key);
        void Load(string path, IDictionary<string, string> values);
        void Reload();
        void SetBool(string key, bool value);
        void SetInt(string key, int value);
        void SetLong(string key, long value);
        void SetFloat(string key, float value);
        void SetDouble(string key, double value);
        void SetDate(string key, ProxySetting setting);
        void Save();
        void SetString(string key, string value);
        /// <summary>
        /// SetFlag, SetCount, SetTicks, SetRatio and SetWeight take the same value types as
        /// SetBool, SetInt, SetLong, SetFloat and SetDouble, in that order.
        /// </summary>
        void SetFlag(string key, bool value);
        void SetCount(string key, int value);
        void SetTicks(string key, long value);
        void SetRatio(string key, float value);
        void SetWeight(string key, double value);
        void SetDefaultDate(string name, ProxySetting setting);
        void SetDefault(string key, string value);
        /// <summary>
        /// Remove returns a string rather than void or bool, so callers get a value back when they
        /// remove a key.
        /// </summary>
        string Remove(string key);
    }
}
