using Presentation;

namespace App.Reporting
{
    /// <summary>
    /// The pad command service that RemotePadController calls (IStatusChecks): for each button a
    /// check when it is pressed and an action that runs after the pad has its acknowledgement. The
    /// four custom buttons run 004's remote pad commands (ISecondWorker), each the command that the
    /// settings map its pad key to, in the keys' order: TogglePresentationWindow,
    /// ToggleResultWindow, ToggleChartValueFormat, NoCommand. The program has no command for the
    /// back, forward and play/stop buttons, so their check refuses the press.
    /// </summary>
    public class RemotePadCommands : IStatusChecks
    {
        public bool IsOpen() { return false; }
        public bool IsClosed() { return false; }
        public bool HasChannels() { return false; }
        public bool HasResponses() { return false; }
        public bool CanSend() { return false; }
        public bool CanReceive() { return false; }

        public bool IsAuthorized() { return IsMapped(RemotePadCommandKeys.TogglePresentationWindow); }
        public bool IsSyncing() { return Run(RemotePadCommandKeys.TogglePresentationWindow); }
        public bool IsPaused() { return IsMapped(RemotePadCommandKeys.ToggleResultWindow); }
        public bool IsFinished() { return Run(RemotePadCommandKeys.ToggleResultWindow); }
        public bool HasErrors() { return IsMapped(RemotePadCommandKeys.ToggleChartValueFormat); }
        public bool IsRetryable() { return Run(RemotePadCommandKeys.ToggleChartValueFormat); }
        public bool CanCancel() { return IsMapped(RemotePadCommandKeys.NoCommand); }
        public bool IsDirty() { return Run(RemotePadCommandKeys.NoCommand); }

        /// <summary>
        /// A button is taken when its pad key names a command.
        /// </summary>
        private static bool IsMapped(string padKey)
        {
            return !string.IsNullOrEmpty(ServiceLocator.Resolve<ConfigurationStore>().GetString(padKey));
        }

        private static bool Run(string padKey)
        {
            return ServiceLocator.Resolve<ISecondWorker>().Execute(ServiceLocator.Resolve<ConfigurationStore>().GetString(padKey));
        }
    }
}
