/*
 * Runs a modal dialog where the user sees the paired device, may clear it, and either saves that
 * choice or cancels. Initialize must run before Flush: it resolves the view, survey client and
 * setting, and subscribes to the client's Finished event. Flush copies the setting's Mode into
 * pairedDevice. Clear clicks and Finished events then change that copy, and only the footer button
 * writes it back to the setting.
 */
using System;
using log4net;

namespace App.Reporting
{
	/// <summary>
	///  Lets the user review the paired device, clear it or keep it, and
	///  follows device changes reported by the survey client.
	/// </summary>
	public class PairedDeviceSync : IBatchJob
	{
		private IToggleable deviceSetting;
		private ISurveyClient surveyClient;
		private IQuestionView view;
		private DeviceId pairedDevice;

		private static readonly ILog log = LogManager.GetLogger(typeof (PairedDeviceSync));

		public PairedDeviceSync()
		{
		}

		public void Initialize()
		{
			view			= ServiceLocator.Create2<IQuestionView>();
			surveyClient	= ServiceLocator.Create2<ISurveyClient>();
			deviceSetting	= ServiceLocator.Create2<IToggleable>();

			surveyClient.Finished += OnSurveyFinished;
		}

		public void Flush()
		{
			log.Debug(StringResources.ReadString(105018));
			pairedDevice = deviceSetting.Mode;
			view.Refresh();

			view.FooterButton.Changed	+= OnFooterClicked;
			view.CancelButton.Changed	+= OnCancelClicked;
			view.QuestionButton.Changed	+= OnQuestionClicked;

			UpdateView();

			// Apply runs before the dialog opens and Revert after ShowDialog returns, so the two
			// calls bracket the time the dialog is shown.
			deviceSetting.Apply();
			view.Header.ShowDialog();
			deviceSetting.Revert();
		}

		private void DeviceChanged(DeviceChangedEventArgs e)
		{
			log.Debug(StringResources.ReadString(105141) + e.State);
			pairedDevice = e.State;
			UpdateView();
		}

		/// <summary>
		/// Shows the current device and only allows clearing it when one is set.
		/// </summary>
		private void UpdateView()
		{
			view.QuestionText.Text = pairedDevice == null ? UiStrings.Paired_Device_ID_None : pairedDevice.ToString();
			view.QuestionButton.IsEnabled = pairedDevice != null;
		}

		private void ClearDevice()
		{
			log.Debug(StringResources.ReadString(105291));
			pairedDevice = null;
			UpdateView();
		}

		private void CloseView()
		{
			log.Debug(StringResources.ReadString(64619));
			view.Header.Close();
		}

		private void ApplyAndClose()
		{
			log.Debug(StringResources.ReadString(105423));
			// This is the only place the edited value reaches the setting; cancel closes the
			// dialog without writing it.
			deviceSetting.Mode = pairedDevice;
			view.Header.Close();
		}

		private void OnSurveyFinished(object sender, DeviceChangedEventArgs e)
		{
			DeviceChanged(e);
		}

		private void OnFooterClicked(object sender, EventArgs e)
		{
			ApplyAndClose();
		}

		private void OnCancelClicked(object sender, EventArgs e)
		{
			CloseView();
		}

		private void OnQuestionClicked(object sender, EventArgs e)
		{
			ClearDevice();
		}
	}
}
