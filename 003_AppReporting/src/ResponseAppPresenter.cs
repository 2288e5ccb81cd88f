/*
 * Presents a ResponseLiveSession through an ISessionView and turns control events into session
 * calls. Play resolves the client, config store, view, invoker and starter from ServiceLocator,
 * then subscribes to session device events, survey cancellation and view control changes. Pause
 * fills the view from live or saved session settings, locks or unlocks inputs, and may start the
 * session. The footer control calls Login, which either stops an active session or reads
 * credentials and option toggles from the view and passes them to session.Respond, showing any
 * error result through the invoker. Play must run first, because every field other than session
 * and sessionManager stays null until it does.
 */
using System;

using log4net;

using SelnoNia.Desktop_Core.Module.ResponseLive;

namespace App.Reporting
{
    public class ResponseAppPresenter : IPlayable
    {
        /// <summary>
        /// Set by the constructor; the remaining fields below are assigned only in Play.
        /// </summary>
        private ResponseLiveSession session;
        private SessionManager sessionManager;
        private ISurveyClient surveyClient;
        private IConfigStore configStore;
        private ISessionView view;
        private IInvoker invoker;
        private IStartable starter;

        public ResponseAppPresenter(ResponseLiveSession session)
        {
            if (session == null)
                throw new System.ArgumentNullException("controller");

            this.session = session;
            // InitializeView reads the live options, guest access, SMS and custom-code flags from
            // this reference captured at construction.
            sessionManager = session.Options;
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(ResponseAppPresenter));

        public void Play()
        {
            surveyClient = ServiceLocator.Create2<ISurveyClient>();
            configStore = ServiceLocator.Create2<IConfigStore>();
            view = ServiceLocator.Create2<ISessionView>();
            invoker = ServiceLocator.Create2<IInvoker>();
            starter = ServiceLocator.Create2<IStartable>();
            // Device connect and disconnect events and client cancellation all end in
            // Refresh_If_Auto_Connect, so they change the view only while the header's AutoConnect
            // is set.
            surveyClient.Cancelled += new EventHandler<EventArgs>(Survey_Client_Cancelled);
            session.Options.DeviceConnected += new SessionManager.DeviceConnectedHandler(Session_Device_Connected);
            session.Options.DeviceDisconnected += new SessionManager.DeviceDisconnectedHandler(Session_Device_Disconnected);
            session.Options.SmsDeviceConnected += new SessionManager.DeviceConnectedHandler(Session_Sms_Device_Connected);
            session.Options.SmsDeviceDisconnected += new SessionManager.DeviceDisconnectedHandler(Session_Sms_Device_Disconnected);
            // The view's handlers are hooked once here; Pause shows the same view again and again.
            this.view.Footer.Changed += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(View_ResponseLive_Response_Refresh)).Invoke);
            this.view.CloseButton.Changed += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(View_ResponseLive_Base_Close)).Invoke);
            // All three text inputs share one handler, which re-checks whether the footer (login)
            // control may be used.
            this.view.LeftPanel.TextChanged += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(View_ResponseLive_Session_Setup_SessionCode)).Invoke);
            this.view.CenterPanel.TextChanged += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(View_ResponseLive_Session_Setup_SessionCode)).Invoke);
            this.view.RightPanel.TextChanged += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(View_ResponseLive_Session_Setup_SessionCode)).Invoke);
            this.view.TitleLabel.Changed += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(View_ResponseLive_Session_Info_Item_Selection_Changed_Session_Info_Item_Selection_Changed)).Invoke);
            // Back, Next and Skip hold the response option choice, and Menu's availability depends
            // on Back or Skip, so a change to any of them re-runs the option enablement.
            this.view.BackButton.Changed += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(Data_Selected_Response_Options_Changed)).Invoke);
            this.view.NextButton.Changed += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(Data_Selected_Response_Options_Changed)).Invoke);
            this.view.SkipButton.Changed += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(Data_Selected_Response_Options_Changed)).Invoke);
            this.view.ExitButton.Changed += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(Data_Selected_Anonymous_Access_Changed)).Invoke);
        }

        /// <summary>
        /// The order matters: InitializeView sets Progress from the saved server-generated code,
        /// and Start_Session_If_Idle then reads that same toggle to decide whether to start the
        /// session.
        /// </summary>
        public void Pause()
        {
            view.Refresh();
            InitializeView();
            Update_View_ResponseLive_Response_Info_Starter();
            view.Header.Reset();
            Start_Session_If_Idle();
        }

        /// <summary>
        /// An active session is stopped. Otherwise the view's inputs are sent to Respond, and any
        /// failure code is turned into a message.
        /// </summary>
        public void Login()
        {
            if (session.IsActive)
            {
                session.Stop();
            }
            else
            {
                // The username and password are trimmed, but the session code is passed as typed.
                string username = view.LeftPanel.Description.Trim();
                string password = view.CenterPanel.Description.Trim();
                string sessionCode = view.RightPanel.Description;
                bool smsEnabled = view.Progress.IsEnabled2;
                bool accountRequired = view.SaveButton.IsEnabled2;
                bool promptForInfo = view.Menu.IsEnabled2;
                ResponseOptions responseOptions;
                // The first enabled toggle in the order Back, Next, Skip wins; for example, with
                // Back and Skip both on, AppOnly is sent. If none is on, the exception leaves
                // Login before Respond or the view refresh runs.
                if (view.BackButton.IsEnabled2)
                {
                    responseOptions = ResponseOptions.AppOnly;
                }
                else if (view.NextButton.IsEnabled2)
                {
                    responseOptions = ResponseOptions.SmsOnly;
                }
                else if (view.SkipButton.IsEnabled2)
                {
                    responseOptions = ResponseOptions.All;
                }
                else
                {
                    throw new Exception("Option undefined");
                }
                bool customSessionCode = view.SettingsButton.IsEnabled2;
                SyncState result = session.Respond(username, password, sessionCode, responseOptions, accountRequired, promptForInfo, customSessionCode, smsEnabled);
                // Each listed SyncState maps to one message. Any other result shows nothing.
                if (result == SyncState.Failed)
                {
                    invoker.Register(UiStrings.ResponseApp_Error_Connection_Failure, UiStrings.ResponseApp, null);
                }
                else if (result == SyncState.Retrying)
                {
                    invoker.Register(UiStrings.ResponseApp_Error_Incompatible_Version, UiStrings.ResponseApp, null);
                }
                else if (result == SyncState.Queued)
                {

                    invoker.Register(UiStrings.Invalid_Username_Or_Password, UiStrings.ResponseApp, null);

                }
                else if (result == SyncState.Sending)
                {
                    invoker.Register(UiStrings.ResponseApp_Error_No_Custom_Session_Code, UiStrings.ResponseApp, null);
                }
                else if (result == SyncState.Sent)
                {
                    invoker.Register(UiStrings.ResponseApp_Error_License_Does_Not_Include_Sms, UiStrings.ResponseApp, null);
                }
                else if (result == SyncState.Completed)
                {
                    invoker.Register(UiStrings.ResponseApp_Error_Could_Not_Create_Session, UiStrings.ResponseApp, null);
                }
            }

            // Runs after both branches, so the footer text switches between Login and Logout and
            // the inputs are locked or unlocked to match the new state.
            Update_View_ResponseLive_Response_Info_Starter();
        }

        private void View_ResponseLive_Completion_Percentages()
        {
            Log.Debug("View_ResponseLive_Completion_Percentages");
            starter.Start();
        }

        private void InitializeView()
        {
            // The saved server address is placed in the left panel, which Login later reads as the
            // username.
            string custom_session_code = session.GetSavedServerAddress();
            view.LeftPanel.Description = custom_session_code;
            string server_generated_session_code = session.ReadDetails();
            string manual_session_code = session.ReadStatus();
            ResponseOptions response_options = session.GetSavedOptions();
            bool account_required = session.GetSavedPollingEnabled();
            bool prompt_for_info = session.GetSavedLightMode();
            bool anonymous_enabled = session.GetSavedNotifications();
            bool sms_enabled = false;
            // Any value other than the empty string turns the SMS toggle on. A null also counts,
            // because string.Empty.Equals(null) is false.
            if (string.Empty.Equals(server_generated_session_code) == false)
            {
                sms_enabled = true;
            }
            view.Progress.IsEnabled2 = sms_enabled;


            // These defaults are set first. The live or SMS branch below may then overwrite Menu
            // and set further toggles.
            view.BackButton.IsEnabled2 = true;
            view.ExitButton.IsEnabled2 = true;
            view.Menu.IsEnabled2 = true;
            view.HelpButton.IsEnabled2 = true;


            // Live settings come from sessionManager. When not live, saved settings are used only
            // if the SMS toggle was turned on. When neither applies, only the defaults above
            // remain.
            if (session.IsLive == true)
            {
                view.CenterPanel.Description = session.Token;
                view.RightPanel.Description = manual_session_code;
                ResponseOptions live_options = sessionManager.Options;
                ModifyView_LiveResponses(live_options);
                view.SaveButton.IsEnabled2 = sessionManager.AllowsGuests;
                view.Menu.IsEnabled2 = sessionManager.IsSmsEnabled;
                view.SettingsButton.IsEnabled2 = sessionManager.UsesCustomSessionCode;
            }
            else if (sms_enabled == true)
            {
                view.CenterPanel.Description = server_generated_session_code;
                view.RightPanel.Description = manual_session_code;
                ModifyView_LiveResponses(response_options);
                view.SaveButton.IsEnabled2 = account_required;
                view.Menu.IsEnabled2 = prompt_for_info;
                // The custom session code toggle takes the value read by GetSavedNotifications.
                view.SettingsButton.IsEnabled2 = anonymous_enabled;
            }

            // During Pause, Update_View_ResponseLive_Response_Info_Starter runs next and replaces
            // this with IsLoginEnabled() || session.IsLive.
            this.view.Footer.IsEnabled = session.IsLive || sms_enabled;

            // Assigns each option control its descriptive text.
            this.view.BackButton.Address = UiStrings.ResponseApp_Option_App_Responses_Only_Description;
            this.view.NextButton.Address = UiStrings.ResponesApp_Option_Sms_Responses_Only_Description;
            this.view.SkipButton.Address = UiStrings.ResponesApp_Option_All_Responses_Description;
            this.view.SaveButton.Address = UiStrings.ResponseApp_Option_Participant_Account_Required_Description;
            this.view.ExitButton.Address = UiStrings.ResponseApp_Option_Participant_Account_Not_Required_Description;
            this.view.Menu.Address = UiStrings.ResponseApp_Option_Prompt_For_Participant_Info_Description;
            this.view.HelpButton.Address = UiStrings.ResponseApp_Option_Random_Session_Code_Description;
            this.view.SettingsButton.Address = UiStrings.ResponseApp_Option_Custom_Session_Code_Description;
        }

        /// <summary>
        /// Turns on only the toggle that matches the given option and clears none of the others.
        /// Values outside the three known options throw.
        /// </summary>
        private void ModifyView_LiveResponses(ResponseOptions ResponseOptions)
        {
            ResponseOptions options = ResponseOptions;
            switch (options)
            {
                case ResponseOptions.AppOnly:
                    this.view.BackButton.IsEnabled2 = true;
                    break;
                case ResponseOptions.SmsOnly:
                    this.view.NextButton.IsEnabled2 = true;
                    break;
                case ResponseOptions.All:
                    this.view.SkipButton.IsEnabled2 = true;
                    break;
                default:
                    throw new Exception("Option undefined, enum : " + ResponseOptions);
            }
        }

        private void Close_Header()
        {
            this.view.Header.Close();
        }

        /// <summary>
        /// The session is started only when the SMS toggle is off.
        /// </summary>
        private void Start_Session_If_Idle()
        {
            if (view.Progress.IsEnabled2 == false)
            {
                Log.Debug("Start_Session_If_Idle");
                session.Start2();
            }
        }

        /// <summary>
        /// Requires all three fields to be non-empty. Username and password are checked after
        /// trimming, but the session code is not, so a code of a single space passes.
        /// </summary>
        private bool IsLoginEnabled()
        {
            string username = view.LeftPanel.Description.Trim();
            string password = view.CenterPanel.Description.Trim();
            string session_code = view.RightPanel.Description;
            if ((string.Empty.Equals(username) == false) && (string.Empty.Equals(password) == false) && (string.Empty.Equals(session_code) == false))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Recomputes the footer label and all enablement from session.IsLive: every input control
        /// is disabled while live, and the footer stays usable while live so the user can log out.
        /// </summary>
        private void Update_View_ResponseLive_Response_Info_Starter()
        {
            INotifiable _tb = this.view.Footer;
            if (session.IsLive != false)
            {
                _tb.Description = UiStrings.Logout;
            }
            else
            {
                _tb.Description = UiStrings.Login;
            }

            // Overrides both the value from InitializeView and any earlier text-change result.
            this.view.Footer.IsEnabled = IsLoginEnabled() || session.IsLive;

            this.view.LeftPanel.IsEnabled = session.IsLive == false;
            this.view.CenterPanel.IsEnabled = session.IsLive == false;
            this.view.RightPanel.IsEnabled = session.IsLive == false;
            this.view.TitleLabel.IsEnabled = session.IsLive == false;
            this.view.BackButton.IsEnabled = session.IsLive == false;
            this.view.NextButton.IsEnabled = session.IsLive == false;
            this.view.SkipButton.IsEnabled = session.IsLive == false;

            Update_View_ResponseLive_Options();

            this.view.HelpButton.IsEnabled = session.IsLive == false;
            this.view.SettingsButton.IsEnabled = session.IsLive == false;
            this.view.Progress.IsEnabled = session.IsLive == false;


            // Shows the session's locale, retry count and buffer size in the three icon labels.
            this.view.StatusIcon.Description = session.Locale;
            this.view.HeaderIcon.Description = session.RetryCount.ToString();
            this.view.FooterIcon.Description = session.BufferSize.ToString();
        }

        /// <summary>
        /// Called from Pause and Login through the method above, and also from the option toggle
        /// handlers.
        /// </summary>
        private void Update_View_ResponseLive_Options()
        {
            view.ExitButton.IsEnabled = session.IsLive == false;
            view.SaveButton.IsEnabled = session.IsLive == false;
            // The && pair is evaluated before the ?: operator. Menu is therefore usable only when
            // not live, when an app-based option (Back or Skip) is on, and when ExitButton is on;
            // with only Next on, it is disabled.
            view.Menu.IsEnabled = !session.IsLive && IsAppEnabled(view) ? view.ExitButton.IsEnabled2 : false;
        }

        /// <summary>
        /// SMS-only (Next) is excluded, because it does not take app responses.
        /// </summary>
        private bool IsAppEnabled(ISessionView sessionView)
        {
            return sessionView.BackButton.IsEnabled2 || sessionView.SkipButton.IsEnabled2;
        }

        /// <summary>
        /// Shared by every session and client event handler, so these events refresh the view only
        /// while the header's AutoConnect is set.
        /// </summary>
        private void Refresh_If_Auto_Connect()
        {
            if (view.Header.AutoConnect)
            {
                Update_View_ResponseLive_Response_Info_Starter();
            }
        }

        private void Session_Device_Connected(ConnectionInfo connection)
        {
            Refresh_If_Auto_Connect();
        }

        private void Session_Sms_Device_Connected(ConnectionInfo connection)
        {
            Refresh_If_Auto_Connect();
        }

        private void Session_Device_Disconnected(ConnectionInfo connection)
        {
            Refresh_If_Auto_Connect();
        }

        private void Session_Sms_Device_Disconnected(ConnectionInfo connection)
        {
            Refresh_If_Auto_Connect();
        }

        private void Survey_Client_Cancelled(object sender, EventArgs e)
        {
            Refresh_If_Auto_Connect();
        }

        /// <summary>
        /// The footer control both logs in and logs out, since Login branches on session.IsActive.
        /// </summary>
        private void View_ResponseLive_Response_Refresh(object sender, EventArgs e)
        {
            Login();
        }

        private void View_ResponseLive_Base_Close(object sender, EventArgs e)
        {
            Close_Header();
        }

        /// <summary>
        /// A change to the title label starts the starter resolved in Play.
        /// </summary>
        private void View_ResponseLive_Session_Info_Item_Selection_Changed_Session_Info_Item_Selection_Changed(object sender, EventArgs e)
        {
            View_ResponseLive_Completion_Percentages();
        }

        private void View_ResponseLive_Session_Setup_SessionCode(object sender, EventArgs e)
        {
            // Unlike the full refresh, this checks only the three text fields and does not
            // consider session.IsLive.
            this.view.Footer.IsEnabled = IsLoginEnabled();
        }

        private void Data_Selected_Response_Options_Changed(object sender, EventArgs e)
        {
            Update_View_ResponseLive_Options();
        }

        /// <summary>
        /// The ExitButton toggle feeds into Menu's availability, so it uses the same option
        /// refresh.
        /// </summary>
        private void Data_Selected_Anonymous_Access_Changed(object sender, EventArgs e)
        {
            Update_View_ResponseLive_Options();
        }
    }
}
