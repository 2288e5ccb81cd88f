using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Analysis;
using App.Reporting;
using SelnoNia.Application_Core.XML.Binding;

namespace SelnoNia.Desktop_Core.UI
{
    /// <summary>
    /// The plain WinForms respondent list window as RespondentListPresenter uses it: the group list
    /// on the left, the respondent grid on the right with its caption, and the buttons Add
    /// (Timeout), Delete (RetryCount), Paste (BackoffMs), Import (PingIntervalMs), Export
    /// (ReadTimeout), Clear (WriteTimeout), OK (MaxBuffer) and Cancel (Heartbeat). Ctrl+V in the
    /// grid is the Paste button; the step given to Connect runs before each paste.
    /// </summary>
    public class RespondentListView : WindowItem, IConnectionManager
    {
        private readonly RespondentGrid grid;
        private readonly GroupList groups;
        private readonly CaptionItem caption;
        private readonly ButtonItem add, delete, paste, ok, import, export, clear, cancel;
        private Action beforePaste;
        private Action<int> rowActivated;
        private Action rowAdded;

        public RespondentListView()
        {
            Text = "Respondent list";
            ClientSize = new Size(900, 520);
            StartPosition = FormStartPosition.CenterScreen;
            DataGridView groupGrid = new DataGridView();
            groupGrid.SetBounds(10, 10, 200, 460);
            Controls.Add(groupGrid);
            groups = new GroupList(groupGrid);
            Label label = new Label();
            label.SetBounds(220, 10, 670, 20);
            Controls.Add(label);
            caption = new CaptionItem(label);
            DataGridView respondentGrid = new DataGridView();
            respondentGrid.SetBounds(220, 34, 670, 436);
            Controls.Add(respondentGrid);
            grid = new RespondentGrid(respondentGrid);
            add = new ButtonItem(AddButton("Add", 10, 480, 80));
            delete = new ButtonItem(AddButton("Delete", 95, 480, 80));
            Button pasteButton = AddButton("Paste", 180, 480, 80);
            paste = new ButtonItem(pasteButton);
            import = new ButtonItem(AddButton("Import...", 265, 480, 80));
            export = new ButtonItem(AddButton("Export...", 350, 480, 80));
            clear = new ButtonItem(AddButton("Clear", 435, 480, 80));
            ok = new ButtonItem(AddButton("OK", 725, 480, 80));
            cancel = new ButtonItem(AddButton("Cancel", 810, 480, 80));
            // Subscribed before the presenter's handler, so the rows are there when it pastes.
            pasteButton.Click += delegate { if (beforePaste != null) beforePaste(); };
            respondentGrid.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.Control && e.KeyCode == Keys.V)
                {
                    e.Handled = true;
                    pasteButton.PerformClick();
                }
            };
            respondentGrid.RowHeaderMouseDoubleClick += delegate(object sender, DataGridViewCellMouseEventArgs e)
            {
                if (rowActivated != null) rowActivated(e.RowIndex);
            };
            respondentGrid.UserAddedRow += delegate { if (rowAdded != null) rowAdded(); };
            // A closed window's rows go away without a choice being made.
            FormClosed += delegate { groups.Detach(); };
        }

        public IEditableItem ActiveDevice { get { return this; } }
        public INotifiable Timeout { get { return add; } }
        public INotifiable RetryCount { get { return delete; } }
        public INotifiable BackoffMs { get { return paste; } }
        public INotifiable MaxBuffer { get { return ok; } }
        public INotifiable PingIntervalMs { get { return import; } }
        public INotifiable ReadTimeout { get { return export; } }
        public INotifiable WriteTimeout { get { return clear; } }
        public INotifiable Heartbeat { get { return cancel; } }
        public IElementBuilder Diagnostics { get { return caption; } }
        public RespondentGrid Grid { get { return grid; } }
        public GroupList Groups { get { return groups; } }

        public void Connect(Action beforePaste)
        {
            this.beforePaste = beforePaste;
        }

        public IHeaderContainer Subscribe(Action<int> rowActivated, Action rowMenuOpening, Action rowAdded)
        {
            this.rowActivated = rowActivated;
            this.rowAdded = rowAdded;
            grid.SecondaryCursor.Raised += delegate { rowMenuOpening(); };
            return grid;
        }

        public IResponseSession2 CreateSession()
        {
            return groups;
        }
    }

    /// <summary>
    /// The respondent grid as IHeaderContainer: one column per respondent header (a custom or voting
    /// weight column's Tag is its header), one row per respondent (the row's Tag is the respondent ID), a row menu
    /// (SecondaryCursor) and a column header menu (PrimaryCursor). Weights and Offsets are the
    /// selected rows, Ids their respondent IDs; MarkAll shows only the rows of the given
    /// respondents, Seal shows all rows again; Commit deletes the selected rows.
    /// </summary>
    public class RespondentGrid : IHeaderContainer
    {
        private readonly DataGridView grid;
        private readonly MenuHost rowMenu = new MenuHost();
        private readonly MenuHost headerMenu = new MenuHost();
        private int column;

        public RespondentGrid(DataGridView grid)
        {
            this.grid = grid;
            grid.AllowUserToAddRows = true;
            grid.AllowUserToDeleteRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            grid.ContextMenuStrip = rowMenu.Menu;
            grid.CurrentCellChanged += delegate
            {
                if (grid.CurrentCell != null) column = grid.CurrentCell.ColumnIndex;
            };
            grid.ColumnHeaderMouseClick += delegate(object sender, DataGridViewCellMouseEventArgs e)
            {
                column = e.ColumnIndex;
                if (e.Button == MouseButtons.Right) headerMenu.Menu.Show(Cursor.Position);
            };
        }

        public DataGridView Control { get { return grid; } }

        public void Reset()
        {
            grid.Rows.Clear();
            grid.Columns.Clear();
        }

        public object[][] GetRawHeaders()
        {
            return grid.Columns.Cast<DataGridViewColumn>().Select(c => new object[] { c.HeaderText, c.Tag }).ToArray();
        }

        public IList<HeaderBase> Headers
        {
            get { return grid.Columns.Cast<DataGridViewColumn>().Select(c => (HeaderBase)c.Tag).ToList(); }
        }

        public HeaderBase GetHeader(int index) { return (HeaderBase)grid.Columns[index].Tag; }

        public int IndexOf(HeaderBase header)
        {
            for (int i = 0; i < grid.Columns.Count; i++)
                if (ReferenceEquals(grid.Columns[i].Tag, header)) return i;
            return -1;
        }

        public int IndexOfType(Type type)
        {
            for (int i = 0; i < grid.Columns.Count; i++)
                if (grid.Columns[i].Tag != null && grid.Columns[i].Tag.GetType() == type) return i;
            return -1;
        }

        public void RemoveAt(int position) { grid.Columns.RemoveAt(position); }

        /// <summary>
        /// Removes the rows that hold no respondent and no text.
        /// </summary>
        public void Compact()
        {
            for (int row = Count - 1; row >= 0; row--)
                if (grid.Rows[row].Tag == null && grid.Rows[row].Cells.Cast<DataGridViewCell>().All(c => string.IsNullOrEmpty(c.Value as string)))
                    grid.Rows.RemoveAt(row);
        }

        public void Sort()
        {
            List<DataGridViewRow> rows = Rows().OrderBy(r => r.Tag == null ? int.MaxValue : (int)r.Tag).ToList();
            foreach (DataGridViewRow row in rows) grid.Rows.Remove(row);
            foreach (DataGridViewRow row in rows) grid.Rows.Insert(Count, row);
        }

        public void Lock() { grid.ReadOnly = true; }
        public void Unlock() { grid.ReadOnly = false; }
        public void SetFlag(int index, bool flag) { grid.Columns[index].ReadOnly = flag; }
        public void SetEnabled(bool enabled) { grid.Enabled = enabled; }
        public int? GetOptionalValue(int row) { return (int?)grid.Rows[row].Tag; }
        public void SetValue(int row, int value) { grid.Rows[row].Tag = value; }
        public int GetDeviceIdIndex(DeviceIDHeaderType deviceIdHeader) { return IndexOf(deviceIdHeader); }
        public int GetVotingWeightIndex(VotingWeightHeaderType votingWeightHeader) { return IndexOf(votingWeightHeader); }
        public int FindIndex(HeaderBase header) { return IndexOf(header); }
        public int GetCustomIndex(CustomHeaderType customHeader) { return IndexOf(customHeader); }
        public void Discard(int index) { grid.Rows.RemoveAt(index); }

        public void AddNamed(string name, int position)
        {
            DataGridViewTextBoxColumn added = new DataGridViewTextBoxColumn();
            added.HeaderText = name;
            added.SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns.Insert(position, added);
        }

        /// <summary>
        /// Makes the custom header, or else the voting weight header, the header of the column.
        /// </summary>
        public void SetHeaderPair(CustomHeaderType customHeader, VotingWeightHeaderType votingWeightHeader, int position)
        {
            HeaderBase header = customHeader != null ? (HeaderBase)customHeader : votingWeightHeader;
            if (header == null)
                return;
            grid.Columns[position].Tag = header;
            grid.Columns[position].HeaderText = header.DisplayName;
        }

        public void SetWeightedPair(VotingWeightHeaderType votingWeightHeader, CustomHeaderType customHeader, int position)
        {
            SetHeaderPair(customHeader, votingWeightHeader, position);
        }

        public bool IsEmpty() { return Count == 0; }

        /// <summary>
        /// The column last clicked and the current row.
        /// </summary>
        public HeaderSnapshot Snapshot()
        {
            return new HeaderSnapshot(column, grid.CurrentCell == null ? -1 : grid.CurrentCell.RowIndex);
        }

        public void Seal()
        {
            foreach (DataGridViewRow row in Rows()) row.Visible = true;
        }

        public IEventSource PrimaryCursor { get { return headerMenu; } }
        public IEventSource SecondaryCursor { get { return rowMenu; } }
        public int[] Ids { get { return Translate(Weights); } }

        public int[] Weights
        {
            get
            {
                HashSet<int> rows = new HashSet<int>();
                foreach (DataGridViewRow row in grid.SelectedRows) rows.Add(row.Index);
                foreach (DataGridViewCell cell in grid.SelectedCells) rows.Add(cell.RowIndex);
                rows.Remove(grid.NewRowIndex);
                return rows.ToArray();
            }
        }

        public int[] Offsets { get { return Weights.OrderBy(row => row).ToArray(); } }
        public int Count { get { return grid.NewRowIndex >= 0 ? grid.NewRowIndex : grid.Rows.Count; } }
        public int Capacity { get { return Count; } }
        public int Version { get { return grid.Columns.Count; } }
        public void SetItem(int row, int index, object value) { grid.Rows[row].Cells[index].Value = value; }
        public object GetItem(int row, int index) { return grid.Rows[row].Cells[index].Value; }
        public int Length() { return Count; }
        public int Revision() { return grid.Columns.Count; }

        public int Append(object[] values)
        {
            int row = grid.Rows.Add();
            for (int i = 0; i < values.Length && i < grid.Columns.Count; i++)
                grid.Rows[row].Cells[i].Value = values[i];
            return row;
        }

        public int[] BuildIndices(List<object[]> rows)
        {
            return rows.Select(Append).ToArray();
        }

        public void Commit()
        {
            int[] rows = Offsets;
            grid.CurrentCell = null;
            foreach (int row in rows.Reverse()) grid.Rows.RemoveAt(row);
        }

        public void Select(int row)
        {
            grid.ClearSelection();
            grid.Rows[row].Selected = true;
        }

        public int ResolveIndex(int row) { return GetOptionalValue(row) ?? 0; }

        public int[] Translate(int[] rows)
        {
            return rows.Where(row => GetOptionalValue(row).HasValue).Select(row => GetOptionalValue(row).Value).ToArray();
        }

        /// <summary>
        /// With flag set only the rows of the given respondents show; otherwise those rows hide.
        /// </summary>
        public void MarkAll(int[] rows, bool flag)
        {
            grid.CurrentCell = null;
            foreach (DataGridViewRow row in Rows())
            {
                bool listed = row.Tag != null && rows.Contains((int)row.Tag);
                row.Visible = flag ? listed : !listed;
            }
        }

        public void Rollback() { grid.CancelEdit(); }

        public void SetNames(int row, int index, List<string> names)
        {
            for (int i = 0; i < names.Count && index + i < grid.Columns.Count; i++)
                grid.Rows[row].Cells[index + i].Value = names[i];
        }

        public void ClearRange(int row, int index)
        {
            for (int i = index; i < grid.Columns.Count; i++) grid.Rows[row].Cells[i].Value = null;
        }

        public bool IsReadOnly { get { return grid.ReadOnly; } set { grid.ReadOnly = value; } }

        private IEnumerable<DataGridViewRow> Rows()
        {
            return grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).ToList();
        }
    }

    /// <summary>
    /// The group list as IChannelManager and IResponseSession2: the first row stands for all
    /// participants, the last row takes the name of a new group, the rows between are the groups.
    /// Opening and Opened come before and after the selection changes (an item's IsEnabled is
    /// whether its row was selected), Closing when its menu (Owner) is about to open, and
    /// MessageReceived when a name was typed into a row.
    /// </summary>
    public class GroupList : IChannelManager, IResponseSession2
    {
        private readonly DataGridView grid;
        private readonly MenuHost menu = new MenuHost();
        private readonly List<GroupRow> rows = new List<GroupRow>();
        private HashSet<int> selected = new HashSet<int>();
        private bool busy;

        public event EventHandler Opening;
        public event EventHandler Opened;
        public event EventHandler<ItemEventArgs> MessageReceived;
        public event CancelEventHandler Closing;

        public GroupList(DataGridView grid)
        {
            this.grid = grid;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.MultiSelect = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.Columns.Add("Group", "Groups");
            grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            AddRow("All participants", 0).Cells[0].ReadOnly = true;
            AddRow("New group...", 1);
            grid.ContextMenuStrip = menu.Menu;
            menu.Menu.Opening += delegate(object sender, CancelEventArgs e)
            {
                if (Closing != null) Closing(this, e);
            };
            grid.CellMouseDown += delegate(object sender, DataGridViewCellMouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
                    grid.CurrentCell = grid.Rows[e.RowIndex].Cells[0];
            };
            grid.SelectionChanged += delegate { OnSelectionChanged(); };
            grid.CellEndEdit += delegate(object sender, DataGridViewCellEventArgs e)
            {
                int row = e.RowIndex;
                string text = grid.Rows[row].Cells[0].Value as string;
                // Handled once the edit has ended, since the handler may add rows.
                grid.BeginInvoke(new Action(delegate { Type(row, text); }));
            };
        }

        public DataGridView Control { get { return grid; } }

        /// <summary>
        /// Drops the handlers of the list's events.
        /// </summary>
        public void Detach()
        {
            Opening = null;
            Opened = null;
            MessageReceived = null;
            Closing = null;
        }

        /// <summary>
        /// A name typed into a row: the handler decides whether the row keeps it.
        /// </summary>
        public void Type(int row, string text)
        {
            ItemEventArgs args = new ItemEventArgs(row, text);
            if (MessageReceived != null) MessageReceived(this, args);
            if (args.Acknowledged && row < rows.Count) grid.Rows[row].Cells[0].Value = rows[row].Name;
        }

        private void OnSelectionChanged()
        {
            if (Opening != null) Opening(this, EventArgs.Empty);
            selected = new HashSet<int>(grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
            if (Opened != null) Opened(this, EventArgs.Empty);
        }

        private DataGridViewRow AddRow(string name, int index)
        {
            grid.Rows.Insert(index, name);
            rows.Insert(index, new GroupRow(this, name));
            return grid.Rows[index];
        }

        public IChannelManager Responses { get { return this; } }
        public IEventSource Owner { get { return menu; } }
        public void Begin() { busy = true; }
        public void Commit() { busy = false; }
        public bool IsCommitted { get { return busy; } }

        public IPreferenceItem CreateAnswer(string name, int index)
        {
            AddRow(name, index);
            return rows[index];
        }

        public void AddAnswer(IPreferenceItem item)
        {
            grid.CurrentCell = grid.Rows[IndexOfChannel(item)].Cells[0];
            grid.BeginEdit(true);
        }

        public void RemoveAnswer(IPreferenceItem item)
        {
            grid.Rows[IndexOfChannel(item)].Cells[0].Value = item.Name;
        }

        public IPreferenceItem GetChannel(string channelName) { return rows.FirstOrDefault(r => r.Name == channelName); }
        public void AddChannel(IPreferenceItem channel) { CreateAnswer(channel.Name, rows.Count - 1); }
        public IPreferenceItem CreateChannel(string channelName) { return CreateAnswer(channelName, rows.Count - 1); }

        public void RemoveChannel(IPreferenceItem channelToRemove)
        {
            int index = IndexOfChannel(channelToRemove);
            rows.RemoveAt(index);
            grid.Rows.RemoveAt(index);
        }

        public void SetRetryLimit(int retryLimit) { grid.Columns[0].HeaderText = retryLimit.ToString(); }

        /// <summary>
        /// Empties the list down to its first and last row.
        /// </summary>
        public void Start()
        {
            while (rows.Count > 2) RemoveChannel(rows[1]);
        }

        public IList<IPreferenceItem> Channels { get { return rows.Cast<IPreferenceItem>().ToList(); } }
        public IList<IPreferenceItem> ActiveChannels { get { return ChannelIds.Select(i => (IPreferenceItem)rows[i]).ToList(); } }
        public IList<int> ChannelIds { get { return grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToList(); } }
        public int IndexOfChannel(IPreferenceItem channel) { return rows.IndexOf((GroupRow)channel); }
        public void Close() { grid.ClearSelection(); }
        public IEventSource CreateSession() { return menu; }
        public bool IsEnabled { get { return grid.Enabled; } set { grid.Enabled = value; } }
        public bool CanConnect() { return grid.Enabled; }
        public bool AutoConnect { get { return grid.Visible; } set { grid.Visible = value; } }
        public string Address { get; set; }
        public string Path { get; set; }

        /// <summary>
        /// A row of the list: its name, whether it is selected, and what it holds.
        /// </summary>
        private class GroupRow : IPreferenceItem
        {
            private readonly GroupList list;
            private string name;

            public GroupRow(GroupList list, string name)
            {
                this.list = list;
                this.name = name;
            }

            private int Index { get { return list.rows.IndexOf(this); } }

            public string Name
            {
                get { return name; }
                set { name = value; list.grid.Rows[Index].Cells[0].Value = value; }
            }

            public bool IsEnabled
            {
                get { return list.selected.Contains(Index); }
                set { if (value) list.grid.Rows[Index].Selected = true; }
            }

            public object Value { get; set; }
        }
    }
}
