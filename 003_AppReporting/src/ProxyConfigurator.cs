/*
 * Loads the stored proxy setting at startup, applies it process-wide through
 * WebRequest.DefaultWebProxy, and then drives the controls reached through dp so the user can pick
 * automatic, manual or no proxy, test it and save it. Initialize must run before Start: it
 * resolves the services, captures the system default proxy into defaultWebProxy before anything
 * replaces it, reads proxyConfig and applies it. Start fills the controls from proxyConfig and
 * attaches the handlers. From then on the handlers read the controls, turn them into a
 * ProxySetting through GetProxyConfigFromGUI, and turn that into an IWebProxy through GetWebProxy.
 * Test runs that proxy against fixed URLs without changing anything, while Save replaces
 * proxyConfig, reapplies it and persists it under DefaultSettings.FormatKey.
 */
#region

using System;
using System.Net;
using log4net;
using SelnoNia.Desktop_Core.Module.SystemBase;

#endregion

namespace App.Reporting
{
    /// <summary>
    /// Implements IStartable; its state is usable only after Initialize, since the service fields,
    /// defaultWebProxy and proxyConfig all stay null until then.
    /// </summary>
    public class ProxyConfigurator : IStartable
    {
        #region Fields

        /// <summary>
        /// Port used whenever neither the address nor the port box gives a usable one, and written
        /// into the port box when manual mode is chosen.
        /// </summary>
        const int DEFAULT_PORT = 80;

        /// <summary>
        /// The active setting: read from the config store in Initialize, used to fill the controls
        /// in Start, and replaced only by a successful save.
        /// </summary>
        ProxySetting proxyConfig;
        /// <summary>
        /// The process default proxy as it was before SetWebProxy first replaces
        /// WebRequest.DefaultWebProxy; automatic mode returns this same object, so it has to be
        /// captured before the stored setting is applied.
        /// </summary>
        IWebProxy defaultWebProxy;
        IDeviceView dp;
        IConfigStore configService;
        IInvoker invoker;
        IDesktopContext desktopContext;

        /// <summary>
        /// Uri.UriSchemeHttp is a static readonly field rather than a constant, so this cannot be
        /// const; it is put in front of entered addresses that lack an http or https scheme.
        /// </summary>
        private readonly string DEFAULT_SCHEME = Uri.UriSchemeHttp;

        private static readonly ILog Log = LogManager.GetLogger(typeof(ProxyConfigurator));

        #endregion

        #region Constructors

        /// <summary>
        /// Dependencies are resolved in Initialize rather than here, so a new instance has no
        /// services until Initialize runs.
        /// </summary>
        public ProxyConfigurator()
        {
        }

        #endregion

        #region Methods

        #region Public

        public void Initialize()
        {
            Log.Debug("Main()");
            if (ServicePointManager.Expect100Continue) throw new Exception("Dead");

            configService = ServiceLocator.Create2<IConfigStore>();
            invoker = ServiceLocator.Create2<IInvoker>();
            dp = ServiceLocator.Create2<IDeviceView>();
            desktopContext = ServiceLocator.Create2<IDesktopContext>();

            // Must come before SetWebProxy below, because GetWebProxy needs defaultWebProxy for
            // automatic mode and SetWebProxy overwrites WebRequest.DefaultWebProxy, the only place
            // the system proxy is read from.
            InitializeDefaultWebProxy();

            // OnSaveClicked writes the setting back with SetDate under this same key.
            proxyConfig = configService.GetDate(DefaultSettings.FormatKey);

            // Applied process-wide before any control exists, so requests made before Start
            // already use the stored proxy.
            SetWebProxy(proxyConfig);
        }

        /// <summary>
        /// Needs Initialize to have run. Controls are filled and handlers attached after Render and
        /// before Model.Show, so the first shown state already reflects proxyConfig.
        /// </summary>
        public void Start()
        {
            dp.Render();

            SetupUIProxySettings();

            dp.Model.Show();
        }

        #endregion

        #region Utility

        /// <summary>
        /// Sets the web proxy in .NET based on the given <see cref="proxyConfig"/>.
        /// </summary>
        /// <param name="proxyConfig"></param>
        private void SetWebProxy(ProxySetting proxyConfig)
        {
            var webProxy = GetWebProxy(proxyConfig);
            // A null result from no-proxy mode is assigned as well, which makes requests that use
            // the default proxy go out directly.
            WebRequest.DefaultWebProxy = webProxy;
            Log.Debug("Set default proxy 'WebRequest.DefaultWebProxy' to '" + proxyConfig.ToString());
        }

        #endregion

        #endregion

        #region UI Event Callbacks

        #region Proxy

        /// <summary>
        /// Order matters: the mode list must be filled and selected before
        /// ReloadWebProxyUIInfoFromMode reads SelectedItem, and LoadProxySettingsIntoGUI runs
        /// afterwards so that in manual mode the just-enabled fields receive the stored values
        /// while other modes keep them cleared.
        /// </summary>
        private void SetupUIProxySettings()
        {
            SetupUIWebProxyMode();
            ReloadWebProxyUIInfoFromMode();

            // EVENTS

            dp.Header.LostFocus += new EventHandler(OnProxyAddressChanged);
            // Together with the handler above, leaving either the address box or the port box
            // re-parses both through GetProxyAddressUriFromGUI and WriteProxyPort, so a port typed
            // as part of the address moves into the port box.
            dp.Footer.LostFocus += new EventHandler(OnProxyAddressChanged);

            LoadProxySettingsIntoGUI();

            dp.Width.Click += new EventHandler(Receive_Proxy_Test);
            dp.Height.Click += new EventHandler(OnSaveClicked);
            dp.Margin.Click += new EventHandler(OnCancelClicked);
        }

        private void LoadProxySettingsIntoGUI()
        {
            bool useCredential = false;
            // Only manual mode carries an address and credential; in other modes the controls stay
            // as ReloadWebProxyUIInfoFromMode cleared them and the account fields are disabled.
            if (proxyConfig.Mode == WebProxyMode.Manual)
            {
                Log.Debug(StringResources.ReadString(109185));
                Uri proxyUri = proxyConfig.Address;
                // The address box gets scheme and host only; the port goes to its own box, so a
                // stored address with port 3128 shows its host here and 3128 below.
                dp.Header.Value = GetProxyAddressHost(proxyUri);
                dp.Footer.Value = proxyUri.Port.ToString();
                // The credential is kept in BypassList; any non-null value, even an empty string,
                // ticks Toolbar and is parsed with ClientHelper.Parse2 into user name, password
                // and domain.
                string credential = proxyConfig.BypassList;
                useCredential = credential != null;
                dp.Toolbar.IsChecked = useCredential;

                if (useCredential)
                {
                    NetworkCredential _credential = ClientHelper.Parse2(credential);
                    dp.Sidebar.Value = _credential.UserName;
                    dp.Content.Value = _credential.Password;
                    dp.Status.Value = _credential.Domain;
                }
            }

            // Attached only after IsChecked has been set from the stored value, so that initial
            // assignment cannot run OnProxyUseChanged, which would clear the account fields just
            // filled.
            dp.Toolbar.IsCheckedChanged += new EventHandler(OnProxyUseChanged);

            SetProxyAccountEnabled(useCredential);
        }

        /// <summary>
        /// Drops port, path and query: the Uri parsed from gw:3128 after the http scheme is
        /// prepended comes back as the scheme, the :// delimiter and gw, leaving 3128 for the port
        /// box.
        /// </summary>
        private String GetProxyAddressHost(Uri proxyUri)
        {
            String url;
            url = proxyUri.Scheme + Uri.SchemeDelimiter + proxyUri.Host;
            return url;
        }

        private void SetupUIWebProxyMode()
        {
            // Each item pairs a WebProxyMode with its label; GetWebProxyMode later reads the mode
            // back from Data.
            ProxyModeItem A = new ProxyModeItem(WebProxyMode.Automatic, UiStrings.Automatically_Detect_Proxy_Settings);
            ProxyModeItem M = new ProxyModeItem(WebProxyMode.Manual, UiStrings.Manually_Configure_Proxy_Settings);
            ProxyModeItem N = new ProxyModeItem(WebProxyMode.NoProxy, UiStrings.No_Proxy);
            dp.Layout.AddItem(A);
            dp.Layout.AddItem(M);
            dp.Layout.AddItem(N);

            // No branch sets a selection for a mode other than these three.
            if (proxyConfig.Mode == WebProxyMode.Automatic)
            {
                dp.Layout.SelectedItem = A;
            }
            else if (proxyConfig.Mode == WebProxyMode.Manual)
            {
                dp.Layout.SelectedItem = M;
            }
            else if (proxyConfig.Mode == WebProxyMode.NoProxy)
            {
                dp.Layout.SelectedItem = N;
            }
            // Attached after the initial selection, so setting it cannot run OnWebProxyModeChanged
            // and reset the port to 80.
            dp.Layout.ValueChanged += new EventHandler(OnWebProxyModeChanged);
        }

        private WebProxyMode GetWebProxyMode()
        {
            // The cast assumes the selected item is one of the ProxyModeItem instances added in
            // SetupUIWebProxyMode.
            ProxyModeItem modeOption = (ProxyModeItem)dp.Layout.SelectedItem;
            WebProxyMode mode = (WebProxyMode)modeOption.Data;
            return mode;
        }

        private void OnWebProxyModeChanged(object sender, EventArgs e)
        {
            Log.Debug("OnWebProxyModeChanged() -" + dp.Layout.SelectedText);
            ReloadWebProxyUIInfoFromMode();
            // Runs after the reload: switching to manual first enables the fields and then resets
            // the port box to 80; switching away clears them and leaves the port alone.
            ApplyDefaultPortForMode();
        }

        private void OnProxyAddressChanged(object sender, EventArgs e)
        {
            Log.Debug(StringResources.ReadString(109596));
            // The parsed address may be null; WriteProxyPort then takes the port from the box or
            // falls back to 80.
            Uri proxyUri = GetProxyAddressUriFromGUI();
            WriteProxyPort(proxyUri);
        }

        /// <summary>
        /// Returns null for an address that does not parse; otherwise rebuilds the Uri with the
        /// port WriteProxyPort settles on, so gw with 8080 in the port box yields an http address
        /// for gw on port 8080. Both boxes are rewritten along the way.
        /// </summary>
        private Uri GetProxyAddressWithPortFromGUI()
        {
            Uri proxyUri = GetProxyAddressUriFromGUI();
            if (proxyUri == null)
            {
                Log.Debug("Invalid proxy address uri");
                return null;
            }
            int port = WriteProxyPort(proxyUri);
            UriBuilder builder = new UriBuilder(proxyUri);
            builder.Port = port;
            proxyUri = builder.Uri;
            return proxyUri;
        }

        private Uri GetProxyAddressUriFromGUI()
        {
            string enteredUrl = dp.Header.Value;
            Log.Debug("Entered Proxy URL '" + enteredUrl + "'");
            enteredUrl = ByteFormatter.Normalize(enteredUrl); // If null.
            // Text starting with http in any letter case, which also covers https, is kept as
            // typed; anything else gets DEFAULT_SCHEME and the delimiter in front, so gw:3128
            // becomes an http address with port 3128.
            if (!enteredUrl.StartsWith(Uri.UriSchemeHttp, StringComparison.InvariantCultureIgnoreCase))
            {
                if (!enteredUrl.StartsWith(Uri.UriSchemeHttps, StringComparison.InvariantCultureIgnoreCase))
                {
                    Log.Debug(StringResources.ReadString(110451) + DEFAULT_SCHEME + StringResources.ReadString(110785) + enteredUrl);
                    enteredUrl = DEFAULT_SCHEME + Uri.SchemeDelimiter + enteredUrl;
                }
            }
            Uri thisUri;
            // On a failed parse thisUri stays null, the box keeps the text with the prepended
            // scheme, and null goes back to the caller.
            if (Uri.TryCreate(enteredUrl, UriKind.Absolute, out thisUri))
            {
                Log.Debug("URL is valid to create uri '" + enteredUrl + "'");
                // The box is reduced to scheme and host; the port is recovered separately from
                // thisUri by WriteProxyPort.
                enteredUrl = GetProxyAddressHost(thisUri);
            }
            dp.Header.Value = enteredUrl;
            Log.Debug("Final URL is " + enteredUrl);
            return thisUri;
        }

        /// <summary>
        /// Chooses the port in this order: an explicit non-default port in myUri, then a valid
        /// number in the port box, then myUri's scheme default, then 80. So gw:3128 gives 3128
        /// whatever the box says, gw with 8080 in the box gives 8080, an https address with an
        /// empty box gives 443, and abc in the box gives 80. The chosen value is written back to
        /// the box and returned.
        /// </summary>
        private int WriteProxyPort(Uri myUri)
        {
            string portText = dp.Footer.Value;
            portText = ByteFormatter.Normalize(portText);
            int port = DEFAULT_PORT; // Default
            // IsDefaultPort is true when the Uri has no port or the scheme's own, so an http
            // address ending in :80 also falls through to the port box.
            if (myUri != null && !myUri.IsDefaultPort)
            {
                Log.Debug(StringResources.ReadString(111297) + myUri.Port + StringResources.ReadString(111445) + myUri.Port.ToString());
                port = myUri.Port;
            }
            else
            {
                if (portText != string.Empty)
                {
                    // Zero and -1 are kept as they are. Text that is not numeric or lies outside
                    // the range the port accepts falls back to 80.
                    if (!Int32.TryParse(portText, out port) || port < -1 || port > IPEndPoint.MaxPort)
                    {
                        Log.Warn(StringResources.ReadString(111635) + portText + StringResources.ReadString(111817) + DEFAULT_PORT);
                        port = DEFAULT_PORT;
                    }
                }
                else
                {
                    // An empty box with a parsed address takes that address's port, which here is
                    // always the scheme default because the non-default case was handled above.
                    if (myUri != null)
                    {
                        Log.Debug(StringResources.ReadString(112065) + myUri.Port + StringResources.ReadString(112305) + myUri.AbsoluteUri);
                        port = myUri.Port;
                    }
                    else
                    {
                        Log.Debug("Detected proxy port is null, using default proxy port " + DEFAULT_PORT.ToString());
                    }
                }
            }
            // Written back even when unchanged, so the box always shows the port that will be
            // used.
            dp.Footer.Value = port.ToString();
            Log.Debug("Reload proxy port UI from mode with " + port.ToString());
            return port;
        }

        /// <summary>
        /// Any change of the tick clears user name, password and domain, so unticking discards them
        /// and ticking starts from empty fields.
        /// </summary>
        private void OnProxyUseChanged(object sender, EventArgs e)
        {
            Log.Debug("OnProxyUseChanged() -" + dp.Toolbar.IsChecked);
            ClearProxyAccountFromUI();
            bool enableNetworkProxyAccount = dp.Toolbar.IsChecked;
            SetProxyAccountEnabled(enableNetworkProxyAccount);
        }

        /// <summary>
        /// Only manual mode gets the reset to 80; the other modes already emptied the port box in
        /// ReloadWebProxyUIInfoFromMode.
        /// </summary>
        private void ApplyDefaultPortForMode()
        {
            var proxyMode = GetWebProxyMode();
            if (proxyMode == WebProxyMode.Manual)
            {
                Log.Debug(StringResources.ReadString(113159) + DEFAULT_PORT.ToString());
                dp.Footer.Value = DEFAULT_PORT.ToString();
            }
        }

        /// <summary>
        /// Manual mode only enables the address, port and Toolbar controls and keeps their content;
        /// automatic and no-proxy modes disable and empty them. Any other mode value throws.
        /// </summary>
        private void ReloadWebProxyUIInfoFromMode()
        {
            var proxyMode = GetWebProxyMode();
            Log.Debug("ReloadWebProxyUIInfoFromMode() - " + proxyMode);
            if (proxyMode == WebProxyMode.Automatic)
            {
                ResetManualProxyUI();
                return;
            }
            if (proxyMode == WebProxyMode.Manual)
            {
                Log.Debug(StringResources.ReadString(113507));
                SetProxyFieldsEnabled(true);
                return;
            }
            if (proxyMode == WebProxyMode.NoProxy)
            {
                ResetManualProxyUI();
                return;
            }
            throw new Exception("Invalid proxy mode " + proxyMode);
        }

        private void ResetManualProxyUI()
        {
            Log.Debug(StringResources.ReadString(113734));
            SetProxyFieldsEnabled(false);
            ClearWebProxyUIInfo();
        }

        /// <summary>
        /// Toolbar is included so the credential tick cannot be changed outside manual mode; the
        /// account fields themselves are switched by SetProxyAccountEnabled.
        /// </summary>
        private void SetProxyFieldsEnabled(bool enabled)
        {
            Log.Debug(StringResources.ReadString(113934) + enabled);
            dp.Header.IsEnabled = enabled;
            dp.Footer.IsEnabled = enabled;
            dp.Toolbar.IsEnabled = enabled;
        }

        private void SetProxyAccountEnabled(bool enabled)
        {
            Log.Debug(StringResources.ReadString(114102) + enabled);
            dp.Sidebar.IsEnabled = enabled;
            dp.Content.IsEnabled = enabled;
            dp.Status.IsEnabled = enabled;
        }

        private void ClearWebProxyUIInfo()
        {
            dp.Header.Value = string.Empty;
            dp.Footer.Value = string.Empty;
            ClearProxyAccountFromUI();
        }

        private void ClearProxyAccountFromUI()
        {
            dp.Sidebar.Value = string.Empty;
            dp.Content.Value = string.Empty;
            dp.Status.Value = string.Empty;
        }

        #endregion

        #region Logic

        /// <summary>
        /// Sets the credentials of the running security context on the captured proxy, so automatic
        /// mode can answer a proxy that asks for them.
        /// </summary>
        private void InitializeDefaultWebProxy()
        {
            IWebProxy webProxy = WebRequest.DefaultWebProxy;
            defaultWebProxy = webProxy;
            defaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            LogDocumentedProxy();
        }

        /// <summary>
        /// Logging only; the probed result is not kept.
        /// </summary>
        private void LogDocumentedProxy()
        {
            Uri docProxy = GetWebProxyByDocumentation();
            if (docProxy != null)
            {
                Log.Debug(StringResources.ReadString(114308) + docProxy.AbsoluteUri);
                return;
            }
            Log.Debug(StringResources.ReadString(114444));
        }

        /// <summary>
        /// Gets Uri of the proxy determined by <see cref="defaultWebProxy"/>
        /// </summary>
        /// <returns>Uri <see cref="null"/> if no special proxy is used</returns>
        private Uri GetWebProxyByDocumentation()
        {
            // IWebProxy.GetProxy returns the destination itself when a request would go direct, so
            // an unchanged AbsoluteUri means no proxy applies to this probe address.
            Uri unauthUri = new Uri(StringResources.ReadString(114557), UriKind.Absolute);
            Uri testResult = defaultWebProxy.GetProxy(unauthUri);

            if (testResult.AbsoluteUri == unauthUri.AbsoluteUri)
            { // No special proxy
                return null;
            }
            return testResult;
        }

        /// <summary>
        /// Gets the appropriate Proxy config for the current UI content and WebProxyMode.
        /// </summary>
        /// <returns>
        /// <see cref="ProxySetting"/>, or <see langword="null"/> if the proxy address is invalid.
        /// </returns>
        private ProxySetting GetProxyConfigFromGUI()
        {
            Log.Debug("GetProxyConfigFromGUI()");
            var proxyMode = GetWebProxyMode();
            Uri address = null;
            string credentialJson = null;
            // Only manual mode reads the address and credential controls; automatic and no-proxy
            // settings always carry a null address and a null credential.
            if (proxyMode == WebProxyMode.Manual)
            {
                address = GetProxyAddressWithPortFromGUI();
                if (address == null)
                {
                    Log.Debug("Proxy Address is null - error notification has been registered.");
                    // The invalid-address message is registered under ProxyStatusKey, and the null
                    // return tells Receive_Proxy_Test and OnSaveClicked to stop without changing
                    // anything.
                    invoker.Register(UiStrings.Invalid_Proxy_Address, desktopContext.ProxyStatusKey, null);
                    return null;
                }
                var proxyUse = dp.Toolbar.IsChecked;
                if (proxyUse)
                {
                    NetworkCredential cred = CreateProxyCredentialFromGUI();
                    // Serialized with ClientHelper.Format; stored settings are read back from
                    // BypassList with ClientHelper.Parse2 in LoadProxySettingsIntoGUI and
                    // GetWebProxy.
                    credentialJson = ClientHelper.Format(cred);
                    Log.Debug("Credential found");
                }
            }
            ProxySetting newConfig = new ProxySetting(proxyMode, address, credentialJson);
            Log.Debug("GetProxyConfigFromGUI - " + newConfig.ToString());
            return newConfig;
        }

        /// <summary>
        /// Returns the captured defaultWebProxy for automatic mode, a new WebProxy for manual mode
        /// and null for no-proxy mode, which WebRequest treats as going direct; an unknown mode
        /// throws.
        /// </summary>
        private IWebProxy GetWebProxy(ProxySetting proxyConfig)
        {
            IWebProxy webProxy;
            if (proxyConfig.Mode == WebProxyMode.Automatic)
            {
                // Automatic mode hands out the shared defaultWebProxy itself, so restoring its
                // credentials here also changes what later automatic requests send.
                if (defaultWebProxy.Credentials == null)
                {
                    Log.Error("Credentials not found in automatic web proxy mode, setting credential to default.");
                    defaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                }

                webProxy = defaultWebProxy;
                // This probe only feeds the log lines below; the returned proxy is the same either
                // way.
                Uri testMe = GetWebProxyByDocumentation();
                if (testMe != null)
                {
                    Log.Debug("Testing default proxy on " + testMe.AbsoluteUri);
                }
                else
                {
                    Log.Debug("Skipping test of default proxy based on null test URI");
                }
            }
            else if (proxyConfig.Mode == WebProxyMode.Manual)
            {
                WebProxy p = new WebProxy();
                p.Address = proxyConfig.Address;
                // Local addresses bypass the manual proxy; without a stored credential the running
                // context's default credentials are sent to it.
                p.BypassProxyOnLocal = true;
                var authentication = proxyConfig.BypassList;
                NetworkCredential cred = null;
                if (authentication != null)
                {
                    cred = ClientHelper.Parse2(authentication);
                    p.Credentials = cred;
                }
                else
                {
                    p.Credentials = CredentialCache.DefaultCredentials;
                }
                Log.Debug("GetWebProxy() - Manual mode '" + p.Address.AbsoluteUri + "' credentials?" + (cred != null));
                webProxy = p;
            }
            else if (proxyConfig.Mode == WebProxyMode.NoProxy)
            {
                webProxy = null;
                Log.Debug("No proxy mode, default proxy is null.");
            }
            else
            {
                throw new Exception("Invalid web proxy mode " + proxyConfig.Mode);
            }
            return webProxy;
        }

        private NetworkCredential CreateProxyCredentialFromGUI()
        {
            NetworkCredential cred = new NetworkCredential();
            cred.UserName = dp.Sidebar.Value;
            cred.Password = dp.Content.Value;
            cred.Domain = dp.Status.Value;
            return cred;
        }

        /// <summary>
        /// Tests what the controls hold right now, without saving and without changing proxyConfig
        /// or WebRequest.DefaultWebProxy.
        /// </summary>
        private void Receive_Proxy_Test(object sender, EventArgs e)
        {
            ProxySetting config;
            Log.Debug(StringResources.ReadString(116713));
            config = GetProxyConfigFromGUI(); // From gui
            if (config == null)
            {
                return;
            }
            IWebProxy proxy = GetWebProxy(config);
            bool succeeded = false;
            invoker.Invoke(() =>
            {
                // The three URLs are tried in order and || stops at the first success, so a later
                // one runs only after the earlier ones failed, each able to wait up to the 2000 ms
                // request timeout. The check after Invoke relies on this lambda having finished by
                // the time Invoke returns.
                succeeded = TestServiceConnection(proxy, StringResources.ReadString(144424))
                    || TestServiceConnection(proxy, StringResources.ReadString(144467))
                    || TestServiceConnection(proxy, StringResources.ReadString(144516));
            });
            if (succeeded)
            {
                Log.Debug(StringResources.ReadString(116877));
                // Success updates the status entry under ProxyStatusKey through Update, while
                // failure registers one through Register, the same call used for an invalid
                // address.
                invoker.Update(UiStrings.Proxy_Test_Success, desktopContext.ProxyStatusKey, null);
                return;
            }
            Log.Debug(StringResources.ReadString(117023));
            invoker.Register(UiStrings.Proxy_Test_Failed, desktopContext.ProxyStatusKey, null);
        }

        /// <summary>
        /// An invalid address returns before anything is assigned, so nothing is applied or stored
        /// and Close is not called. Otherwise the field, the process default proxy and the store
        /// are updated in that order before closing.
        /// </summary>
        private void OnSaveClicked(object sender, EventArgs e)
        {
            Log.Debug(StringResources.ReadString(118069));
            ProxySetting config = GetProxyConfigFromGUI();
            if (config == null)
            {
                Log.Debug(StringResources.ReadString(118233));
                return;
            }
            proxyConfig = config;
            SetWebProxy(config);
            Log.Debug(StringResources.ReadString(118393));
            configService.SetDate(DefaultSettings.FormatKey, config);
            Log.Debug(StringResources.ReadString(118516));
            dp.Model.Close();
        }

        /// <summary>
        /// Closes without touching proxyConfig, the process proxy or the store, so control changes
        /// made before cancelling are not applied.
        /// </summary>
        private void OnCancelClicked(object sender, EventArgs e)
        {
            Log.Debug(StringResources.ReadString(118625));
            dp.Model.Close();
        }

        #endregion

        #region Connection

        /// <summary>
        /// Returns whether or not the proxy connection is OK.
        /// </summary>
        /// <returns>True if OK</returns>
        private bool TestServiceConnection(IWebProxy selectedWebProxy, string testUrl)
        {
            // Declared outside the try so the catch can hold an error response and finally can
            // close whichever response was set.
            HttpWebResponse resp = null;

            try
            {
                WebRequest request = WebRequest.Create(testUrl);
                request.Timeout = 2000;
                // A null proxy makes this request go direct, matching no-proxy mode.
                request.Proxy = selectedWebProxy;
                Log.Debug("Using proxy for test connection " + testUrl);
                // The cast means a URL that does not yield an HttpWebResponse lands in the general
                // catch and counts as a failure. HTTP error statuses, such as 407 from a proxy
                // asking for credentials, make GetResponse throw a WebException instead of
                // returning.
                using (resp = (HttpWebResponse)request.GetResponse())
                {
                    Log.Debug("Connect status code is " + resp.StatusCode + " ready to read website " + testUrl);
                    if (resp.GetResponseStream() != null)
                    {
                        Log.Debug("Connect to '" + testUrl + "' was authorized");
                        return true;
                    }
                    else
                    {
                        Log.Debug(StringResources.ReadString(117489) + testUrl + StringResources.ReadString(117621));
                        return false;
                    }
                }
            }
            catch (WebException we)
            {
                // A WebException carries a response only when the server or proxy answered;
                // timeouts and name or connection failures leave it null and take the else branch.
                resp = we.Response as HttpWebResponse;
                if (resp != null)
                {
                    using (HttpWebResponse response = resp) // Response can provide status info
                    {
                        HttpStatusCode status = resp.StatusCode;
                        Log.Debug("Unsuccessful connection with status '" + status + "', failed request: " + testUrl, we);
                        return false;
                    }
                }
                else
                {
                    Log.Debug(StringResources.ReadString(117782) + testUrl + StringResources.ReadString(117621), we);
                    return false;
                }
            }
            catch (Exception se)
            {
                Log.Debug(StringResources.ReadString(117782) + testUrl + StringResources.ReadString(117621), se);
                return false;
            }
            finally
            {
                // Dispose response.
                if (resp != null)
                {
                    // Runs on every path, including the returns inside try and catch, and resets
                    // resp once it is closed.
                    resp.Close();
                    resp = null;
                }
                Log.Debug("TODO5 - Means of disposing Response UaaServiceTest.GetResponse() ");
                GC.Collect();
                Log.Debug("GC.Collect() - In WebProxyUIHandler");
            }
        }

        #endregion

        #endregion
    }
}
