/*
 * Declares a read-only map of a handset's controls: buttons for navigation, playback and home, and
 * for each feature a switch or details check box paired with a choice label.
 */
namespace Presentation { using System; using System.Text; using System.Drawing;
    /// <summary>
    /// Every member is a getter only, so the implementation fixes which object stands for each
    /// control; result and presentation pair their ChoiceLabel with an IDetailsCheckBox instead of
    /// an IBoolSwitch.
    /// </summary>
    public interface IRemoteButtonMap { IRemoteButton UpButton { get; } IRemoteButton DownButton { get; } IRemoteButton LeftButton { get; } IRemoteButton RightButton { get; } IRemoteButton OkButton { get; } IRemoteButton BackButton { get; } IRemoteButton NextButton { get; } IRemoteButton PreviousButton { get; } IRemoteButton PlayButton { get; } IRemoteButton StopButton { get; } IBoolSwitch ResultSwitch { get; } ChoiceLabel ResultValue { get; } IDetailsCheckBox ResultOption { get; } ChoiceLabel PresentationValue { get; } IDetailsCheckBox PresentationOption { get; } ChoiceLabel ChartValue { get; } IBoolSwitch ChartSwitch { get; } ChoiceLabel ChartNextValue { get; } IBoolSwitch ChartPreviousSwitch { get; } IBoolSwitch ChartLabelSwitch { get; } ChoiceLabel ChartLabelValue { get; } IBoolSwitch NotesSwitch { get; } ChoiceLabel NotesValue { get; } IBoolSwitch ZoomSwitch { get; } ChoiceLabel ZoomValue { get; } IBoolSwitch MenuSwitch { get; } ChoiceLabel MenuValue { get; } IBoolSwitch HelpSwitch { get; } ChoiceLabel HelpValue { get; } IBoolSwitch ExitSwitch { get; } ChoiceLabel ExitValue { get; } IRemoteButton HomeButton { get; } }
}
