/*
 * Maps the remote pad's custom commands to function pairs, a predicate that says whether the
 * command is enabled and an action that performs it, registered in the base class under each
 * command's enum name. The constructor only registers these pairs. Initialize must run before any
 * command or query, because it resolves every collaborator from the service locator and the fields
 * stay null until then. The actions toggle window visibility or flip the stored chart label
 * format, while the overridden queries report window and session state or reset the session.
 */
using System;

using SelnoNia.Application_Core;
using SelnoNia.OR360_Core;

using log4net;

namespace Presentation
{
    /// <summary>
    /// Manages the associations between the built-in remote custom commands, whether they are enabled,
    /// and the delegate functions that actually perform the logic for that command.
    /// </summary>
    public class RemotePadCommandHandler : CommandHandlerBase
    {
        #region Members

        /// <summary>
        /// These collaborators are all resolved in Initialize; the constructor sets none of them.
        /// </summary>
        private IFirstWorker callbackFirstWorker;

        private IWindowState callbackWindowState;

        private ProgressStore callbackPresentation;

        private IChartLabelView callbackChartLabelView;

        private MessageBus callbackPreferenceWriter;

        private ConfigurationStore callbackPreferenceReader;

        private App.Reporting.IInvoker callbackDispatcher;

        #endregion

        #region Constructors
        private static readonly ILog log =
            LogManager.GetLogger(typeof(RemotePadCommandHandler));

        public RemotePadCommandHandler()
        {
            // Each command is registered under its enum member's ToString name together with its
            // predicate and action.
            AddCmdNameToBaseClassDict(RemotePadCustomCommand360.TogglePresentationWindow.ToString(), OpenPresentationWindowPredFunc, OpenPresentationWindowMethFunc);
            AddCmdNameToBaseClassDict(RemotePadCustomCommand360.ToggleResultWindow.ToString(), OpenResultWindowPredFunc, OpenResultWindowMethFunc);
            AddCmdNameToBaseClassDict(RemotePadCustomCommand360.ToggleChartValueFormat.ToString(), ToggleValueFormatPredFunc, TogggleValueFormatMethFunc); 

            // Add the None command.
            AddCmdNameToBaseClassDict(RemotePadCustomCommand360.None.ToString(), NoneCommandPredFunc, NoneCommandMethFunc);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize this object.
        /// </summary>
        public override void Initialize()
        {
            // Base initialization runs first, before the resolved services are stored.
            base.Initialize();
            callbackFirstWorker = ServiceLocator.Resolve<IFirstWorker>();
            callbackWindowState = ServiceLocator.Resolve<IWindowState>();
            callbackPresentation = ServiceLocator.Resolve<ProgressStore>();
            callbackChartLabelView = ServiceLocator.Resolve<IChartLabelView>();
            callbackPreferenceReader = ServiceLocator.Resolve<ConfigurationStore>();
            callbackPreferenceWriter = ServiceLocator.Resolve<MessageBus>();
            callbackDispatcher = ServiceLocator.Resolve<App.Reporting.IInvoker>();
        }

        /// <summary>
        /// Returns whether the 'open presentation window' remote button should be shown on the remote custom command bar.
        /// </summary>
        public override bool CanExecute()
        {
            // The IsValidQuestionBankSelected read goes through the dispatcher's Invoke, whereas
            // IsSessionReady and CheckWindowState query the window state directly.
            bool ret = callbackDispatcher.Invoke<bool>(() => callbackWindowState.IsValidQuestionBankSelected);
            log.Debug(@"CustomCommandPredicate, ret: " + ret);
            return ret;
        }

        /// <summary>
        /// Returns whether the session is ready, as reported by the window state.
        /// </summary>
        /// <returns></returns>
        public override bool IsSessionReady()
        {
            log.Debug(@"IsCustomCommandToggled: presentation window IS pushed/selected.");
            bool ret = callbackWindowState.IsSessionReady();
            return ret;
        }

        /// <summary>
        /// Returns whether the 'open STUDENT RESULTS window' remote button should be shown on the remote custom command bar.
        /// </summary>
        public override bool CanToggleResult()
        {
            // Same condition as CanExecute: both buttons depend only on whether a valid question
            // bank is selected.
            bool ret = callbackDispatcher.Invoke<bool>(() => callbackWindowState.IsValidQuestionBankSelected);
            log.Debug(@"CustomCommand2Predicate, ret: " + ret);
            return ret;
        }

        /// <summary>
        /// Returns the result of checking the window state.
        /// </summary>
        /// <returns></returns>
        public override bool CheckWindowState()
        {
            log.Debug(@"IsCustomCommand2Toggled: results window is pushed/selected.");
            bool ret = callbackWindowState.CheckWindowState();
            return ret;
        }

        /// <summary>
        /// Returns whether this handler is available.  Always true.
        /// </summary>
        public override bool IsAvailable()
        {
            log.Debug(@"In IsAvailable()");
            // No check is made; this handler always reports itself available.
            return true;
        }

        /// <summary>
        /// Resets the session.
        /// </summary>
        public override bool Reset()
        {
            log.Debug(@"In Reset()");
            // Reset is delegated to the worker, and the method returns true whatever the worker
            // does.
            callbackFirstWorker.ResetState();
            return true;
        }

        #region Command functions.

        /// <summary>
        /// Predicate function to determine whether 'open presentation window' should be enabled.  Always yes.
        /// </summary>
        /// <returns></returns>
        private bool OpenPresentationWindowPredFunc()
        {
            log.Debug(@"In OpenPresentationWindowPredFunc()");
            return true;
        }

        /// <summary>
        /// Toggles the visibility of the presentation window.
        /// </summary>
        private bool OpenPresentationWindowMethFunc()
        {
            log.Debug(@"In OpenPresentationWindowMethFunc()");

            // Reads the current visibility and writes its negation, so repeated presses alternate
            // between show and hide.
            callbackPresentation.ChartView.Visible = !callbackPresentation.ChartView.Visible;

            return true;
        }

        /// <summary>
        /// Predicate function to determine whether 'toggle result window' should be enabled.  Always yes.
        /// </summary>
        /// <returns></returns>
        private bool OpenResultWindowPredFunc()
        {
            log.Debug(@"In OpenResultWindowPredFunc()");
            return true;
        }

        /// <summary>
        /// Toggles the visibility of the result window.
        /// </summary>
        private bool OpenResultWindowMethFunc()
        {
            log.Debug(@"In OpenResultWindowMethFunc()");

            // Unlike the presentation toggle, this flips the chart view held by the chart label
            // view, not the one held by the presentation store.
            callbackChartLabelView.ChartView.Visible = !callbackChartLabelView.ChartView.Visible;

            return true;
        }

        /// <summary>
        /// Predicate function to determine whether 'toggle chart value format' should be enabled.  Always yes.
        /// </summary>
        /// <returns></returns>
        private bool ToggleValueFormatPredFunc()
        {
            log.Debug(@"In ToggleValueFormatPredFunc()");
            return true;
        }

        /// <summary>
        /// Switches the chart value label format preference between text and question number.
        /// </summary>
        private bool TogggleValueFormatMethFunc()
        {
            log.Debug(@"In TogggleValueFormatMethFunc()");

            // The current format is read from one resolved service and the new one is written
            // through another, both under LabelFormatKey.
            string currentFromPrefStr = callbackPreferenceReader.GetString(RemotePadCommandKeys.LabelFormatKey);
            ParseResult<ChartValueLabelFormat> parsed = LabelFormatParser.Parse(currentFromPrefStr);
            ChartValueLabelFormat currentSetting = parsed.Value;

            ChartValueLabelFormat newVal;
            // Only Text moves to QuestionNumber; any other parsed value becomes Text. For example,
            // a stored Text yields QuestionNumber, and the next press, now reading QuestionNumber,
            // yields Text again.
            if (currentSetting == ChartValueLabelFormat.Text)
            {
                log.Debug(@"Current value: " + currentSetting + ", Setting it to: " + ChartValueLabelFormat.QuestionNumber);
                newVal = ChartValueLabelFormat.QuestionNumber;
            }
            else
            {
                log.Debug(@"Current value: " + currentSetting + ", Setting it to: " + ChartValueLabelFormat.Text);
                newVal = ChartValueLabelFormat.Text;
            }

            // Stores the enum's name string, the same form the next press hands to
            // LabelFormatParser.
            callbackPreferenceWriter.WriteValue(RemotePadCommandKeys.LabelFormatKey, newVal.ToString());

            return true;
        }

        /// <summary>
        /// Predicate function to determine whether this command should be visible.  In this case, never.
        /// </summary>
        private bool NoneCommandPredFunc()
        {
            log.Debug(@"In NoneCommandPredFunc()");
            // Always false, so the None entry is reported as disabled.
            return false;
        }

        /// <summary>
        /// Must never be called.
        /// </summary>
        private bool NoneCommandMethFunc()
        {
            // Throws unconditionally; the only guard against a call is the false predicate above.
            throw new Exception(@"Should never call NoneCommandMethFunc!");
        }
        #endregion

        #endregion

    }
}
