using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Reporting;
using SelnoNia.Application_Core.XML.Binding;
using SelnoNia.Desktop_Core.UI;
using Xunit;

namespace LivePolling.Tests.Sessions
{
    /// <summary>
    /// The respondent list window (jobs 1 and 2) through RespondentListPresenter and the program's
    /// RespondentListView, on session.xml (Smith #00000A in Team A, Jones #00000B).
    /// </summary>
    [Collection("Presentation004")]
    public class RespondentListTests : IDisposable
    {
        private readonly SessionServices services = new SessionServices("session.xml");
        private readonly RespondentListView view = new RespondentListView();

        public RespondentListTests()
        {
            ServiceLocator.Register<IConnectionManager>(view);
            RespondentListPresenter presenter = new RespondentListPresenter();
            presenter.ResolveDependencies();
            presenter.Execute();
        }

        public void Dispose()
        {
            view.Dispose();
            services.Dispose();
        }

        internal static void Click(Control root, string text)
        {
            root.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        private DataGridView Grid { get { return view.Grid.Control; } }

        private void SelectRow(int row)
        {
            Grid.CurrentCell = Grid.Rows[row].Cells[0];
            view.Grid.Select(row);
        }

        private RespondentType[] Saved { get { return services.Session.Document.RespondentList.Respondents; } }

        [Fact]
        public void RowsAreAddedPastedRemovedGroupedAndSavedToTheSession()
        {
            Assert.Equal(new object[] { "#00000A", "Smith", "Ann" }, Grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            // Three pasted lines from the last row need two more rows.
            SelectRow(1);
            services.Invoker.Clipboard = "#00000B\tJones\tBob\n#00000C\tLee\tCy\n#00000D\tKim\tDi";
            Click(view, "Paste");
            Assert.Equal(4, view.Grid.Count);
            Assert.Equal("Kim", Grid.Rows[3].Cells[1].Value);

            SelectRow(3);
            MenuHost rows = (MenuHost)view.Grid.SecondaryCursor;
            rows.Menu.Show(Grid, Point.Empty);
            ToolStripMenuItem addToGroup = (ToolStripMenuItem)rows.Menu.Items[0];
            addToGroup.DropDownItems[0].PerformClick();
            rows.Menu.Close();

            SelectRow(0);
            Click(view, "Delete");
            Click(view, "Add");
            Assert.Equal(4, view.Grid.Count);
            Click(view, "OK");

            Assert.Equal(new[] { 2, 3, 4, 5 }, Saved.Select(r => r.ID));
            Assert.Equal(new[] { "Jones", "Lee", "Kim", null }, Saved.Select(r => r.LastName));
            Assert.Equal("#00000D", Saved[2].Devices.Single().Value);
            RespondentGroupType team = services.Session.Document.RespondentList.Groups.Single();
            Assert.Equal("Team A", team.Value);
            Assert.Equal(team.ID, Saved[2].GroupReferences.Single().ID);
            Assert.Empty(Saved[0].GroupReferences);
        }

        [Fact]
        public void AChosenGroupFiltersTheGridLosesItsMembersOnDeleteAndNewGroupsAreTypedIn()
        {
            DataGridView groups = view.Groups.Control;
            groups.Rows[1].Selected = true;
            Assert.Equal(new[] { true, false }, Grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Visible));
            view.Grid.Select(0);
            Click(view, "Delete");
            Assert.False(Grid.Rows[0].Visible);

            groups.Rows[2].Selected = true;
            view.Groups.Type(2, "Team B");
            Assert.Equal(new[] { "Team A", "Team B" }, view.Groups.Channels.Skip(1).Take(2).Select(g => g.Name));
            groups.Rows[0].Selected = true;
            Click(view, "OK");
            RespondentListType saved = services.Session.Document.RespondentList;
            Assert.Equal(new[] { "Team A", "Team B" }, saved.Groups.Select(g => g.Value));
            Assert.Equal(2, Saved.Length);
            Assert.All(Saved, r => Assert.Empty(r.GroupReferences));
        }

        [Fact]
        public void ADuplicateDeviceIdIsRefusedWithTheValidatorsMessage()
        {
            Grid.Rows[1].Cells[0].Value = "#00000A";
            Click(view, "OK");

            Assert.Equal("Duplicate device ID in the respondent list", services.Invoker.Messages.Single());
            Assert.True(view.Visible);
            Assert.Equal("#00000B", Saved[1].Devices.Single().Value);
        }

        [Fact]
        public void ACustomColumnIsAddedThroughTheColumnHeaderDialog()
        {
            ColumnHeaderView columnView = new ColumnHeaderView();
            ServiceLocator.Register<IDeviceLink>(columnView);
            ColumnHeaderDialogPresenter dialog = new ColumnHeaderDialogPresenter();
            dialog.Initialize();
            ServiceLocator.Register(dialog);
            columnView.Shown += delegate
            {
                columnView.BeginInvoke(new Action(delegate
                {
                    columnView.LinkStatus.Text = " Room ";
                    Click(columnView, "OK");
                }));
            };

            Grid.CurrentCell = Grid.Rows[0].Cells[2];
            MenuHost columns = (MenuHost)view.Grid.PrimaryCursor;
            columns.Menu.Show(Grid, Point.Empty);
            columns.Menu.Items[0].PerformClick();
            columns.Menu.Close();
            Grid.Rows[0].Cells[3].Value = "12";
            Click(view, "OK");

            Assert.Equal("Room", services.Session.Document.RespondentList.RespondentHeaders.CustomHeader.Single().Value);
            Assert.Equal(4, services.Session.Document.RespondentList.RespondentHeaders.CustomHeader.Single().Index);
            Assert.Equal("12", Saved[0].CustomProperty.Single().Text);
            columnView.Dispose();
        }

        [Fact]
        public void TheColumnDialogKeepsABlankOrExistingNameOpenWithOneMessagePerClick()
        {
            ColumnHeaderView columnView = new ColumnHeaderView();
            ServiceLocator.Register<IDeviceLink>(columnView);
            ColumnHeaderDialogPresenter dialog = new ColumnHeaderDialogPresenter();
            dialog.Initialize();
            string[] typed = null;
            columnView.Shown += delegate
            {
                columnView.BeginInvoke(new Action(delegate
                {
                    foreach (string name in typed)
                    {
                        columnView.LinkStatus.Text = name;
                        Click(columnView, "OK");
                    }
                    Click(columnView, "Cancel");
                }));
            };
            typed = new string[0];
            dialog.Show(false, null, name => false, true);
            typed = new[] { "  ", "Room" };
            dialog.Show(false, null, name => name == "Room", true);

            Assert.Equal(2, services.Invoker.Messages.Count);
            Assert.Equal(SelnoNia.Desktop_Core.UI.UIDialogResult.Cancel, dialog.DialogResult);
            columnView.Dispose();
        }

        [Fact]
        public void TheListIsExportedToAFileAndTheImportStopsAtTheBlankVersionPattern()
        {
            string file = Path.Combine(services.Folder, "list.xml");
            services.Invoker.Files.Enqueue(file);
            Click(view, "Export...");
            RespondentListType exported;
            using (FileStream stream = File.OpenRead(file))
            {
                exported = (RespondentListType)new XmlSerializer(typeof(RespondentListType)).Deserialize(stream);
            }
            Assert.Equal(new[] { "Smith", "Jones" }, exported.Respondents.Select(r => r.LastName));

            services.Invoker.Files.Enqueue(file);
            Click(view, "Import...");
            Assert.Single(services.Invoker.Messages);
            Assert.Equal(2, view.Grid.Count);
        }
    }
}
