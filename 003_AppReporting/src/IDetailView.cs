/*
 * Groups a detail screen's parts: header, three panels and a footer as device event sources, a
 * progress toggle, navigation buttons, title, menu and close, plus Refresh.
 */
namespace App.Reporting
{
    public interface IDetailView
    {
        void Refresh();
        IEditableItem Header { get; }
        IDeviceEventSource LeftPanel { get; }
        IDeviceEventSource RightPanel { get; }
        INamedToggle Progress { get; }
        INotifiable TitleLabel { get; }
        IDeviceEventSource CenterPanel { get; }
        IActionItem BackButton { get; }
        IActionItem NextButton { get; }
        INotifiable SkipButton { get; }
        IDeviceEventSource Footer { get; }
        INotifiable Menu { get; }
        INotifiable CloseButton { get; }
    }
}
