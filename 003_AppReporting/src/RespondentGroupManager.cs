/*
 * Keeps a name-keyed set of respondent groups (ItemSet) in step with the channel rows of a
 * response session, and turns edits on those rows into group adds, renames and deletes. The
 * constructor stores its collaborators, then Initialize begins the session and subscribes handlers
 * to channel events and to the rename and delete buttons. LoadGroups rebuilds the set from a
 * respondent list, and ToGroupTypes and GetGroupRefs export it with 1-based IDs taken from the
 * dictionary's enumeration order. Participant ID arrays from callers pass through
 * headerContainer.Translate before groups see them. The handlers treat the first and last channel
 * rows as non-group rows, and text typed on the last row creates a new group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using SelnoNia.Application_Core.XML.Binding;

using log4net;

namespace App.Reporting
{
    public class RespondentGroupManager
    {
        /// <summary>
        /// Invoked by OnChannelsOpened with the group for the first active row, or null when that
        /// row is the first or last row.
        /// </summary>
        public delegate void GroupSelectedHandler(ItemSet selectedRespondentGroup);

        private static readonly ILog Log = LogManager.GetLogger(typeof(RespondentGroupManager));

        /// <summary>
        /// Row 0 is never a group row; OnChannelsClosing cancels on it and OnChannelsOpened selects
        /// no group for it.
        /// </summary>
        private const int FirstRowIndex = 0;

        private IResponseSession2 session;

        private IChannelManager channels;

        private IEventSource eventSource;

        private IElementBuilder renameButton;

        private GroupSelectedHandler groupSelected;

        private ItemSet selectedGroup;

        private IActionRunner actionRunner;

        private IHeaderContainer headerContainer;

        private IInvoker invoker;

        private string participantListCaption = UiStrings.Participant_List;

        private string newGroupCaption = UiStrings.New_Group;

        /// <summary>
        /// Keyed by group Name, so a rename must remove the old key and re-add the group under the
        /// new one. The enumeration order of Values supplies the IDs in ToGroupTypes and
        /// GetGroupRefs.
        /// </summary>
        private IDictionary<string, ItemSet> groups = new Dictionary<string, ItemSet>();

        public RespondentGroupManager(IActionRunner designer, IHeaderContainer termHelper, IResponseSession2 designerCore, GroupSelectedHandler respondentGroupSelected, IInvoker messageBoxHelper)
        {
            if ((object) designer == null)
            {
                throw new ArgumentNullException("designer");
            }

            if ((object) termHelper == null)
            {
                throw new ArgumentNullException("termHelper");
            }

            if ((object) designerCore == null)
            {
                throw new ArgumentNullException("designerCore");
            }

            if ((object) respondentGroupSelected == null)
            {
                throw new ArgumentNullException("respondentGroupSelected");
            }

            if ((object) messageBoxHelper == null)
            {
                throw new ArgumentNullException("messageBoxHelper");
            }

            // All fields must be assigned before Initialize runs, because it reads session and
            // channels.
            this.actionRunner = designer;
            this.headerContainer = termHelper;
            this.session = designerCore;
            this.groupSelected = respondentGroupSelected;

            this.invoker = messageBoxHelper;

            // The channel list comes from the session, so group rows and session answers refer to
            // the same rows.
            this.channels = designerCore.Responses;

            this.Initialize();
        }

        private void Initialize()
        {
            // The session is begun before any handler is attached, so no event reaches a handler
            // before this step.
            this.session.Begin();
            eventSource = session.Owner;
            this.channels.Closing += this.OnChannelsClosing;
            this.renameButton = eventSource.Source.Subscribe(UiStrings.Rename_Group, this.OnRenameGroup);
            IElementBuilder deleteButton = eventSource.Source.Subscribe(UiStrings.Delete_Group, this.OnDeleteGroup);
            channels.Opening += this.OnChannelsOpening;
            channels.MessageReceived += this.OnMessageReceived;
            channels.Opened += this.OnChannelsOpened;
        }

        /// <summary>
        /// Empties the dictionary and the selection between channels.Start and session.Commit.
        /// </summary>
        public void ClearGroups()
        {
            this.channels.Start();
            this.groups.Clear();
            this.selectedGroup = null;
            session.Commit();
        }

        public List<ItemSet> LoadGroups(RespondentListType respondentList)
        {
            if ((object) respondentList == null)
            {
                throw new ArgumentNullException("respondentList", "Value cannot be null.");
            }

            // Clearing first keeps groups from an earlier load out of the result.
            this.ClearGroups();

            foreach (RespondentGroupType rgt in respondentList.Groups)
            {
                string val = rgt.Value;
                string guid = rgt.GUID;
                // This overload keeps the stored GUID and adds a channel row per group; it has no
                // duplicate check, so a repeated Value overwrites the earlier dictionary entry.
                var group = AddGroup(val, guid);
            }

            // A copy, so callers cannot change the dictionary through it.
            return new List<ItemSet>(this.groups.Values);
        }

        /// <summary>
        /// Removes the translated IDs from every group; a null array throws before any translation.
        /// </summary>
        public void SetRespondentIds(int[] participantIds)
        {
            if (participantIds == null)
            {
                throw new ArgumentNullException("participantIDs", "Value cannot be null.");
            }

            int[] array = headerContainer.Translate(participantIds);

            foreach (ItemSet crg in this.groups.Values)
            {
                crg.RemoveRange(array);
            }
        }

        /// <summary>
        /// Scans by Name with case-sensitive String.Equals instead of a key lookup, and throws
        /// ArgumentException rather than returning null when nothing matches.
        /// </summary>
        public ItemSet GetGroup(string groupValue)
        {
            if (groupValue == null)
            {
                throw new ArgumentNullException("groupValue", "Value cannot be null.");
            }

            foreach (ItemSet crg in this.groups.Values)
            {
                if (crg.Name.Equals(groupValue))
                {
                    return crg;
                }
            }

            throw new ArgumentException("GroupValue [" + groupValue + "] wasn't found in respondent group list.");
        }

        public IList<ItemSet> Groups
        {
            get
            {
                return new List<ItemSet>(this.groups.Values);
            }
        }

        public ItemSet SelectedGroup
        {
            get
            {
                return this.selectedGroup;
            }
        }

        /// <summary>
        /// Stops at the first group holding any translated ID; with no groups it returns false.
        /// </summary>
        public bool ContainsAnyIds(int[] participantIds)
        {
            int[] array = headerContainer.Translate(participantIds);

            foreach (ItemSet crg in groups.Values)
            {
                if (crg.ContainsAny(array))
                {
                    return true;
                }
            }

            return false;
        }

        public void UpdateGroupIds(int[] participantIds, ItemSet group)
        {
            if (participantIds == null)
            {
                throw new ArgumentNullException("participantIDs", "Value cannot be null.");
            }

            // Translation and the add both run inside TryExecute.
            actionRunner.TryExecute(() =>
            {
                int[] array = headerContainer.Translate(participantIds);

                group.AddRange(array);
            });
        }

        /// <summary>
        /// Group i in enumeration order gets ID i + 1, GUID from Code and Value from Name; three
        /// groups give IDs 1, 2 and 3.
        /// </summary>
        public RespondentGroupType[] ToGroupTypes()
        {
            var count = this.groups.Values.Count;
            var rgts = new RespondentGroupType[count];
            var rgts2 = this.groups.Values.ToArray();
            for (var i = 0; i < count; i++)
            {
                ItemSet crg = rgts2[i];
                RespondentGroupType rgt = rgts[i] = new RespondentGroupType();
                rgt.ID = i + 1;
                rgt.GUID = crg.Code;
                rgt.Value = crg.Name;
            }

            return rgts;
        }

        /// <summary>
        /// Resolves the row to a respondent index and returns one reference per group containing
        /// it, numbered like ToGroupTypes as long as the dictionary is unchanged in between:
        /// membership in the second and third groups yields IDs 2 and 3. A negative row throws.
        /// </summary>
        public GroupRefType[] GetGroupRefs(int row)
        {
            if (row < 0)
            {
                throw new ArgumentException("row=[" + row + "] is invalid");
            }

            int respondentIndex = headerContainer.ResolveIndex(row);
            var rgt2Array = this.groups.Values.ToArray();
            IList<GroupRefType> list = new List<GroupRefType>();
            for (int j = 0; j < rgt2Array.Length; j++)
            {
                ItemSet crg = rgt2Array[j];
                if (!crg.Contains(respondentIndex))
                {
                    continue;
                }

                GroupRefType grt = new GroupRefType();
                grt.ID = j + 1;
                list.Add(grt);
            }
            return list.ToArray();
        }

        private void OnRenameGroup(object sender, EventArgs e)
        {
            // Exactly one active channel is required; that channel is passed to session.AddAnswer.
            var selected = this.channels.ActiveChannels;
            if (selected.Count != 1) 
            {
                throw new Exception("Somehow, more than 1 respondent group is selected, and this button should not have been enabled in the UI. Count = " + selected + ".");
            }

            var respondentGroupData = selected.Single();
            this.session.AddAnswer(respondentGroupData);
        }

        private void OnDeleteGroup(object sender, EventArgs e)
        {
            // Deletion runs through TryExecute.
            actionRunner.TryExecute(this.DeleteSelectedGroup);
        }

        private void OnChannelsOpened(object sender, EventArgs e)
        {
            // Nothing is selected while the session is committed or no channel is active;
            // groupSelected is not called then.
            if (this.session.IsCommitted)
            {
                return;
            }

            if (channels.ActiveChannels.Count == 0)
            {
                return;
            }

            int lastIndex = this.GetLastIndex();
            IPreferenceItem item = this.channels.ActiveChannels[0];
            int index = this.channels.IndexOfChannel(item);

            this.selectedGroup = null;

            // Only rows between the first and last map to a group. With five channels, indexes 0
            // and 4 leave the selection null, while index 2 looks its row name up in groups, which
            // throws if the name is absent.
            if (index != 0 && index != lastIndex)
            {
                string name = item.Name;
                this.selectedGroup = this.groups[name];
            }

            this.groupSelected(this.selectedGroup);
        }

        private void OnChannelsClosing(object sender, CancelEventArgs e)
        {
            // Closing is allowed only for a single channel ID that is neither the first nor the
            // last row. With four channels, ID 1 or 2 proceeds, while 0, 3 or two selected IDs
            // cancel.
            var selectedRows = this.channels.ChannelIds;

            if (selectedRows.Count != 1)
            {
                e.Cancel = true;
                return;
            }

            var dataIndice = selectedRows.Single();

            if (dataIndice != FirstRowIndex)
            {
                var master = (dataIndice != GetLastIndex());
                e.Cancel = !master;
            }
            else
            {
                var master = false;
                e.Cancel = !master;
            }
        }

        private void OnChannelsOpening(object sender, EventArgs e)
        {
            // When the last row is enabled, its answer is removed from the session before the
            // channels open.
            var lastIndex = this.GetLastIndex();
            var lastItem = this.channels.Channels[lastIndex];
            if (lastItem.IsEnabled)
            {
                this.session.RemoveAnswer(lastItem);
            }
        }

        /// <summary>
        /// Every early return sets Acknowledged; a successful rename leaves it unset.
        /// </summary>
        private void OnMessageReceived(object sender, ItemEventArgs e)
        {
            if (this.session.IsCommitted)
            {
                Log.Debug("Respondent Group Designer grid row editing cancelled because the presenter is busy");
                e.Acknowledged = true;
                return;
            }

            var lastIndex = this.GetLastIndex();

            // An edit on the last row adds a group named by the normalized text. An empty name is
            // ignored, and AddGroup(string) itself rejects an existing name.
            if (this.channels.ChannelIds[0] == lastIndex)
            {
                string name = ByteFormatter.Normalize(e.Message);
                if (name != string.Empty)
                {
                    actionRunner.TryExecute(() =>
                    {
                        Log.Debug("Reloading respondents group: " + name);
                        this.AddGroup(name);
                    });
                }
                else
                {
                    Log.Debug("Reload cancelled because the new group name was empty.");
                }

                e.Acknowledged = true;
                return;
            }

            // Any other row is a rename of the group shown at e.Index, compared by normalized
            // text.
            int dataIndex = e.Index;
            var oldValue = this.channels.Channels[dataIndex].Name;
            var newValue = ByteFormatter.Normalize(e.Message);
            if (newValue == string.Empty)
            {
                Log.Debug("For [dataIndex=" + dataIndex + "] [oldValue=" + oldValue + "] cancelled because newValue was empty.");
                e.Acknowledged = true;
                return;
            }

            if (newValue == oldValue)
            {
                Log.Debug("For [dataIndex=" + dataIndex + "] [oldValue=" + oldValue + "], oldValue == newValue, thus not reloading again.");
                e.Acknowledged = true;
                return;
            }

            // A name already in use shows a message through invoker.Register and changes nothing.
            if (this.GroupExists(newValue))
            {
                Log.Debug("For [dataIndex=" + dataIndex + "] [oldValue=" + oldValue + "], requested new value [" + newValue + "], but already exists, thus reloading with potential warning to user about duplicates, and not creating.");
                invoker.Register(UiStrings.RespondentList_Group_Already_Exists, UiStrings.Application_Name, null);
                e.Acknowledged = true;
                return;
            }

            var r = actionRunner.TryExecute(() =>
            {
                Log.Debug("Renaming existing value [" + oldValue + "] to requested new value " + newValue);

                // The group is read under its old key before that key is removed, then stored
                // under the new name; the channel row is renamed to match.
                var g = this.groups[oldValue];
                g.Name = newValue;
                this.groups.Remove(oldValue);
                this.groups[g.Name] = g;

                this.channels.Channels[dataIndex].Name = newValue;

                Log.Debug("Renamed [" + oldValue + "] to " + newValue);
            });

            // A failed rename is acknowledged after logging.
            if (!r)
            {
                Log.Debug("Renaming failed for [dataIndex=" + dataIndex + "] [oldValue=" + oldValue + "].");
                e.Acknowledged = true;
            }
        }

        /// <summary>
        /// Returns -1 when there are no channels.
        /// </summary>
        private int GetLastIndex()
        {
            return this.channels.Channels.Count - 1;
        }

        /// <summary>
        /// Rejects an existing name with a message and returns null; otherwise a new key from
        /// UniqueKeyFactory becomes the GUID.
        /// </summary>
        private ItemSet AddGroup(string groupValue)
        {
            if (groupValue == null)
            {
                throw new ArgumentNullException("groupValue", "Value cannot be null.");
            }

            if (this.GroupExists(groupValue))
            {
                invoker.Register(UiStrings.RespondentList_Group_Already_Exists, UiStrings.Application_Name, null);
                return null;
            }

            var guid = (new UniqueKeyFactory()).ToString();

            ItemSet rgt2 = AddGroup(groupValue, guid);

            return rgt2;
        }

        private ItemSet AddGroup(string groupValue, string guid)
        {
            if (groupValue == null)
            {
                throw new ArgumentNullException("groupValue", "Value cannot be null.");
            }

            if (guid == null)
            {
                throw new ArgumentNullException("guid", "Value cannot be null.");
            }

            int lastIndex = this.GetLastIndex();

            // The answer is created at the last row's index, and the group records the position
            // the channel list then reports for it.
            IPreferenceItem answer = this.session.CreateAnswer(groupValue, lastIndex);

            int index = this.channels.IndexOfChannel(answer);

            ItemSet rgt2 = new ItemSet(groupValue, guid, index);
            // Indexer assignment replaces any group already stored under this name.
            this.groups[groupValue] = rgt2;
            return rgt2;
        }

        private bool GroupExists(string groupValue)
        {
            return this.groups.ContainsKey(groupValue);
        }

        private void DeleteSelectedGroup()
        {
            // Acts on the first active channel; its name must be a key in groups.
            string name = this.channels.ActiveChannels[0].Name;
            ItemSet crg = this.groups[name];
            var tooltip2 = UiStrings.Remove_RespondentList_Group_Confirmation + crg.Name + "?";
            // Removal happens only when invoker.Contains returns true for the confirmation text,
            // the prompt prefix plus the group name and "?".
            if (invoker.Contains(tooltip2, UiStrings.Application_Name, null))
            {
                IPreferenceItem item = this.channels.ActiveChannels[0];
                this.groups.Remove(name);
                this.channels.RemoveChannel(item);

                // After a removal the first row is enabled.
                this.channels.Channels[0].IsEnabled = true;
            }
        }
    }
}
