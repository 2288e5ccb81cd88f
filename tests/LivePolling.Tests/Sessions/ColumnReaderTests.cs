using System;
using System.Linq;
using System.Windows.Forms;
using App.Reporting;
using SelnoNia.Desktop_Core.UI;
using Xunit;

namespace LivePolling.Tests.Sessions
{
    /// <summary>
    /// ResponseReader reads one column of the respondent grid (RespondentGrid, the program's
    /// IHeaderContainer) into one selection per row. Nothing in the program calls it.
    /// </summary>
    [Collection("Presentation004")]
    public class ColumnReaderTests
    {
        [Fact]
        public void CellsBecomeSelectionsOfTheirTextAndBlankCellsAnonymousOnes()
        {
            using (DataGridView grid = new DataGridView())
            {
                grid.Columns.Add("id", "ID");
                grid.Columns.Add("team", "Team");
                RespondentGrid cells = new RespondentGrid(grid);
                cells.Append(new object[] { "#00000A", " Red " });
                cells.Append(new object[] { "#00000B", "  " });
                cells.Append(new object[] { "#00000C", null });
                ResponseReader reader = new ResponseReader(cells);

                ColumnSelection[] team = reader.LoadPage(1).ToArray();

                Assert.Equal(new[] { "Red" }, team[0].Options);
                Assert.True(team[1].IsAnonymous && team[2].IsAnonymous);
                Assert.Throws<ArgumentException>(() => reader.LoadPage(-1));
            }
        }
    }
}
