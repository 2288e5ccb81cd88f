using SelnoNia.Desktop_Core.Module.SystemBase;

namespace App.Reporting
{
    /// <summary>
    /// One entry of the proxy mode list: the mode and the text shown for it (002's NamedValue).
    /// </summary>
    public class ProxyModeItem : Analysis.NamedValue
    {
        public ProxyModeItem(WebProxyMode mode, string text)
            : base(mode, text)
        {
        }

        public object Data
        {
            get { return Value; }
        }
    }
}
