using System;

namespace App.Reporting
{
    /// <summary>
    /// The terms page as TermsPresenter uses it. Open shows the page and returns at once, since
    /// the presenter hooks the buttons after it; SetName shows the address of the terms. Panel is
    /// the agreement box, Brightness the accept button and Volume the close button; View leaves
    /// the page for the one shown before it.
    /// </summary>
    public interface IDeviceSettings
    {
        void Open();
        void SetName(string termsAddress);
        IClickable Brightness { get; }
        ICheckable Panel { get; }
        IClickable Volume { get; }
        IPageNavigator View { get; }
    }

    /// <summary>
    /// A button of a page.
    /// </summary>
    public interface IClickable
    {
        bool IsEnabled { get; set; }
        event EventHandler Click;
    }

    /// <summary>
    /// A box of a page that is ticked or not.
    /// </summary>
    public interface ICheckable
    {
        bool Checked { get; set; }
        event EventHandler CheckedChanged;
    }

    /// <summary>
    /// Goes back from a page to the page shown before it.
    /// </summary>
    public interface IPageNavigator
    {
        void BackToLastPage();
    }
}
