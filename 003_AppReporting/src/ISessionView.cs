/*
 * Groups every part of a session screen: header, left, center and right panels as device event
 * sources, progress and menu toggles, title and footer, navigation and action buttons, and three
 * icons, plus Refresh.
 */
namespace App.Reporting
{
    public interface ISessionView
    {
        void Refresh();
        IEditableItem Header { get; }
        IDeviceEventSource LeftPanel { get; }
        IDeviceEventSource CenterPanel { get; }
        IDeviceEventSource RightPanel { get; }
        INamedToggle Progress { get; }
        INotifiable TitleLabel { get; }
        IActionItem BackButton { get; }
        IActionItem NextButton { get; }
        IActionItem SkipButton { get; }
        IActionItem SaveButton { get; }
        IActionItem ExitButton { get; }
        /// <summary>
        /// Menu is an INamedToggle here, whereas IDetailView exposes its menu as INotifiable.
        /// </summary>
        INamedToggle Menu { get; }
        INotifiable Footer { get; }
        IActionItem HelpButton { get; }
        IActionItem SettingsButton { get; }
        INotifiable CloseButton { get; }
        IQuestionItem HeaderIcon { get; }
        IQuestionItem FooterIcon { get; }
        IQuestionItem StatusIcon { get; }
    }
}
