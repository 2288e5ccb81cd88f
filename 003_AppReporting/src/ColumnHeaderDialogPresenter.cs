/*
 * Drives a modal dialog that picks a column header, either as a typed name or as the fixed
 * voting-weight header. Initialize must run before Show, because Show uses the device link that
 * Initialize resolves from the service locator. Show checks its arguments, clears the last result,
 * attaches the click handlers and sets the starting mode. It then opens the dialog and detaches
 * the handlers once ShowDialog returns. The OK handler builds the header, rejects empty names and
 * duplicates, and closes the dialog with OK, while Cancel closes it with Cancel. Callers read
 * HeaderText, IsWeighted and DialogResult after Show returns.
 */
using SelnoNia.Desktop_Core.UI;
using log4net;
using System;

namespace App.Reporting
{
	public class ColumnHeaderDialogPresenter
	{
		private IDeviceLink deviceLink;
		private UIDialogResult dialogResult;
		private IInvoker invoker;
		private IDesktopContext desktopContext;

		private static readonly ILog Log = LogManager.GetLogger(typeof(ColumnHeaderDialogPresenter));
		/// <summary>
		/// Null after ResetState, so a cancelled dialog leaves HeaderText null.
		/// </summary>
		private string headerText;
		/// <summary>
		/// Duplicate check supplied to each Show and called by the OK handler.
		/// </summary>
		private Func<string, bool> isHeaderExist;

		public ColumnHeaderDialogPresenter()
		{
		}

		public void Initialize()
		{
			invoker = ServiceLocator.Resolve<IInvoker>();
			desktopContext = ServiceLocator.Resolve<IDesktopContext>();
			deviceLink = ServiceLocator.Resolve<IDeviceLink>();
		}

		/// <summary>
		/// Global mode needs a null header, and edit mode rejects "" but accepts null. For example,
		/// Show(true, "A", f, x) throws and Show(false, "", f, x) throws, while Show(false, null,
		/// f, x) passes.
		/// </summary>
		public void Show(bool isGlobalVariable, string currentColumnHeader, Func<string, bool> isHeaderExist, bool autoReconnect)
		{
			if (isGlobalVariable && currentColumnHeader != null)
			{
				throw new ArgumentException("Argument isGlobalVariable cannot be true if the currentColumnHeader argument is specified.");
			}
			if (!isGlobalVariable && string.Empty == currentColumnHeader)
			{
				throw new ArgumentException("Argument currentColumnHeader cannot be an empty string.");
			}
			if (isHeaderExist == null)
			{
				throw new ArgumentNullException("Argument isHeaderExist should be assigned with a non-null value.");
			}
			Log.Debug("EditColumnHeaderView::RunEditColumnHeaderDialog --> Prepare the edit column header dialog context.");
			// Starting from Cancel means that closing the dialog any way other than a successful
			// OK reports Cancel.
			ResetState();
			deviceLink.SetAutoReconnect(autoReconnect);
			// The handlers are added for this Show and removed when the dialog has closed, so the
			// view, which is used again, calls each of them once per click.
			EventHandler okClick = new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(OnOkClick)).Invoke);
			EventHandler cancelClick = new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(OnCancelClick)).Invoke);
			EventHandler inputCheckedChanged = new EventHandler(DelegateConverter.Wrap<object, EventArgs>(new Action<object, EventArgs>(OnInputCheckedChanged)).Invoke);
			deviceLink.Primary.Click += okClick;
			deviceLink.Secondary.Click += cancelClick;
			deviceLink.Input.CheckedChanged += inputCheckedChanged;
			this.isHeaderExist = isHeaderExist;
			if (isGlobalVariable)
			{
				deviceLink.Output.Checked = true;
				// Global mode selects the weighting option and disables the text field.
				deviceLink.LinkStatus.Enabled = false;
			}
			else
			{
				// The CheckedChanged handler is already attached at this point, so a change raised
				// here reaches OnInputCheckedChanged.
				deviceLink.Input.Checked = true;
				deviceLink.LinkStatus.Text = currentColumnHeader;
				deviceLink.Reconnect();
			}
			deviceLink.Channel.ShowDialog();
			deviceLink.Primary.Click -= okClick;
			deviceLink.Secondary.Click -= cancelClick;
			deviceLink.Input.CheckedChanged -= inputCheckedChanged;
		}
		private void OnOkClick(object sender, EventArgs e)
		{
			if (deviceLink.Input.Checked)
			{
				headerText = ByteFormatter.ToSafeString(deviceLink.LinkStatus.Text);
				// Trimming makes whitespace-only input such as "  " count as empty, so the message
				// is shown and the dialog stays open.
				headerText = headerText.Trim();
				if (string.Empty == headerText)
				{
					Log.Debug("EditColumnHeaderView::btnOKClick(edit column header mode) --> You have to enter a column name.");
					invoker.Register(UiStrings.RespondentList_Column_Error_Please_Enter_A_Column_Name, desktopContext.ApplicationTitle, null);
					return;
				}
			}
			else if (deviceLink.Output.Checked)
			{
				headerText = Analysis.ResourceStrings.System_Header_Voting_Weight;
			}
			else
			{
				throw new Exception("Error: c9e2f61ead52c09ae0a885e1e0d29a6e7.Check --> [IsCreateNewColumnMode, IsEditColumnMode & IsEditGlobalVariableMode are all false]");
			}
			Log.Debug("EditColumnHeaderView::btnOKClick --> Check if the edit column header name exist. HeaderName: " + headerText + ", IsCreateNewColumnMode: " + deviceLink.Output.Checked);
			// A name the callback reports as existing keeps the dialog open, with the result still
			// Cancel.
			bool headerExists = isHeaderExist.Invoke(headerText);
			if (headerExists)
			{
				Log.Debug("EditColumnHeaderView::btnOKClick --> The header " + headerText + " already exists.");
				invoker.Register(UiStrings.RespondentList_Column_Error_The_Header_Already_Exists, desktopContext.ApplicationTitle, null);
				return;
			}
			Log.Debug("EditColumnHeaderView::btnOKClick --> Set up the edit column header dialog context.");
			// This is the only place that sets OK.
			dialogResult = UIDialogResult.OK;
			deviceLink.Channel.Close();
		}
		public string HeaderText
		{
			get
			{
				return headerText;
			}
		}
		public bool IsWeighted
		{
			get
			{
				// Reads the live radio state rather than a stored value.
				return deviceLink.Output.Checked;
			}
		}
		public UIDialogResult DialogResult
		{
			get
			{
				return dialogResult;
			}
		}
		private void OnCancelClick(object sender, EventArgs e)
		{
			Log.Debug("EditColumnHeaderView::EditColumnHeaderView::Cancel() --> Set up the edit column header dialog context.");
			dialogResult = UIDialogResult.Cancel;
			deviceLink.Channel.Close();
		}
		private void OnInputCheckedChanged(object sender, EventArgs e)
		{
			Log.Debug("EditColumnHeaderView::AddQuestionView::RequestEnableKeyboard --> IsCreateNewColumnMode: " + deviceLink.Input.Checked);
			// The text field is enabled only in Input mode, and selecting all of its text lets
			// typing replace the old header.
			deviceLink.LinkStatus.Enabled = deviceLink.Input.Checked;
			if (deviceLink.Input.Checked)
			{
				bool focused = deviceLink.LinkStatus.Focus();
				deviceLink.LinkStatus.SelectAll();
			}
		}
		private void ResetState()
		{
			headerText = null;
			dialogResult = UIDialogResult.Cancel;
		}
	}
}
