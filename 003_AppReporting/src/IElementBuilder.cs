using System;

namespace App.Reporting
{
    /// <summary>
    /// A menu item: its caption, whether it shows, its click (Changed), and the items under it.
    /// </summary>
    public interface IElementBuilder
    {
        string Caption { get; set; }
        bool IsVisible { get; set; }
        event EventHandler Changed;
        IElementBuilder AddHandler(string caption);
    }
}
