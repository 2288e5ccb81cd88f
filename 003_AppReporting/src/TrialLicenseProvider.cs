/*
 * Supplies licenses for component types from a static table that maps each Type to a ComStateStore
 * filled by Register. In design mode it loads the registered store if needed and writes its key
 * into the license context. At run time it copies any saved key back into the store. Both paths
 * wrap the store in a CachedLicense, and any exception yields null.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace App.Reporting
{
    [ComVisible(false)]
    internal class TrialLicenseProvider : LicenseProvider
    {
        #region FIELDS
        internal static Hashtable Licenses = new Hashtable();
        #endregion FIELDS

        #region CONSTRUCTORS
        public TrialLicenseProvider() { }
        #endregion CONSTRUCTORS

        #region METHODS
        public static void Register(Type type,
            ComStateStore store)
        {
            // Registering a type again replaces its store. Find and GetLicense see null for a type
            // that was never registered.
            Licenses[type] = store;
        }

        public static ComStateStore Find(Type type)
        {
            return Licenses[type] as ComStateStore;
        }

        public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            try
            {
                ComStateStore store = null;
                store = Licenses[type] as ComStateStore;

                if (context.UsageMode == LicenseUsageMode.Designtime)
                {
                    if (store == null) return null;
                    if (ByteHelper.IsNullOrEmpty(store.LastResult))
                    {
                        bool returnvalue = store.Load();
                    }
                    // Persistent stores save their encoded state, other stores their last result.
                    string strKeyToSave = true == store.IsPersistent ? store.EncodeState() : store.LastResult;
                    context.SetSavedLicenseKey(type, strKeyToSave);
                    return new CachedLicense(store);
                }

                string strValue = context.GetSavedLicenseKey(type, null);
                // An absent or empty saved key leaves the store's current result as it was.
                if (!ByteHelper.IsNullOrEmpty(strValue)) store.LastResult = strValue;

                return new CachedLicense(store);
            }
            catch { }
            return null;
        }
        #endregion METHODS
    }
}
