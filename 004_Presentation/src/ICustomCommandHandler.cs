/*
 * Declares a handler for RemotePadCommand: three toggle commands and two reserved values.
 */
namespace Presentation { using System;
    public interface ICustomCommandHandler { void ExecuteCommand(RemotePadCommand command); }
    public enum RemotePadCommand { @ToggleResultWindow, @TogglePresentationWindow, @ToggleChartValueFormat, @Reserved3, @Reserved4 }
}
