/*
 * Runs a report-export dialog. The constructor needs a non-empty list of report types. Execute
 * fetches its collaborators from ServiceLocator, fills the format list, adds one radio button per
 * report type and wires the submit, close and survey-status events. On submit, the session is
 * checked, an optional anonymous-answer choice is asked and a save path is picked; rendering then
 * runs through the progress scheduler, whose callback either shows an error or offers to open the
 * file. Rendering fills a FlexCelReport from the session and runs it against a culture-specific
 * template file or the type's embedded bytes, writing Excel directly and PDF or HTML through an
 * in-memory workbook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using log4net;
using System.IO;
using System.Diagnostics;
using Analysis;
using FlexCel.Report;
using FlexCel.XlsAdapter;
using FlexCel.Render;
using SelnoNia.Desktop_Core.UI;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
    /// <summary>
    /// Holds the dialog state shared between Execute and the event handlers it registers. Execute
    /// must run before any handler, because it assigns most of the collaborator fields those
    /// handlers use.
    /// </summary>
    public class ReportGenerator : IFinishable
    {
        //Default culture
        private const string DEFAULT_CULTURETWO = "en";

        //Collection of the reports
        private IList<ResponseMessage> _Report_Types;
        //Manages displaying the report.
        private IAnswerPanel _Results_View_Controller;
        //Manages displaying progress of report creation.
        private IRetryScheduler _Progress_View_Controller;
        //Manages error messages.
        private IInvoker _Error_Report_View_Controller;
        //Global application data.
        private IQuestionGroup _Application_Data;
        //Config
        private ISurveyClient _Report_Configuration;
        //List of all the radio buttons
        private List<IActionItem> _Radio_Button_Controllers = new List<IActionItem>();
        //Asks whether anonymous answers are exported.
        private ResponseDialogPresenter _Report_Participant_List_Choice_Controller;
        //Currently selected report type
        private ResponseMessage _Current_Report_Type;
        
        /// <summary>
        /// Starting folder for the save dialog. It is seeded from ILabelSet.Title in Execute and
        /// replaced by the folder of each path the user picks, so the next save starts where the
        /// last one went.
        /// </summary>
        private string _Directory_Hint;

        /// <summary>
        /// The list is copied so later changes to the caller's list do not affect it. Null and
        /// empty lists are rejected because Execute calls First() on both the type list and the
        /// button list it builds from it.
        /// </summary>
        public ReportGenerator(IList<ResponseMessage> _Report_Types) {
            if (_Report_Types == null) { throw new ArgumentNullException("reportTypes"); }
            if (_Report_Types.Count == 0) { throw new ArgumentException("Report Controller Cannot be built with 0 Report Types"); }
            this._Report_Types = new List<ResponseMessage>(_Report_Types);
        }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ReportGenerator));

        public void Execute() {

            _Error_Report_View_Controller = ServiceLocator.Create2<IInvoker>();
            _Application_Data = ServiceLocator.Create2<IQuestionGroup>();
            _Results_View_Controller = ServiceLocator.Create2<IAnswerPanel>();
            _Progress_View_Controller = ServiceLocator.Create2<IRetryScheduler>();
            _Report_Configuration = ServiceLocator.Create2<ISurveyClient>();
            ILabelSet e = ServiceLocator.Create2<ILabelSet>();
            _Directory_Hint = e.Title;
            
            //UI chrome

            _Results_View_Controller.Clear();
            // Excel is always entry 0, so the Current assignment below makes it the default
            // format.
            _Results_View_Controller.Answers.AddItem(UiStrings.Report_Format_Excel);

            // PDF is offered only when the view reports IsReadOnly.
            if (_Results_View_Controller.IsReadOnly)
                _Results_View_Controller.Answers.AddItem(UiStrings.Report_Format_PDF);

            _Results_View_Controller.Answers.Current = _Results_View_Controller.Answers.GetValue(0);

            //Register event handlers for the presentation layer.
            bool hasReportTypes = false;
            //Add the buttons.
            foreach (ResponseMessage rt in _Report_Types) {
                // One button per report type. Each anonymous handler captures that iteration's
                // button and type, so an activation reports its own type.
                IActionItem radio_button_controller = _Results_View_Controller.GetAnswerButton(rt);
                _Radio_Button_Controllers.Add(radio_button_controller);

                radio_button_controller.Activated += delegate (Object sender, EventArgs args) {
                    Handle_View_Radio_Checked_Changed(radio_button_controller, rt);
                };

                // If any type is confirmed, the anonymous-answer dialog is created once here.
                // Handle_Generate_Report_Clicked asks it only for confirmed types, which relies on
                // it existing.
                if (rt.IsConfirmed) hasReportTypes = true;
            }

            if (hasReportTypes) {
                _Report_Participant_List_Choice_Controller = new ResponseDialogPresenter();
                _Report_Participant_List_Choice_Controller.Attach();
            }

            // The first button is switched on and the first type made current, so the UI and
            // _Current_Report_Type agree before any click.
            _Radio_Button_Controllers.First().IsEnabled3 = true;
            _Current_Report_Type = _Report_Types.First();

            _Results_View_Controller.SubmitButton.Click += delegate (Object sender, EventArgs args) {
                Handle_Generate_Report_Clicked();
            };

            _Results_View_Controller.CloseButton.Click += delegate (Object sender, EventArgs args) {
                Handle_Close_Clicked();
            };

            // A status change disables generation and a pause re-enables it, through
            // Set_Generate_Enabled.
            _Report_Configuration.StatusChanged += Handle_Status_Changed;
            _Report_Configuration.Paused += Handle_Paused;
        }

        /// <summary>
        /// Makes the buttons act as a radio group. Only a button that is now on changes the current
        /// type, and that button turns all the others off. If turning them off raises their
        /// Activated events, the IsEnabled3 check makes those calls do nothing.
        /// </summary>
        private void Handle_View_Radio_Checked_Changed(IActionItem sender, ResponseMessage rt) {
            //Set the Current Report Type
            if (sender.IsEnabled3) {
                Log.Debug("Changing Current report type to " + rt.DeviceId);
                this._Current_Report_Type = rt;
                
                foreach (IActionItem otherButton in _Radio_Button_Controllers) {
                    if (otherButton == sender) continue;
                    otherButton.IsEnabled3 = false;
                }
            }
        }

        /// <summary>
        /// The view stays open while Header.AutoConnect is set. Handle_Close_Clicked clears that
        /// flag, so after Close has been clicked, this call hides and closes the header.
        /// </summary>
        public void Complete() {
            if (_Results_View_Controller.Header.AutoConnect) {
                Log.Debug("Results view is kept open");
                return;
            }
            Log.Debug("Closing results view");
            _Results_View_Controller.Header.Hide();
            _Results_View_Controller.Header.Close();
        }

        private void Handle_Generate_Report_Clicked() {

            if (this._Current_Report_Type == null) { throw new Exception("Expected Application Data to not be null"); }

            Log.Debug("Rendering report for Response Session " + _Current_Report_Type.DeviceId);

            // The check has already shown the user a message when it returns false, so this just
            // stops.
            if (!Check_Active_Response_Session_Contains_No_Data(_Current_Report_Type.DeviceId)) {
                return;
            }

            bool exportAnonymousAnswers = false;

            // Only confirmed types ask about anonymous answers. Cancel aborts generation; for
            // other types exportAnonymousAnswers stays false.
            if (_Current_Report_Type.IsConfirmed) {
                if (!Report_Participant_List_Choice(out exportAnonymousAnswers)) {
                    Log.Debug("User cancelled report generation");
                    return;
                }
            }

            // The session, path and format are captured here, before scheduling, so the background
            // work uses the values from the moment of the click.
            SessionBase reportData = _Application_Data.Current;
            string outputFilePath = GetOutputFilePath();

            if (outputFilePath == null) {
                Log.Debug("User refused to write report files. Abort.");
                return;
            }
            string reportFormat = (string)_Results_View_Controller.Answers.Current;
            // The first delegate does the rendering. The second gets the exception, or null on
            // success, and either reports the failure or offers to open the file. The last
            // argument is the progress caption.
            _Progress_View_Controller.ScheduleWithFailure(() => {
                Log.Debug("Report rendering on UI thread=" + exportAnonymousAnswers);
                Render_Current_Report_To_Output_File(reportData, exportAnonymousAnswers, reportFormat, outputFilePath);
            }, ex => {
                if (ex!=null)
                {
                    Log.Error("Exception thrown report generation", ex);
                    _Error_Report_View_Controller.Register(UiStrings.Unexpected_Error_Occurred, _Report_Configuration.Caption, null);
                    return;
                }
                Open_The_Generated_Report(outputFilePath);
            }, UiStrings.Generating_Report);
        }

        private void Handle_Close_Clicked() {
            Log.Debug("Saw the Close_Click event");
            _Results_View_Controller.Header.AutoConnect = false;
        }

        private void Handle_Status_Changed(object sender, ContextEventArgs args) {
            Log.Debug("Survey client status changed, report generation disabled");
            Set_Generate_Enabled(false);
        }

        private void Handle_Paused(object sender, ContextEventArgs args) {
            Log.Debug("Survey client paused, report generation enabled");
            Set_Generate_Enabled(true);
        }

        /// <summary>
        /// Besides the submit button, the same flag is passed to SetAutoClose on the
        /// anonymous-answer dialog when that dialog was created.
        /// </summary>
        private void Set_Generate_Enabled(bool e) {
            _Results_View_Controller.SubmitButton.IsEnabled = e;
            if (_Report_Participant_List_Choice_Controller != null)
            {
                _Report_Participant_List_Choice_Controller.SetAutoClose(e);
            }
        }

        /// <summary>
        /// Excel is rendered straight into the target file. Other formats are buffered in memory,
        /// because they must be reopened as a workbook and converted before anything is written to
        /// disk.
        /// </summary>
        private Stream GetFinalDestinationStream(string reportFormat, string outputFilePath) {
            Stream result;
            if (reportFormat == UiStrings.Report_Format_Excel) {
                result = new FileStream(outputFilePath, FileMode.Create, FileAccess.ReadWrite);
            } else {
                result = new MemoryStream();
            }
            return result;
        }

        /// <summary>
        /// Expects finalDestination to be rewound to the start by the caller. PDF and HTML each
        /// write their own file at outputFilePath; any other format, Excel included, throws.
        /// </summary>
        private void ExportReportStreamToOutputFile(Stream finalDestination, string reportFormat, string outputFilePath) {
            // If this isn't an Excel file we need some help
            XlsFile _Workbook = new XlsFile(true);
            _Workbook.Open(finalDestination);

            if (reportFormat == UiStrings.Report_Format_PDF) {
                WritePdfOutputFile(_Workbook, outputFilePath);
                return;
            }

            if (reportFormat == UiStrings.Report_Format_HTML) {
                WriteHTMLOutputFile(_Workbook, outputFilePath);
                return;
            }

            throw new Exception("Unexpected file format: " + reportFormat);
        }

        private void WritePdfOutputFile(XlsFile _Workbook, string outputFilePath) {
            Log.Debug("Writing Report File with PDF Converter @ Path" + outputFilePath);
            // FileMode.Create overwrites any existing file at the chosen path.
            using (FileStream file = new FileStream(outputFilePath, FileMode.Create)) {
                ReportExporter.ExportPdf(_Workbook, file);
            }
            Log.Debug("Report File has been Generated The following path: " + outputFilePath);
        }

        private void WriteHTMLOutputFile(XlsFile _Workbook, string outputFilePath) {
            Log.Debug("Writing Report File with HTML Converter @ Path" + outputFilePath);
            FlexCelHtmlExport export = new FlexCelHtmlExport();

            export.Workbook = _Workbook;
            // Overwriting is allowed so a path the user already confirmed in the save dialog can
            // be replaced.
            export.AllowOverwritingFiles = true;
            string HTMLPath = null;
            export.Export(outputFilePath, HTMLPath);
            Log.Debug("Report File has been Generated The following path: " + outputFilePath);
        }

        /// <summary>
        /// Obtains the location where the user wants to save the output file.
        /// </summary>
        /// <returns></returns>
        private string GetOutputFilePath() {

            // Picks the file filter's extension from ResourcePaths by format. An unknown format
            // throws before any dialog is shown.
            string reportFormat = (string)_Results_View_Controller.Answers.Current;
            string extension;

            if (reportFormat == UiStrings.Report_Format_Excel) {
                extension = ResourcePaths.ThemeFolder;
            } else if (reportFormat == UiStrings.Report_Format_PDF) {
                extension = ResourcePaths.LocaleFolder;
            } else if (reportFormat == UiStrings.Report_Format_HTML) {
                extension = ResourcePaths.UpdateFolder;
            } else {
                throw new Exception("Unexpected file format: " + reportFormat);
            }
            
            FileFilter fileSelectionConfig = new FileFilter(reportFormat, extension);

            // Builds the suggested file name. Example: FilePath "Quiz.xml" and DeviceId "Summary"
            // give "Quiz_Summary_" followed by the timestamp. With no FilePath, the name starts at
            // "Summary_".
            string subjectName = _Application_Data.Current.FilePath;
            string subject = string.Empty;
            if (!string.IsNullOrEmpty(subjectName)) {
                subject += Path.GetFileNameWithoutExtension(subjectName);
                subject += "_";
            }
            subject += _Current_Report_Type.DeviceId;
            subject += "_";
            subject += DateTime.Now.ToString("yyy-MM-dd-HHmmss");
            // Decode shows the save dialog at the current hint with the suggested name. A null
            // result means the user cancelled: the hint stays unchanged and the caller aborts.
            string result = _Error_Report_View_Controller.Decode(_Directory_Hint, fileSelectionConfig, subject);
            if (result != null) {
                _Directory_Hint = Path.GetDirectoryName(result);
            }

            Log.Debug("User selected file " + result);
            return result;
        }

        /// <summary>
        /// Renders the current report type with the given session data into the output file in the given format.
        /// </summary>
        private void Render_Current_Report_To_Output_File(SessionBase reportData, bool exportAnonymousAnswers, string reportFormat, string outputFilePath) {
            // Declared outside the try so the finally block can dispose the stream even when
            // rendering throws partway through.
            Stream finalDestination = null;
            try {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                FlexCelReport _Flex_CELL_Report_Engine = new FlexCelReport(true);
                Configure_Report_Engine_For_Render(reportData, exportAnonymousAnswers, _Flex_CELL_Report_Engine);
                finalDestination = GetFinalDestinationStream(reportFormat, outputFilePath);

                byte[] reportBytes;
                // When the configuration is busy, the template is read from disk by UI culture,
                // and CreateCustomTempFilePath throws if no file is found. Otherwise the report
                // type's embedded Payload bytes are used.
                if (_Report_Configuration.IsBusy) {
                    string xlsFilePath = CreateCustomTempFilePath(_Current_Report_Type);
                    Log.Debug("We are trying to load path " + _Current_Report_Type.DeviceId + " in order to write " + xlsFilePath + " to it");
                    reportBytes = File.ReadAllBytes(xlsFilePath);
                } else {
                    Log.Debug("We are trying to load the embedded template in order to write " + _Current_Report_Type.DeviceId + " to it");
                    reportBytes = _Current_Report_Type.Payload;
                }
                ReportExporter.RunReport(reportBytes, finalDestination, _Flex_CELL_Report_Engine);
                sw.Stop();
                Log.Debug("Render complete, elapsed: " + sw.ElapsedMilliseconds + " ms.");
                // Excel output is already in the target file and only needs flushing and closing;
                // the later Dispose on a closed stream is harmless. Other formats are rewound to
                // position 0 so the workbook reads the rendered bytes from the start.
                if (reportFormat == UiStrings.Report_Format_Excel) {
                    finalDestination.Flush();
                    finalDestination.Close();
                    Log.Debug("Preserved excel file at " + outputFilePath);
                } else {
                    finalDestination.Position = 0;
                    ExportReportStreamToOutputFile(finalDestination, reportFormat, outputFilePath);
                }
            } finally {
                if (finalDestination != null) {
                    finalDestination.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks if the current repor generation session cannot be rendered and updates GUI if this is the
        /// case.
        /// </summary>
        private bool Check_Active_Response_Session_Contains_No_Data(string reportType) {
            // True means the report may be generated. False means a message has already been
            // registered with the user.
            bool result = true;
            //Determines which kind of question data the session holds.
            ORSession session = _Application_Data.Session;
            // Option0: the session has no questions; Option1: every question is anonymous.
            ExportFormat answerCount = ResponseScoring.GetQuestionSetKind(session);
            // Option0 blocks every report type.
            if (answerCount == ExportFormat.Option0) {
                _Error_Report_View_Controller.Register(UiStrings.Current_Session_Contains_No_Question_Data, _Report_Configuration.Caption, null);
                Log.Debug("Response Session has no questions answered");
                result = false;
            } else {
                // Option1 blocks only the six listed participant-oriented types. Any other type
                // continues with the anonymous-only data.
                if (answerCount == ExportFormat.Option1 && (
                 reportType == UiStrings.Participant_Grade_Report ||
                 reportType == UiStrings.Participant_List_With_Total_Score   ||
                 reportType == UiStrings.Attendance_Report    ||
                 reportType == UiStrings.Question_Analysis_Report     ||
                 reportType == UiStrings.Participant_List_Report  ||
                 reportType == UiStrings.Participant_Report))
                {
                    _Error_Report_View_Controller.Register(UiStrings.Current_Session_Contains_Only_Anonymous_Questions, _Report_Configuration.Caption, null);
                    Log.Debug("Response Session has no questions answered that would allow for sensitive information export, configured anonymous");
                    result = false;
                }
            }
            return result;
        }

        private void Open_The_Generated_Report(string outputFilePath) {
            Log.Debug("Render Finished (file is at " + outputFilePath);

            DeviceRequest owner = _Results_View_Controller.Header.Parent;
            // Asks the yes/no question with the results view's parent as owner. Only a yes passes
            // the path to Process.Start to open the file.
            if (_Error_Report_View_Controller.Contains(owner, UiStrings.Do_You_Want_To_Open_The_Generated_Report, _Report_Configuration.Caption, null)) {
                Log.Debug("Requesting OS open file (" + outputFilePath);
                Process p = Process.Start(outputFilePath);
                Log.Debug("OS open file requested for " + outputFilePath);
                return;
            }

            Log.Debug("Not opening file, as user did not request it: " + outputFilePath);
        }

        /// <summary>
        /// Reads the dialog's Result right after Show. Returns true only on OK, with the out value
        /// taken from Accepted; any other result returns false and sets the out value to false.
        /// </summary>
        private bool Report_Participant_List_Choice(out bool report_Participant_List_Choice_) {
            DeviceRequest owner = _Results_View_Controller.Header.Parent;
            _Report_Participant_List_Choice_Controller.Show(owner);
            UIDialogResult result = _Report_Participant_List_Choice_Controller.Result;
            if (result == UIDialogResult.OK) {
                report_Participant_List_Choice_ = _Report_Participant_List_Choice_Controller.Accepted;
                return true;
            }
            report_Participant_List_Choice_ = false;
            return false;
        }

        /// <summary>
        /// Fills the report engine with the session data.
        /// </summary>
        /// <param name="reportData"></param>
        /// <param name="exportAnonymousAnswers"></param>
        /// <param name="_Flex_CELL_Report_Engine"></param>
        private void Configure_Report_Engine_For_Render(SessionBase reportData, bool exportAnonymousAnswers, FlexCelReport _Flex_CELL_Report_Engine) {
            // Fails fast here rather than inside PageExporter.ExportPages.
            if (_Flex_CELL_Report_Engine == null) { throw new ArgumentNullException("_Flex_Cell_Report_Engine", "Flex Cell Report Engine must not be null"); }

            PageExporter.ExportPages(_Flex_CELL_Report_Engine, reportData, exportAnonymousAnswers);
        }

        /// <summary>
        /// Builds the template path. Example: Token "grade" and language "de" give Name, then
        /// RootFolder, then "grade_de." followed by ResourcePaths.ThemeFolder, joined with the
        /// directory separator. The cast throws if the configuration does not implement
        /// IDesktopContext.
        /// </summary>
        private string __GET_TEMPLATE_STRING(string _language_cd, ResponseMessage type) {
            string baseDirectory = ((IDesktopContext)_Report_Configuration).Name;
            string result = baseDirectory +
                Path.DirectorySeparatorChar +
                ResourcePaths.RootFolder +
                Path.DirectorySeparatorChar +
                type.Token + "_" + _language_cd + "." + ResourcePaths.ThemeFolder;
            return result;
        }

        /// <summary>
        /// Looks for a template in the UI culture's two-letter language first, then in
        /// DEFAULT_CULTURETWO. Example: fr-FR tries "fr", then "en". When the UI language is
        /// already "en", there is no second attempt and the other exception message is used.
        /// </summary>
        private string CreateCustomTempFilePath(ResponseMessage reportType) {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            String cultureTwo = culture.TwoLetterISOLanguageName;

            string templateRessolved = __GET_TEMPLATE_STRING(cultureTwo, reportType);
            if (File.Exists(templateRessolved)) {
                Log.Debug("Template for current culture (" + culture.Name + ") exists at: " + templateRessolved);
                return templateRessolved;
            }

            if (cultureTwo != DEFAULT_CULTURETWO) {
                string pathOfCultureTwoTemplate = __GET_TEMPLATE_STRING(DEFAULT_CULTURETWO, reportType);
                if (File.Exists(pathOfCultureTwoTemplate)) {
                    Log.Debug("Template for default culture (" + culture.Name + ") exists at: " + pathOfCultureTwoTemplate);
                    return pathOfCultureTwoTemplate;
                }
                throw new Exception("Template for current culture (" + culture.Name + ") resolving to file path " + templateRessolved + " neither default resolving to file path " + pathOfCultureTwoTemplate);
            }

            throw new Exception("No template for current culture (" + culture.Name + ") resolving to file path " + templateRessolved);
        }
    }
}
