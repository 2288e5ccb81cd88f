/*
 * Runs a dialog that uploads a question session, either the current one or one loaded from a
 * chosen file, under a name the user enters, after a login with entered or cached credentials.
 * Start fetches every collaborator except the session handler from ServiceLocator and must run
 * before Stop, which uses them. Stop builds a default session name, fills and wires the view,
 * shows the dialog, and then runs FinishDialog. While the dialog is open, the Menu click drives
 * UploadSession, which validates input, loads the session, logs in, checks the name and schedules
 * the bind.
 */
using System;
using log4net;
using SelnoNia.Application_Core.XML.Binding;
using System.ServiceModel;
using SelnoNia.ORBackend.DTO.IxritoCloud.ORSession;
using System.IO;

namespace App.Reporting
{
    public class SessionUploadPresenter : IProcessControl
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SessionUploadPresenter));
        private ISessionHandler sessionHandler;
        private IConfigStore configStore;
        private IDetailView view;
        private IStartable startable;
        private IInvoker invoker;
        private IQuestionGroup questionGroup;
        private IRetryScheduler scheduler;
        private ISurveyClient surveyClient;
        private string defaultSessionName;
        private SessionLoader sessionLoader = new SessionLoader();

        /// <summary>
        /// The session handler is the only collaborator given here; a null one throws
        /// ArgumentNullException.
        /// </summary>
        public SessionUploadPresenter(PageRepository sessionHandler)
        {
            if (sessionHandler == null)
            {
                throw new ArgumentNullException(StringResources.ReadString(125589));
            }

            this.sessionHandler = sessionHandler;
        }

        public void Start()
        {
            surveyClient = ServiceLocator.Create2<ISurveyClient>();

            configStore = ServiceLocator.Create2<IConfigStore>();
            view = ServiceLocator.Create2<IDetailView>();
            startable = ServiceLocator.Create2<IStartable>();
            invoker = ServiceLocator.Create2<IInvoker>();
            questionGroup = ServiceLocator.Create2<IQuestionGroup>();
            scheduler = ServiceLocator.Create2<IRetryScheduler>();

            sessionLoader.Initialize();
        }

        public void Stop()
        {
            view.Refresh();

            // Default name: the current document's file name without extension, then a resource
            // separator, then the current time in a resource format; with no path it is the time
            // alone, e.g. "C:\docs\Report.xml" starts it with "Report".
            String lastDocPath = questionGroup.Current.FilePath;

            String tmp = String.Empty;

            if (!String.IsNullOrEmpty(lastDocPath))
            {
                tmp += Path.GetFileNameWithoutExtension(lastDocPath);
                tmp += StringResources.ReadString(36105);
            }

            tmp += DateTime.Now.ToString(StringResources.ReadString(95744));

            defaultSessionName = tmp;

            // The name goes into Footer before InitializeView subscribes to NextButton, so setting
            // NextButton.Checked there does not call ToggleSessionSource.
            ApplyDefaultSessionName();

            InitializeView();

            view.Header.ShowDialog();

            // Runs once ShowDialog returns, however the dialog was closed.
            FinishDialog();
        }

        /// <summary>
        /// Checks run in order (trimmed username, untrimmed password, file path only when
        /// BackButton is checked, trimmed session name); the first empty one reports its message
        /// and nothing else happens.
        /// </summary>
        private void UploadSession()
        {
            String enteredUsername = view.LeftPanel.Text.Trim();
            String enteredPassword = view.RightPanel.Text;
            // Progress.IsEnabled2 is the flag InitializeView set from the cached credentials; it
            // is passed to OpenSession as the encryption flag.
            Boolean isSessionEncrypted = view.Progress.IsEnabled2;

            if (String.Empty.Equals(enteredUsername))
            {
                invoker.Register(UiStrings.Ixrito_Cloud_Error_Username_Required, UiStrings.Ixrito_Cloud, (String)null);
            }
            else if (String.Empty.Equals(enteredPassword))
            {
                invoker.Register(UiStrings.Ixrito_Cloud_Error_Password_Required, UiStrings.Ixrito_Cloud, (String)null);
            }
            else if (view.BackButton.Checked && String.Empty.Equals(view.CenterPanel.Text.Trim()))
            {
                invoker.Register(UiStrings.Ixrito_Cloud_Error_Session_File_Required, UiStrings.Ixrito_Cloud, (String)null);
            }
            else
            {
                String sessionName = view.Footer.Text.Trim();

                if (String.Empty.Equals(sessionName))
                {
                    invoker.Register(UiStrings.Ixrito_Cloud_Error_Session_Name_Is_Required, UiStrings.Ixrito_Cloud, (String)null);
                }
                else
                {
                    // The session is loaded before logging in, so a missing or empty session stops
                    // the upload without contacting the handler.
                    SelnoNia.Application_Core.XML.Binding.ORSession orSession = LoadSession();

                    if (orSession == null)
                    {
                        return;
                    }

                    SyncMode loginStatus = sessionHandler.OpenSession(enteredUsername, enteredPassword, isSessionEncrypted);

                    if (!CheckLoginStatus(loginStatus))
                    {
                        return;
                    }

                    try
                    {
                        // A true result is treated as the name already existing; the finally block
                        // still saves the handler after this return.
                        if (sessionHandler.IsValid(sessionName))
                        {
                            Log.Debug(StringResources.ReadString(124265) + sessionName + StringResources.ReadString(124356));

                            invoker.Register(UiStrings.Ixrito_Cloud_Error_Session_Already_Exists, UiStrings.Ixrito_Cloud, (String)null);

                            return;
                        }

                        // Bind runs inside ScheduleOnce with a progress message; the success
                        // message appears only when ScheduleOnce returns without throwing.
                        scheduler.ScheduleOnce(() =>
                        {
                            sessionHandler.Bind(orSession, sessionName);

                        }, UiStrings.Ixrito_Cloud_The_Session_Is_Being_Uploaded);

                        invoker.Update(UiStrings.Ixrito_Cloud_The_Session_Has_Now_Been_Uploaded, UiStrings.Ixrito_Cloud, (String)null);
                    }
                    catch (FaultException<SessionAlreadyExistsFailureDTO>)
                    {
                        Log.Error(StringResources.ReadString(124393) + sessionName + StringResources.ReadString(124529));

                        invoker.Register(UiStrings.Ixrito_Cloud_Error_Session_Already_Exists, UiStrings.Ixrito_Cloud, (String)null);
                    }
                    catch (Exception e)
                    {
                        Log.Error(StringResources.ReadString(124393) + sessionName + StringResources.ReadString(124622), e);

                        invoker.Register(UiStrings.Ixrito_Cloud_Error_Connection_Failure, UiStrings.Ixrito_Cloud, (String)null);
                    }
                    finally
                    {
                        // Save runs after every outcome inside the try, but not after the earlier
                        // returns for an empty session or a failed login.
                        sessionHandler.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Only SyncMode.Off counts as success. Batch, Live and Single each report their own
        /// message; any other value returns false with no message.
        /// </summary>
        private Boolean CheckLoginStatus(SyncMode status)
        {
            Boolean retVal = status == SyncMode.Off;

            if (status == SyncMode.Batch)
            {
                invoker.Register(UiStrings.Ixrito_Cloud_Error_Connection_Failure, UiStrings.Ixrito_Cloud, (String)null);
            }
            else if (status == SyncMode.Live)
            {
                invoker.Register(UiStrings.Ixrito_Cloud_Error_Incompatible_Version, UiStrings.Ixrito_Cloud, (String)null);
            }
            else if (status == SyncMode.Single)
            {
                invoker.Register(UiStrings.Invalid_Username_Or_Password, UiStrings.Ixrito_Cloud, (String)null);
            }

            return retVal;
        }

        /// <summary>
        /// Returns null to make UploadSession stop. With BackButton checked, the path in
        /// CenterPanel is normalized and read by sessionLoader; a null load returns null with no
        /// message here. Otherwise the current session from questionGroup is used. A session from
        /// either source with zero questions reports its own message and returns null.
        /// </summary>
        private SelnoNia.Application_Core.XML.Binding.ORSession LoadSession()
        {
            ORSession retVal;

            if (view.BackButton.Checked)
            {
                string tmpZipPath = view.CenterPanel.Text;

                string tmpXmlPath = ByteFormatter.Normalize(tmpZipPath);

                Log.Debug(StringResources.ReadString(124673));

                retVal = sessionLoader.OpenSession(tmpXmlPath);

                if (retVal == null)
                {
                    return null;
                }

                if (retVal.Questions.Length == 0)
                {
                    Log.Debug(StringResources.ReadString(124811));

                    invoker.Register(UiStrings.The_Specified_Session_Contains_No_Question_Data, UiStrings.Ixrito_Cloud, (String)null);

                    return null;
                }
            }
            else
            {
                Log.Debug(StringResources.ReadString(124965));

                retVal = questionGroup.Session;

                if (retVal.Questions.Length == 0)
                {
                    Log.Debug(StringResources.ReadString(125113));

                    invoker.Register(UiStrings.Current_Session_Contains_No_Question_Data, UiStrings.Ixrito_Cloud, (String)null);

                    return null;
                }
            }

            return retVal;
        }

        private void InitializeView()
        {
            // The cache counts as valid only when the cached username is not empty; a valid cache
            // fills both credential fields and checks Progress.IsEnabled2.
            String cachedUsername = sessionHandler.GetDescription();
            String cachedPassword = sessionHandler.GetTitle();

            Boolean isCacheValid = false;

            if (!String.Empty.Equals(cachedUsername))
            {
                isCacheValid = true;
            }

            view.Progress.IsEnabled2 = isCacheValid;

            if (isCacheValid)
            {
                view.LeftPanel.Text = cachedUsername;

                view.RightPanel.Text = cachedPassword;
            }

            view.TitleLabel.Click += new EventHandler(OnTitleLabelClick);

            view.CloseButton.Click += new EventHandler(OnCloseButtonClick);

            // The dialog starts on the current session: Checked is set before the handler is
            // added, and the file path box and browse button start disabled to match.
            view.NextButton.Checked = true;
            view.NextButton.CheckedChanged += new EventHandler(OnNextButtonCheckedChanged);

            view.BackButton.Checked = false;

            view.CenterPanel.Enabled = false;
            view.SkipButton.IsEnabled = false;
            view.SkipButton.Click += new EventHandler(OnSkipButtonClick);

            view.Menu.Click += new EventHandler(OnMenuClick);
        }

        private void StartExternal()
        {
            Log.Debug(StringResources.ReadString(122896));

            startable.Start();
        }

        private void CloseView()
        {
            view.Header.Close();
        }

        private void SelectSessionFile()
        {
            // A null result leaves the view unchanged; otherwise the path fills CenterPanel and
            // its name without extension becomes the session name, e.g. "C:\s\Trip.zip" gives
            // "Trip".
            String selectedZipFilePath = sessionLoader.SelectSessionFile();

            if (selectedZipFilePath != null)
            {
                view.CenterPanel.Text = selectedZipFilePath;

                String tmpSaveName = Path.GetFileNameWithoutExtension(selectedZipFilePath);

                view.Footer.Text = tmpSaveName;
            }
        }

        /// <summary>
        /// When Progress.IsEnabled2 is off, the handler's session is closed before saving; Save
        /// runs either way.
        /// </summary>
        private void FinishDialog()
        {
            Log.Debug(StringResources.ReadString(125253));

            if (!view.Progress.IsEnabled2)
            {
                Log.Debug(StringResources.ReadString(125403));

                sessionHandler.Close();
            }

            sessionHandler.Save();
        }

        /// <summary>
        /// Checking NextButton restores the default name; unchecking it clears Footer, so a chosen
        /// file supplies the name through SelectSessionFile.
        /// </summary>
        private void ToggleSessionSource()
        {
            if (view.NextButton.Checked)
            {
                ApplyDefaultSessionName();
            }
            else
            {
                view.Footer.Text = null;
            }

            UpdateFileControls();
        }

        private void ApplyDefaultSessionName()
        {
            view.Footer.Text = this.defaultSessionName;
        }

        private void UpdateFileControls()
        {
            // The path box and browse button are enabled exactly when BackButton is checked.
            view.CenterPanel.Enabled = view.BackButton.Checked;
            view.SkipButton.IsEnabled = view.CenterPanel.Enabled;
        }

        private void OnTitleLabelClick(object sender, EventArgs e)
        {
            StartExternal();
        }

        private void OnCloseButtonClick(object sender, EventArgs e)
        {
            CloseView();
        }

        private void OnNextButtonCheckedChanged(object sender, EventArgs e)
        {
            ToggleSessionSource();
        }

        private void OnSkipButtonClick(object sender, EventArgs e)
        {
            SelectSessionFile();
        }

        /// <summary>
        /// The Menu click is the only path into UploadSession.
        /// </summary>
        private void OnMenuClick(object sender, EventArgs e)
        {
            UploadSession();
        }
    }
}
