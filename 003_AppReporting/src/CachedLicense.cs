/*
 * Presents a ComStateStore as a license. The key is the store's last result, and disposing the
 * license disposes the store that the provider table still holds.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace App.Reporting
{
    [ComVisible(false)]
    internal class CachedLicense : License
    {
        private ComStateStore store;

        public CachedLicense(ComStateStore store)
        {
            this.store = store;
        }

        public override string LicenseKey { get { return store.LastResult; } }
        public override void Dispose() { store.Dispose3(); }

        public ComStateStore Record { get { return store; } }
    }
}
