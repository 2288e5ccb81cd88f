using System;
using System.Collections.Generic;
using System.Linq;
using Analysis;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Desktop_Core.UI;

namespace App.Reporting
{
    /// <summary>
    /// Keeps a respondent list in the respondent grid (IHeaderContainer) for the respondent list
    /// window: Load fills the grid with the list's headers and respondents (and the groups with
    /// their members), BuildHeaders and BuildRespondents read them back. The grid's column menu
    /// adds, renames and removes columns through the column header dialog. Not 002's
    /// Analysis.RespondentSynchronizer, which analyses a session's responses.
    /// </summary>
    public class RespondentSynchronizer : IDisposable
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(RespondentSynchronizer));

        private readonly IHeaderContainer headers;

        /// <summary>
        /// The header of each grid column, in column order.
        /// </summary>
        private readonly List<HeaderBase> columns = new List<HeaderBase>();

        public RespondentSynchronizer(IHeaderContainer headers)
        {
            if (headers == null)
                throw new ArgumentNullException("headers");
            this.headers = headers;
        }

        public void Initialize()
        {
            headers.PrimaryCursor.Raised += OnColumnMenuOpening;
        }

        public void Dispose()
        {
            headers.PrimaryCursor.Raised -= OnColumnMenuOpening;
        }

        /// <summary>
        /// While set, the grid shows only the rows of the selected group.
        /// </summary>
        public bool IsFiltered { get; set; }

        public IEventSource SecondaryCursor { get { return headers.SecondaryCursor; } }
        public int[] Ids { get { return headers.Ids; } }
        public int[] Weights { get { return headers.Weights; } }
        public int[] Offsets { get { return headers.Offsets; } }
        public int Capacity { get { return headers.Capacity; } }
        public int Count { get { return headers.Count; } }

        /// <summary>
        /// Fills the grid: one column per header in header order, one row per respondent (the row
        /// keeps the respondent's ID), and each group gets the IDs of its members. When the list
        /// was imported, the last row is selected so the new respondents show.
        /// </summary>
        public void Load(RespondentListType respondentList, List<ItemSet> groups, bool imported)
        {
            headers.Reset();
            columns.Clear();
            foreach (HeaderBase header in HeaderManager.GetSortedHeaders(respondentList.RespondentHeaders))
                InsertColumn(header, columns.Count);
            foreach (RespondentType respondent in respondentList.Respondents)
            {
                int row = headers.Append(RespondentListHelper.GetRespondentValues(respondent, respondentList));
                headers.SetValue(row, respondent.ID);
                foreach (GroupRefType reference in respondent.GroupReferences ?? new GroupRefType[0])
                {
                    RespondentGroupType group = respondentList.Groups.First(g => g.ID == reference.ID);
                    groups.First(set => set.Code == group.GUID).Add(respondent.ID);
                }
            }
            if (imported && headers.Count > 0)
                headers.Select(headers.Count - 1);
        }

        private void InsertColumn(HeaderBase header, int position)
        {
            columns.Insert(position, header);
            headers.AddNamed(header.DisplayName, position);
            headers.SetHeaderPair(header as CustomHeaderType, header as VotingWeightHeaderType, position);
        }

        /// <summary>
        /// The grid's headers, numbered 1 to n in column order.
        /// </summary>
        public RespondentHeadersType BuildHeaders()
        {
            RespondentHeadersType built = new RespondentHeadersType();
            built.CustomHeader = new CustomHeaderType[0];
            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].HeaderIndex = i + 1;
                if (columns[i] is CustomHeaderType)
                    built.CustomHeader = ActivityLog.Append((CustomHeaderType)columns[i], built.CustomHeader);
                else
                    HeaderManager.AddHeader(columns[i], built);
            }
            return built;
        }

        /// <summary>
        /// One respondent per row that has a respondent ID, with the text of each cell and the
        /// groups of its row; a cell the header refuses is a validation error.
        /// </summary>
        public RespondentType[] BuildRespondents(RespondentGroupManager groupManager)
        {
            List<RespondentType> respondents = new List<RespondentType>();
            for (int row = 0; row < headers.Count; row++)
            {
                int? id = headers.GetOptionalValue(row);
                if (!id.HasValue)
                    continue;
                RespondentType respondent = new RespondentType();
                respondent.ID = id.Value;
                for (int column = 0; column < columns.Count; column++)
                {
                    string text = ByteFormatter.Format(headers.GetItem(row, column)).Trim();
                    if (text.Length == 0)
                        continue;
                    try
                    {
                        HeaderManager.SetHeaderValue(columns[column], respondent, text);
                    }
                    catch (ArgumentException e)
                    {
                        throw new AppException(e.Message, e, columns[column].DisplayName + ": " + text + " " + e.Message);
                    }
                }
                respondent.GroupReferences = groupManager.GetGroupRefs(row);
                respondents.Add(respondent);
            }
            return respondents.ToArray();
        }

        /// <summary>
        /// The highest respondent ID in the grid, or -1 when no row has one.
        /// </summary>
        public int GetMaxRespondentId()
        {
            int max = -1;
            for (int row = 0; row < headers.Count; row++)
            {
                int? id = headers.GetOptionalValue(row);
                if (id.HasValue && id.Value > max)
                    max = id.Value;
            }
            return max;
        }

        public void AssignRespondentId(int row, int respondentId)
        {
            headers.SetValue(row, respondentId);
        }

        public int? GetRespondentId(int row)
        {
            return headers.GetOptionalValue(row);
        }

        public int AddRow()
        {
            return headers.Append(new object[0]);
        }

        public void MarkAll(int[] ids, bool flag)
        {
            headers.MarkAll(ids, flag);
        }

        public void Seal()
        {
            headers.Seal();
        }

        public void ActivateRow(int row)
        {
            headers.Select(row);
        }

        public void Select(int row)
        {
            headers.Select(row);
        }

        public void Rollback()
        {
            headers.Rollback();
        }

        /// <summary>
        /// Deletes the selected rows.
        /// </summary>
        public void Commit()
        {
            headers.Commit();
        }

        /// <summary>
        /// Pastes the clipboard text into the grid from the first selected row and the current
        /// column on: one line per row, tab-separated cells.
        /// </summary>
        public void Paste()
        {
            string text = ServiceLocator.Create2<IInvoker>().Describe();
            int[] offsets = headers.Offsets;
            if (string.IsNullOrEmpty(text) || offsets.Length == 0)
                return;
            int column = Math.Max(headers.Snapshot().Index, 0);
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length && offsets[0] + i < headers.Count; i++)
                headers.SetNames(offsets[0] + i, column, lines[i].TrimEnd('\r').Split('\t').ToList());
        }

        private bool HeaderExists(string name)
        {
            return columns.Any(header => header.DisplayName == name);
        }

        /// <summary>
        /// The column menu: add a column (named or voting weight), and rename or remove the
        /// clicked custom or voting weight column.
        /// </summary>
        private void OnColumnMenuOpening(object sender, EventArgs e)
        {
            IChannelHost menu = headers.PrimaryCursor.Source;
            menu.Close();
            int position = headers.Snapshot().Index;
            menu.Subscribe(UiStrings.Add_Column, delegate { AddColumn(position); });
            if (position < 0 || position >= columns.Count)
                return;
            HeaderBase header = columns[position];
            if (header is CustomHeaderType)
                menu.Subscribe(UiStrings.Edit_Column, delegate { EditColumn((CustomHeaderType)header); });
            if (header is CustomHeaderType || header is VotingWeightHeaderType)
                menu.Subscribe(UiStrings.Remove_Column, delegate { RemoveColumn(header); });
        }

        private void AddColumn(int position)
        {
            ColumnHeaderDialogPresenter dialog = ServiceLocator.Create2<ColumnHeaderDialogPresenter>();
            dialog.Show(false, null, HeaderExists, true);
            if (dialog.DialogResult != SelnoNia.Desktop_Core.UI.UIDialogResult.OK)
                return;
            int at = Math.Min(Math.Max(position + 1, 0), columns.Count);
            if (dialog.IsWeighted)
                InsertColumn(new VotingWeightHeaderType(), at);
            else
                InsertColumn(HeaderManager.CreateCustomHeader(dialog.HeaderText), at);
            Log.Debug("Column added: " + dialog.HeaderText);
        }

        private void EditColumn(CustomHeaderType header)
        {
            ColumnHeaderDialogPresenter dialog = ServiceLocator.Create2<ColumnHeaderDialogPresenter>();
            dialog.Show(false, header.Value, HeaderExists, false);
            if (dialog.DialogResult != SelnoNia.Desktop_Core.UI.UIDialogResult.OK)
                return;
            header.Value = dialog.HeaderText;
            headers.SetHeaderPair(header, null, columns.IndexOf(header));
        }

        private void RemoveColumn(HeaderBase header)
        {
            IInvoker invoker = ServiceLocator.Create2<IInvoker>();
            if (invoker.Contains(UiStrings.Remove_RespondentList_Column_Confirmation + header.DisplayName, UiStrings.Application_Name, null))
            {
                headers.RemoveAt(columns.IndexOf(header));
                columns.Remove(header);
            }
        }
    }
}
