using System.Windows.Forms;
using SelnoNia.Desktop_Core.UI;

namespace App.Reporting
{
    /// <summary>
    /// The web proxy dialog as ProxyConfigurator uses it. Render builds the dialog afresh and Model
    /// is its window. Layout is the proxy mode list; Header and Footer hold the proxy address and
    /// port, Toolbar switches the proxy account on, Sidebar, Content and Status hold its user
    /// name, password and domain; Width tests the connection, Height saves and Margin cancels.
    /// </summary>
    public interface IDeviceView
    {
        void Render();
        Form Model { get; }
        ChoiceField Layout { get; }
        TextField Header { get; }
        TextField Footer { get; }
        CheckField Toolbar { get; }
        TextField Sidebar { get; }
        TextField Content { get; }
        TextField Status { get; }
        CommandButton Width { get; }
        CommandButton Height { get; }
        CommandButton Margin { get; }
    }
}
