/*
 * Decides which button presses from one remote pad are acted on. Initialize pulls its services
 * from ServiceLocator, registers PadIsAvailable as the handler on _ftdiMgr, and reloads the saved
 * pad serial from settings. Apply and Revert only flip a connected flag, and Mode stores the
 * chosen pad and persists its serial. Each discovery runs through PadIsAvailable. When pairing is
 * open, it publishes the pad on the event bus. Otherwise it filters by connection, serial, lock
 * and busy state, runs a precheck for the button, and hands back a deferred action that clears the
 * busy flag through DoAction.
 */
using SelnoNia.Desktop_Core.Module.CalriTra;
using log4net;
using System;
using System.Text;

namespace App.Reporting
{
    public class RemotePadController : IToggleable
    {
        /// <summary>
        /// Used only when pairing is open, to announce each discovered pad.
        /// </summary>
        private IEventBus _bus;
        private IConfigurationSink _ftdiMgr;
        private IScrollable _ftdiCalriTraRFMgr;
        /// <summary>
        /// Answers both the per-button prechecks in PadIsAvailable and the follow-up calls in the
        /// dispatchers.
        /// </summary>
        private IStatusChecks _remotePadService;
        private IConfigStore _settingsMgr;
        /// <summary>
        /// Set by Apply, cleared by Revert and read through IsReady, so no press is dispatched
        /// while it is false.
        /// </summary>
        private bool _connected;
        /// <summary>
        /// A null value means no pad is assigned, and HasDevice reports exactly this.
        /// </summary>
        private DeviceId _calriTraRemotePad;
        /// <summary>
        /// True from an accepted press until its deferred action finishes, so only one action runs
        /// at a time.
        /// </summary>
        private bool _isPadRunningAction;
        /// <summary>
        /// Starts true, which means a fresh controller publishes discovered pads instead of
        /// dispatching their buttons.
        /// </summary>
        private bool _isPadAvailable = true;
        private object _padActionLock = new object();

        private static readonly ILog Log = LogManager.GetLogger(typeof(RemotePadController));

        /// <summary>
        /// Must run before any other member, because the service fields, including _settingsMgr
        /// used by the Mode setter, are only assigned here.
        /// </summary>
        public void Initialize() {
            _bus = ServiceLocator.Create2<IEventBus>();
            _remotePadService = ServiceLocator.Create2<IStatusChecks>();
            _ftdiMgr = ServiceLocator.Create2<IConfigurationSink>();
            // The handler is registered before the settings are read. If a pad is discovered
            // before _calriTraRemotePad is loaded, HasDevice is false and the press is ignored.
            _ftdiMgr.ReadTimeout = new ResponseReceivedHandler(PadIsAvailable);
            _ftdiCalriTraRFMgr = ServiceLocator.Create2<IScrollable>();
            _settingsMgr = ServiceLocator.Create2<IConfigStore>();
            // The stored text is the bare serial that the Mode setter writes. Setting Mode to null
            // stores an empty string, so on the next start the parse is skipped and HasDevice
            // stays false.
            string calriTraRemotePadJson = _settingsMgr.GetString(DefaultSettings.NotesKey);
            if ( !string.IsNullOrEmpty(calriTraRemotePadJson) ) { 
                _calriTraRemotePad = DeviceId.Parse(calriTraRemotePadJson);
                Log.Debug($"Initialise object from settings : {_calriTraRemotePad}");
            }
        }

        /// <summary>
        /// Indicate wethear the pad is allowed for a pairing
        /// </summary>
        public bool IsEnabled
        {
            get { return _isPadAvailable; }
            set { 
                _isPadAvailable = value; 
                Log.Debug($"IsPadAvailable = {value}");
            }
        }

        /// <summary>
        /// Conncet the managed remote pad with CalriTra. Now the pad buttons will be interpreted by AirLinnk.
        /// </summary>
        public void Apply()
        {
            // Apply fails while pairing is open, so a controller must first be set to IsEnabled =
            // false before it can connect.
            if (!_isPadAvailable)
                throw new System.ArgumentException("Remote pad is out:  Cannot connect with pad");

            if ( _connected ) 
                throw new System.ArgumentException("Remote pad is already connected");

            Log.Debug("Connect");
            // Only the flag changes; no device call is made here.
            _connected = true;
        }

        /// <summary>
        /// Cut the connection between CalriTra and the managed remote pad. The pad is no more controlling CalriTra.
        /// </summary>
        public void Revert()
        {
            // Calling Revert twice in a row throws on the second call.
            if (!_connected)
                throw new System.ArgumentException("Remote pad is already disconnected");

            Log.Debug("Disconnect");
            _connected = false;
        }

        public bool IsReady { get { return _connected; } }

        public bool HasDevice { get { return _calriTraRemotePad != null; } }

        private bool IsPadRunningAction
        {
            // The lock covers the flag because the deferred action clears it whenever the
            // handler's caller runs it, not inside this handler.
            get { lock (_padActionLock) { return _isPadRunningAction; } }
            set { lock (_padActionLock) { _isPadRunningAction = value; } }
        }

        /// <summary>
        /// The remote pad, ready to control CalriTra. When null the remote pad not exists.
        /// NB: Affecting a remote pad do not bind it to the hardware, call Apply ()
        /// </summary>
        public DeviceId Mode { 
            get { 
                return _calriTraRemotePad; 
            }
            set 
            { 
                // No check on _connected here. A new pad takes effect at the next discovery, since
                // the serial comparison reads this field on every press.
                _calriTraRemotePad = value;
                // Saving in settings given serial is allowing automacit reconnect
                string json = (_calriTraRemotePad != null) ? _calriTraRemotePad.SerialNumber : String.Empty;
                _settingsMgr.SetString(DefaultSettings.NotesKey, json);
                Log.Debug($"New override Remote pad {value}");
            }
        }

        /// <summary>
        /// Returns whether the press is accepted, and sets action only when a button precheck
        /// succeeds. In pairing mode it returns true but leaves action untouched.
        /// </summary>
        private bool PadIsAvailable(string serialNumber, int seen_type, int max_type, long unit_number, bool is_locked, ref Action action)
        {
            // While pairing is open, every pad is published whatever its serial or button, so
            // listeners can choose which one to assign to Mode.
            if (!_isPadAvailable)
            {
                Log.Debug($"Discovered a pad with serialNumber={serialNumber}, type={seen_type}. NO available.");
                DeviceId calritraPad = DeviceId.Parse(serialNumber);
                _bus.Publish(typeof(DeviceChangedEventArgs).Name, this, new DeviceChangedEventArgs(calritraPad));
                return true;
            }

            if ( !IsReady || !HasDevice ) { 
                Log.Debug($"Discovered a pad with serialNumber={serialNumber}, type={seen_type}. NOT managed.");
                return false;
            }

            // This is an exact, case-sensitive string match against the serial of the assigned
            // pad.
            if (_calriTraRemotePad.SerialNumber != serialNumber)
            {
                Log.Debug($"Discovered a pad, but serialNumber={serialNumber}  differs form contructor serialNnmber={_calriTraRemotePad.SerialNumber}");
                return false;
            }

            // A lock only blocks pads reporting more than one type. For example, is_locked true
            // with max_type 1 still passes.
            if (is_locked == true && max_type > 1)
            {
                Log.Debug($"Discovered a pad, but with serialNumber={serialNumber}, type={seen_type}/{max_type} is Locked");
                return false;
            }

            // A second press that arrives while an earlier action is still pending is dropped, not
            // queued.
            if ( IsPadRunningAction )
            {
                Log.Debug($"Discovered a pad with serialNumber={serialNumber}, type={seen_type}/{max_type}, but is already processing an asynchrone action");
                return false;
            }

            // The raw type must be a defined CalriTraRemotePadButton value before the cast. Casting
            // an undefined int would succeed silently and fall into the default branch with no
            // clear log.
            if ( ! Enum.IsDefined(typeof(CalriTraRemotePadButton), (int) seen_type)) {
                Log.Error($"Discovered a pad with serialNumber={serialNumber}, type={seen_type} but there is no corresponding enum");
                return false;
            }

            // Each button pairs a precheck on _remotePadService, which decides rv, with one
            // dispatcher that runs later. For example, a GoForward press is accepted only if
            // HasChannels returns true.
            CalriTraRemotePadButton padType = (CalriTraRemotePadButton)seen_type;
            bool rv = false;
            switch (padType)
            {
                case CalriTraRemotePadButton.GoBackward:
                    Log.Debug($"Discovered a GoBackward button");
                    rv = _remotePadService.IsOpen();
                    Log.Debug($"   GoBackward command started: {rv}");
                    if (rv)
                        action = () => DoAction(ActionDispatcherForGoBackward);
                    break;
                case CalriTraRemotePadButton.GoForward:
                    Log.Debug($"Discovered a GoForward button");
                    rv = _remotePadService.HasChannels();
                    Log.Debug($"   GoForward command started: {rv}");
                    if (rv)
                        action = () => DoAction(ActionDispatcherForGoForward);
                    break;
                case CalriTraRemotePadButton.PlayStop:
                    Log.Debug($"Discovered a PlayStop button");
                    rv = _remotePadService.CanSend();
                    Log.Debug($"   PlayStop command started: {rv}");
                    if (rv)
                        action = () => DoAction(ActionDispatcherForPlayStop);
                    break;
                case CalriTraRemotePadButton.Custom1:
                    Log.Debug($"Discovered a Custom1 button");
                    rv = _remotePadService.IsAuthorized();
                    Log.Debug($"   Custom1 command started: {rv}");
                    if (rv)
                        action = () => DoAction(ActionDispatcherForCustom1);
                    break;
                case CalriTraRemotePadButton.Custom2:
                    Log.Debug($"Discovered a Custom2 button");
                    rv = _remotePadService.IsPaused();
                    Log.Debug($"   Custom2 command started: {rv}");
                    if (rv)
                        action = () => DoAction(ActionDispatcherForCustom2);
                    break;
                case CalriTraRemotePadButton.Custom3:
                    Log.Debug($"Discovered a Custom3 button");
                    rv = _remotePadService.HasErrors();
                    Log.Debug($"   Custom3 command started: {rv}");
                    if (rv)
                        action = () => DoAction(ActionDispatcherForCustom3);
                    break;
                case CalriTraRemotePadButton.Custom4:
                    Log.Debug($"Discovered a Custom4 button");
                    rv = _remotePadService.CanCancel();
                    Log.Debug($"   Custom4 command started: {rv}");
                    if (rv)
                        action = () => DoAction(ActionDispatcherForCustom4);
                    break;
                // Reached only by defined enum values that have no case above.
                default:
                    Log.Error($"Remote pad({serialNumber}/{seen_type}) is not mapped to any CalriTra function.");
                    rv = false;
                    break;
            }
            // The flag is set after action is assigned. If the caller never runs the action, the
            // flag stays set and every later press is rejected.
            if (rv) {
                // The DoAction is asynchrone, and can take time. We say to remote unavalaible
                this.IsPadRunningAction = true;
            }
            return rv;
        }
        /// <summary>
        /// Wraps every deferred action so the busy flag is cleared even when the action throws. The
        /// exception still propagates to the caller.
        /// </summary>
        private void DoAction(System.Action actionToDo)
        {
            try
            {
                actionToDo();
            }
            finally
            {
                IsPadRunningAction = false;
            }
        }

        /// <summary>
        /// Runs the follow-up call for an accepted GoBackward press and logs its result. The
        /// dispatchers below follow the same pattern, each with its own service call.
        /// </summary>
        private void ActionDispatcherForGoBackward()
        {
            Log.Debug("ActionDispatcherForGoBackward CALLBACK");
            bool rv = _remotePadService.IsClosed();
            Log.Debug($"ActionDispatcherForGoBackward CALLBACK rv={rv}");
        }
        private void ActionDispatcherForGoForward()
        {
            Log.Debug($"ActionDispatcherForGoForward CALLBACK");
            bool rv = _remotePadService.HasResponses();
            Log.Debug($"ActionDispatcherForGoForward CALLBACK rv={rv}");
        }
        private void ActionDispatcherForPlayStop()
        {
            Log.Debug($"ActionDispatcherForPlay....Stop CALLBACK");
            bool rv = _remotePadService.CanReceive();
            Log.Debug($"ActionDispatcherFor.......PlayStop CALLBACK rv={rv}");
        }
        private void ActionDispatcherForCustom1()
        {
            Log.Debug($"ActionDispatcherForCustom1 CALLBACK");
            bool rv = _remotePadService.IsSyncing();
            Log.Debug($"ActionDispatcherForCustom1 CALLBACK rv={rv}");
        }
        private void ActionDispatcherForCustom2()
        {
            Log.Debug("ActionDispatcherForCustom2 CALLBACK");
            bool rv = _remotePadService.IsFinished();
            Log.Debug($"ActionDispatcherForCustom2 CALLBACK rv={rv}");
        }
        private void ActionDispatcherForCustom3()
        {
            Log.Debug("ActionDispatcherForCustom3 CALLBACK");
            bool rv = _remotePadService.IsRetryable();
            Log.Debug($"ActionDispatcherForCustom3 CALLBACK rv={rv}");
        }
        private void ActionDispatcherForCustom4()
        {
            Log.Debug("ActionDispatcherForCustom4 CALLBACK");
            bool rv = _remotePadService.IsDirty();
            Log.Debug($"ActionDispatcherForCustom4 CALLBACK rv={rv}");
        }
    }
}
