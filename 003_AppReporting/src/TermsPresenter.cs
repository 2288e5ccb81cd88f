/*
 * Runs a terms-acceptance screen and records which account ids have accepted on this terminal, as
 * one SEPARATOR-joined string in the config store under CaptionKey. InitializeServices must run
 * before Start, because Start and every handler use the services it resolves. Start keeps the
 * account id, opens the model, wires the controls and sets the terms name. OnAccept appends that
 * id to the stored list, and IsAccepted splits the list to check whether an id is in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using log4net;


namespace App.Reporting
{
    public class TermsPresenter
    {
        /// <summary>
        /// Used both to join and to split the stored list, so an id containing ';' would read back
        /// as two entries.
        /// </summary>
        private const char SEPARATOR = ';';

        private IConfigStore configurationLoader;
        
        private IInvoker userInterface;
        private string accountId;
        private IDeviceSettings termsModel;

        private static readonly ILog logger = LogManager.GetLogger(typeof(TermsPresenter));


        public void InitializeServices() {
            configurationLoader = ServiceLocator.Create2<IConfigStore>();
            userInterface = ServiceLocator.Create2<IInvoker>();
            termsModel = ServiceLocator.Create2<IDeviceSettings>();
        }

        public void Start(string accountId) {
            if (accountId == null)
                throw new System.ArgumentNullException("accountId cannot be null");
            if (String.Empty.Equals(accountId))
                throw new System.ArgumentException("accountId cannot be an empty string");
            this.accountId = accountId;

            logger.Debug("Initializing");
            termsModel.Open();

            InitAllButtons();

            termsModel.SetName(UiStrings.ResponseApp_Terms_Url);
            logger.Debug("Initialized");
        }

        /// <summary>
        /// Accept (Brightness) starts disabled with the Panel checkbox clear, and ResetCheckbox
        /// keeps Accept enabled only while the box is checked.
        /// </summary>
        private void InitAllButtons() {
            termsModel.Brightness.IsEnabled = false;
            termsModel.Panel.Checked = false;

            termsModel.Panel.CheckedChanged += ResetCheckbox;
            termsModel.Brightness.Click += OnAccept;
            termsModel.Volume.Click += OnClose;
        }

        /// <summary>
        /// Matches whole entries exactly; with "a1;b2" stored, "b2" gives true and "b" gives false.
        /// </summary>
        public bool IsAccepted(string accountId) {
            if (accountId == null)
                throw new System.ArgumentNullException("accountId cannot be null");
            if (String.Empty.Equals(accountId))
                throw new System.ArgumentException("accountId cannot be an empty string");

            String[] userIds = getAccountIdsAssociatedToThisTerminal();
            bool y = userIds.Contains(accountId);
            logger.Debug("Is AccountId Associated To This Terminal: " + y);
            return y;
        }

        private String[] getAccountIdsAssociatedToThisTerminal() {
            String input = configurationLoader.GetString(DefaultSettings.CaptionKey);
            logger.Debug("Accounts in Local Settings: " + input);
            if (String.Empty.Equals(input)) { // prevent split to create an array with one empty String when input is empty
                return new String[0];
            }
            return input.Split((char) SEPARATOR);
        }

        /// <summary>
        /// Throws if the id is already stored, so a second accept for the same id fails rather than
        /// duplicating it; with "a1" stored, accepting "b2" writes "a1;b2".
        /// </summary>
        private void AssociateAccountIdToThisTerminal(string accountId) {
            if (IsAccepted(accountId)) {
                throw new Exception("AccountId is already associated to this terminal: " + accountId + ". That's a logic Error: SHOULD NEVER REACH HERE!");
            }
            String[] userIds = getAccountIdsAssociatedToThisTerminal();
            List<String> userIdList = userIds.ToList();
            userIdList.Add(accountId);
            String newUserIds = userIdList.ListToString(SEPARATOR.ToString());
            logger.Debug("AccountId not found in Local Settings: '" + accountId + "'. New Accounts list in Local Settings: '" + newUserIds + "'");

            configurationLoader.SetString(DefaultSettings.CaptionKey, newUserIds);
        }
        
        public void OpenTermsUrl(Object source, EventArgs ev){
            String url = UiStrings.ResponseApp_Terms_Url;

            // A failure to open the URL is logged and shown to the user as a message instead of
            // propagating to the caller.
            try {
                logger.Debug("Showing Terms on URL: " + url);
                Process.Start(url);
            }
            catch (Exception e){
                logger.Error("Showing Terms on URL: " + url, e);
                userInterface.Register(UiStrings.ResponseApp_Terms_Error_Cannot_Show_Terms, UiStrings.Application_Name, null);
            }
        }

        public void ResetCheckbox(Object source, EventArgs ev) {
            termsModel.Brightness.IsEnabled = termsModel.Panel.Checked;
        }

        public void OnAccept(Object source, EventArgs ev) {
            // Uses the id kept by Start; because the association runs first, an exception from it
            // leaves the page in place.
            AssociateAccountIdToThisTerminal(this.accountId);
            termsModel.View.BackToLastPage();
        }

        public void OnClose(Object source, EventArgs ev) {
            termsModel.View.BackToLastPage();
        }
    }
}
