/*
 * Drives a score dialog obtained from the ServiceLocator. Attach creates and refreshes the view
 * and wires its submit and footer buttons to the continue and cancel handlers. Show resets the
 * stored outcome and opens the dialog, and each handler records an outcome before closing it.
 * Attach must run before Show or SetAutoClose, which use the view it stores.
 */
#region

using System;
using SelnoNia.Desktop_Core.UI;
using log4net;

#endregion

namespace App.Reporting
{
    public class ResponseDialogPresenter
    {
        private IScoreView doublePanther;
        private UIDialogResult dialogResult;
        private bool eventFired;

        public ResponseDialogPresenter() 
        {
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(ResponseDialogPresenter));
        
        public void Attach()
        {
            doublePanther = ServiceLocator.Create2<IScoreView>();
            doublePanther.Refresh();

            doublePanther.SubmitButton.Click += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(ContinueHandler).Invoke);
            doublePanther.FooterButton.Click += new EventHandler(DelegateConverter.Wrap<object, EventArgs>(CancelHandler).Invoke);
        }

        public void Show( DeviceRequest subject )
        {
            if ( subject == null )
            {
                throw new ArgumentNullException("subject");
            }

            Log.Debug( "Show GUIFacade Form" );

            // Resets the outcome to Cancel and not accepted, so a dialog closed by neither button
            // reports those values.
            ClearForm();

            doublePanther.TotalLabel.IsEnabled3 = true;
            // ContinueHandler copies this label's enabled flag into Accepted. Accepted is
            // therefore true only if something enables the label after this line and before submit
            // is clicked.
            doublePanther.ScoreLabel.IsEnabled3 = false;
            
            doublePanther.Header.ShowDialog();

        }
        
        private void ClearForm()
        {
            eventFired = false;
            dialogResult = UIDialogResult.Cancel;
        }

        private void CancelHandler(object sender, EventArgs e)
        {
            Log.Debug("Was double panther closed by user: false , cancel clicked");

            dialogResult = UIDialogResult.Cancel;

            doublePanther.Header.Close();
        }
        
        private void ContinueHandler(object sender, EventArgs e)
        {
            eventFired = doublePanther.ScoreLabel.IsEnabled3;
            Log.Debug(StringResources.ReadString(64409) + eventFired);
            dialogResult = UIDialogResult.OK;

            doublePanther.Header.Close();
        }

        public UIDialogResult Result
        {
            get { return dialogResult;  }
        }

        public bool Accepted
        {
            get { return eventFired; }
        }

        public void SetAutoClose( bool autoClose )
        {
            doublePanther.SubmitButton.AutoConnect = autoClose;
        }
    }
}
