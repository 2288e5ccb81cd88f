/*
 * Lets the user pick several session files, mark one as the target, and merge the others into it
 * when the export button is pressed. Initialize must run before Refresh, because Refresh uses the
 * page layout that Initialize resolves. Refresh wires the three buttons and empties the selection.
 * The shared state is mergeSessionsModel: selectSessionToMerge adds to it, the remove and radio
 * handlers try to keep one entry marked through Children.IsEnabled3, and loadSessionToMerge reads
 * it when the scheduled merge runs. The merge mode comes from whichever panel is enabled, and the
 * result is handed to the session status service under the path the user chose.
 */
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Desktop_Core.Module.Session.Merge;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace App.Reporting
{
  /// <summary>
  /// Refresh is the entry point used through IRefreshable2; the button handlers it wires drive
  /// everything else.
  /// </summary>
  public class SessionMergeController : IRefreshable2
  {
    #region Variable Declaration
    #region Static Variables
    private static readonly log4net.ILog Log
      = log4net.LogManager.GetLogger(typeof(SessionMergeController));
    #endregion
    #region Member Variables
    //
    // Service Variables
    ////
    private IInvoker invoker;
    private ISurveyClient surveyClient;
    private IPageLayout pageLayout;
    private ISessionStatus sessionStatus;
    private IRetryScheduler retryScheduler;
    private string title;

    //
    // Import Variables
    //
    private SessionLoader sessionLoader = new SessionLoader();

    //
    // Merge Variables
    //
    private List<IItemProvider> mergeSessionsModel = new List<IItemProvider>();
    #endregion
    #endregion
    #region Constructors
    public SessionMergeController()
    {
    }
    #endregion
    #region Init Methods
    /// <summary>
    /// Resolves every service field from ServiceLocator; until it runs those fields are null and
    /// Refresh or any handler would fail on them.
    /// </summary>
    public void Initialize()
    {
      this.invoker = ServiceLocator.Create2<IInvoker>();
      this.surveyClient = ServiceLocator.Create2<ISurveyClient>();
      this.sessionStatus = ServiceLocator.Create2<ISessionStatus>();
      this.pageLayout = ServiceLocator.Create2<IPageLayout>();
      this.retryScheduler = ServiceLocator.Create2<IRetryScheduler>();
      ILabelSet labels = ServiceLocator.Create2<ILabelSet>();
      this.title = labels.Title;
      this.sessionLoader.Initialize();
    }

    public void Refresh()
    {
      Log.Debug("InitMergeSession");

      this.pageLayout.Refresh();
      // Handlers are removed before being added on every refresh, so each button keeps a single
      // subscription.
      this.pageLayout.PrimaryButton.Clicked -= new EventHandler(this.view_MergeSession_openSessionSelected);
      this.pageLayout.PrimaryButton.Clicked += new EventHandler(this.view_MergeSession_openSessionSelected);
      this.pageLayout.SecondaryButton.Clicked -= new EventHandler(this.view_MergeSession_actionCompleted);
      this.pageLayout.SecondaryButton.Clicked += new EventHandler(this.view_MergeSession_actionCompleted);
      this.pageLayout.FooterButton.Clicked -= new EventHandler(this.view_MergeSession_addMergeParticipant_Btn_Click);
      this.pageLayout.FooterButton.Clicked += new EventHandler(this.view_MergeSession_addMergeParticipant_Btn_Click);

      // Enabling the left panel makes merge by participant the default, since mergeSessions checks
      // LeftPanel before RightPanel.
      this.pageLayout.LeftPanel.IsEnabled3 = true;
      // Drops earlier selections, so each refresh starts with no target and no sources.
      this.mergeSessionsModel.Clear();
      this.pageLayout.Header.ShowInstructions();
    }
    #endregion
    #region Merge Session Methods
    public void ExportMergedSessions()
    {
      Log.Debug("view_MergeSession_actionCompleted");

      FileFilter fileFilter = this.surveyClient.Settings2;
      // Default name is the Merged_Sessions folder plus a 15-character stamp: eight date digits,
      // an underscore and six time digits.
      string mergedFileNamePath
        = UiStrings.Merged_Sessions
        + @"\"
        + System.DateTime.Now.ToString("yyyyMMdd_HHmmss");

      mergedFileNamePath
        = this.sessionLoader.FindSessionFile(
              fileFilter,
              mergedFileNamePath
          );
      // A null path means the user cancelled the save dialog, so nothing is loaded or merged.
      if (null == mergedFileNamePath)
      {
        Log.Debug("Cancelled save");
        return;
      }

      this.mergeSessions(mergedSessionFileName: mergedFileNamePath);
    }

    private void mergeSessions(string mergedSessionFileName)
    {
      // These locals are filled through out parameters inside the delegate, which captures them.
      ORSession merged_ORSession = null;
      string mergedSessionFileNameNoPath = null;
      List<string> mergedSessionFileNameNoPathList;

      // The whole load, merge and save sequence is passed as one delegate, with Merging_Sessions
      // as its text.
      this.retryScheduler.ScheduleOnce(delegate()
      {
        List<ORSession> orSessionList = this.loadSessionToMerge(
          out merged_ORSession
          , out mergedSessionFileNameNoPath
          , out mergedSessionFileNameNoPathList);

        SessionMergeType mergeType = SessionMergeType.MergeByQuestion;
        // If both panels are enabled, the left one wins and the merge is by participant.
        if (this.pageLayout.LeftPanel.IsEnabled3)
        {
          mergeType = SessionMergeType.MergeByParticipant;
        }
        else if (this.pageLayout.RightPanel.IsEnabled3)
        {
          mergeType = SessionMergeType.MergeByQuestion;
        }
        else
        {
          // This throw comes before the try block, so the two catch clauses below do not handle
          // it.
          throw new Exception(StringResources.ReadString(143033));
        }

        // A null list means one of the files failed to open; the target is then neither merged nor
        // saved.
        if (orSessionList == null)
        {
          Log.Error(StringResources.ReadString(143179) + mergeType.ToString());
          return;
        }

        Log.Debug(StringResources.ReadString(143290)
          + mergeType.ToString()
          + StringResources.ReadString(143413)
          + mergedSessionFileNameNoPath
          + StringResources.ReadString(143446)
          + ByteFormatter.ToListString<string>(mergedSessionFileNameNoPathList));

        try
        {
          if (mergeType == SessionMergeType.MergeByParticipant)
          {
            this.mergeIntoSession(orSessionList, merged_ORSession, mergeType);
          }
          else if (mergeType == SessionMergeType.MergeByQuestion)
          {
            // Merging by question first prepares the questions and then the responses across all
            // sources, and only then merges.
            int changes = Analysis.SessionMerger.PrepareQuestions(orSessionList);
            changes += Analysis.SessionMerger.PrepareResponses(orSessionList);
            this.mergeIntoSession(orSessionList, merged_ORSession, mergeType);
          }
          else
          {
            throw new Exception(StringResources.ReadString(143479) + mergeType.ToString());
          }
        }
        catch (OutOfMemoryException)
        {
          Log.Debug(StringResources.ReadString(143524));
          this.invoker.Register(UiStrings.Selected_Session_Size_Limit, this.surveyClient.Caption, null);
          return;
        }
        catch (Exception ex)
        {
          Log.Debug(StringResources.ReadString(143742) + ex);
          this.invoker.Register(UiStrings.Unexpected_Error_Occurred, this.surveyClient.Caption, null);
          return;
        }

        // The merged session is stored under the chosen path; only on success is the header's
        // AutoConnect switched off.
        if (this.sessionStatus.TryUpdateSession(mergedSessionFileName, merged_ORSession, mergedSessionFileNameNoPath))
        {
          this.pageLayout.Header.AutoConnect = false;
          return;
        }
        Log.Error(StringResources.ReadString(143948));
      }, UiStrings.Merging_Sessions);
    }

    /// <summary>
    /// Walks the entries in order. For entries A (marked), B and C, it returns [B, C] with names
    /// [B, C] and target A. If no entry is marked, the target stays null. If several are marked,
    /// the last one becomes the target and the earlier marked ones are left out of both lists.
    /// </summary>
    private List<ORSession> loadSessionToMerge(
      out ORSession merged_ORSession
      , out string mergedSessionFileNameNoPath
      , out List<string> mergedSessionFileNameNoPathList
    )
    {
      List<ORSession> orSessionList = new List<ORSession>();
      merged_ORSession = null;
      mergedSessionFileNameNoPath = null;
      mergedSessionFileNameNoPathList = new List<string>();

      foreach (IItemProvider sessionModel in this.mergeSessionsModel)
      {
        string sessionFileName = sessionModel.Parent.Address;

        Log.Debug("Opening Session " + sessionFileName + " to merge");
        ORSession orSessionOpen = this.sessionLoader.OpenSession(sessionFileName);
        if (orSessionOpen == null)
        {
          Log.Error("FAILED openning session " + sessionFileName + " to merge, skipping it");
          // Stops at the first failure and discards the sessions opened so far, though the out
          // values may already hold the target.
          return null;
        }

        if (sessionModel.Children.IsEnabled3)
        {
          merged_ORSession = orSessionOpen;
          mergedSessionFileNameNoPath = sessionFileName;
          continue;
        }

        orSessionList.Add(orSessionOpen);
        mergedSessionFileNameNoPathList.Add(sessionFileName);
      }

      return orSessionList;
    }

    /// <summary>
    /// The two checks are independent; with any other merge type no merge happens, but the target
    /// is still dumped and published.
    /// </summary>
    private void mergeIntoSession(List<ORSession> orSessionList, ORSession merged_ORSession, SessionMergeType mergeType)
    {
      if (mergeType == SessionMergeType.MergeByQuestion)
      {
        Analysis.SessionMerger.MergeSession(orSessionList, merged_ORSession);
      }
      if (mergeType == SessionMergeType.MergeByParticipant)
      {
        Analysis.SessionMerger.AppendSession(orSessionList, merged_ORSession);
      }

      Log.Debug(StringResources.ReadString(96783));
      ActivityLog.Dump(merged_ORSession, ActivityCategories.Indentation.Default);
      Log.Debug(StringResources.ReadString(96917));

      Log.Debug(StringResources.ReadString(97032));
      // A new publisher is created for each merge and publishes the target session after it has
      // been filled.
      SessionPublisher publisher = new SessionPublisher();
      publisher.Publish(merged_ORSession);
      Log.Debug(StringResources.ReadString(97188));
    }

    private void view_MergeSession_openSessionSelected(object sender, EventArgs evt)
    {
      this.selectSessionToMerge();
    }

    private void view_MergeSession_actionCompleted(object sender, EventArgs evt)
    {
      this.ExportMergedSessions();
    }

    /// <summary>
    /// Adds one file to the selection, rejecting a file that is already listed, and wires that
    /// entry's remove and radio events.
    /// </summary>
    private void selectSessionToMerge()
    {
      string selectedSessionFile = this.sessionLoader.SelectSessionFile();

      if (selectedSessionFile == null)
      {
        Log.Debug(StringResources.ReadString(96304));
        return;
      }

      // Is it already selected
      bool existAlready = mergeSessionsModel.Any(ssPerDevice => ssPerDevice.Parent.Address == selectedSessionFile);
      // The duplicate check is exact string equality on the path, so the same file reached by a
      // differently written path is accepted.
      if (existAlready)
      {
        this.invoker.Register(UiStrings.Session_Already_Selected, this.surveyClient.Caption, null);
        return;
      }

      IItemProvider newlyOpenedSessionPerDeviceModel
        = this.pageLayout.GetSelectedItem();

      newlyOpenedSessionPerDeviceModel.Parent.Name
        = Path.GetFileName(selectedSessionFile);
      newlyOpenedSessionPerDeviceModel.Parent.Address
        = selectedSessionFile;
      // Each closure captures its own entry, so a click on the item removes exactly that entry and
      // activation marks exactly that one.
      newlyOpenedSessionPerDeviceModel.Item
        .Clicked += new EventHandler(delegate(object sender4, EventArgs ee4)
      {
        this.view_MergeSession_RemoveItemBtnClicked(newlyOpenedSessionPerDeviceModel);
      });
      newlyOpenedSessionPerDeviceModel.Children.Activated += new EventHandler(delegate(object sender99, EventArgs ee99)
      {
        this.view_MergeSession_RadioBtnClicked(newlyOpenedSessionPerDeviceModel);
      });

      // The first file added becomes the merge target automatically.
      if (this.mergeSessionsModel.Count == 0)
      {
        newlyOpenedSessionPerDeviceModel.Children.IsEnabled3 = true;
      }

      mergeSessionsModel.Add(newlyOpenedSessionPerDeviceModel);
      // Export needs at least a target and one source, so it is enabled only from the second file
      // on.
      if (mergeSessionsModel.Count > 1)
      {
        this.pageLayout.SecondaryButton.IsEnabled = true;
      }
    }

    private void view_MergeSession_RemoveItemBtnClicked(IItemProvider ssPerDeviceDataModel)
    {
      Log.Debug("view_MergeSession_RemoveItemBtnClicked");

      bool isSelected;
      // Remove returns false if the entry is not listed; the rebuild below still runs.
      isSelected = this.mergeSessionsModel.Remove(ssPerDeviceDataModel);

      // The layout is cleared and refilled from the list, so its order matches mergeSessionsModel.
      this.pageLayout.Reset();
      foreach(IItemProvider ssPerDeviceData_Each in this.mergeSessionsModel)
      {
        this.pageLayout.SetSelectedItem(ssPerDeviceData_Each);
      }
      this.view_MergeSession_ensureSelectOneOrSetInitIfNeeded();

      if (this.mergeSessionsModel.Count <= 1)
      {
        this.pageLayout.SecondaryButton.IsEnabled = false;
      }
    }

    /// <summary>
    /// Does nothing on an empty list or when some entry is already marked; otherwise it marks the
    /// first entry. Example: with A as target and B and C listed, removing A makes B the target.
    /// </summary>
    private void view_MergeSession_ensureSelectOneOrSetInitIfNeeded()
    {
      if (this.mergeSessionsModel.Count == 0)
      {
        return;
      }
      Func<IItemProvider, bool> selectedCheck = item => item.Children.IsEnabled3;
      bool selected = this.mergeSessionsModel.Any(selectedCheck);
      if (selected)
      {
        return;
      }

      IItemProvider firstItem = this.mergeSessionsModel.First();
      firstItem.Children.IsEnabled3 = true;
    }

    /// <summary>
    /// Acts only when the activated entry is now marked; it then unmarks every other entry,
    /// comparing Children by reference. Unmarking an entry changes nothing else.
    /// </summary>
    private void view_MergeSession_RadioBtnClicked(IItemProvider ssPerDeviceDataModel)
    {
      IActionItem mergeSessionModelData
        = ssPerDeviceDataModel.Children;

      if (mergeSessionModelData.IsEnabled3)
      {
        Log.Debug("Selected item on UI: " + ssPerDeviceDataModel.Parent.Name);
        foreach(IItemProvider ssPerDeviceData_Each in this.mergeSessionsModel)
        {
          if (ssPerDeviceData_Each.Children == mergeSessionModelData)
          {
            continue;
          }
          ssPerDeviceData_Each.Children.IsEnabled3 = false;
        }
      }
    }

    private void view_MergeSession_addMergeParticipant_Btn_Click(object sender, EventArgs evt)
    {
      this.showCreateNewParticipant();
    }

    /// <summary>
    /// Shows the header's participant form only; nothing is added to the merge list here.
    /// </summary>
    private void showCreateNewParticipant()
    {
      this.pageLayout.Header.ShowCreateParticipant();
    }

    #endregion
  }
}
