/*
 * Opens the main window on a fresh sample database and checks its yearly summary. Column 0 holds
 * the category name and columns 1 to 12 hold the months of the shown year. The checks cover child
 * amounts summed into parents, the net and savings rows, and the row colours. A second test checks
 * that empty categories stay hidden until the menu item toggles the shared ShowEmptyCategories
 * setting, including after moving to the previous year.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Xunit;
using static IncomeAnalyzer.Tests.TestHelpers;

namespace IncomeAnalyzer.Tests
{
    public class SummaryTests : TestBase
    {
        /// <summary>
        /// The summary's rows by their category name (the savings row as "Megtakarítás").
        /// </summary>
        private static Dictionary<string, ListViewItem> SummaryRows(IncomeView view)
        {
            // Trims the row texts so padding around a name doesn't matter. GroupBy keeps only the
            // first row per name, so a repeated name cannot make ToDictionary throw.
            return Field<TreeViewAdv>(view, "summaryTreeView").Items.Cast<ListViewItem>()
                .GroupBy(row => row.Text.Trim()).ToDictionary(rows => rows.Key, rows => rows.First());
        }

        private static double Cell(ListViewItem row, int month)
        {
            // The month number is used directly as the sub-item index, because sub-item 0 is the
            // name. The text is parsed with the current culture.
            return double.Parse(row.SubItems[month].Text);
        }

        [Fact]
        public void TheSummarySumsChildrenIntoParentsAndShowsTheSavingsOfEachMonth()
        {
            using (IncomeView view = OpenSampleView())
            {
                TreeViewAdv summary = Field<TreeViewAdv>(view, "summaryTreeView");
                Dictionary<string, ListViewItem> rows = SummaryRows(view);
                // The current month's number is also its column, for example March is column 3.
                int month = DateTime.Now.Month;

                // One name column plus twelve month columns.
                Assert.Equal(13, summary.Columns.Count);
                Assert.Equal(DateTime.Now.ToString("yyyy.MM"), summary.Columns[month].Text);
                Assert.Equal("Megtakarítás", summary.Items[0].Text);
                Assert.Equal("Nettó", summary.Items[1].Text);
                Assert.Equal(163000, Cell(rows["Fiktív Kft."], month));
                Assert.Equal(-48250, Cell(rows["Rezsi"], month));
                Assert.Equal(-19000, Cell(rows["Öltözködés"], month));
                // Net is income plus expenses, where expenses are negative, and income is the sum
                // of its two children.
                Assert.Equal(Cell(rows["Bevételek"], month) + Cell(rows["Kiadások"], month), Cell(rows["Nettó"], month));
                Assert.Equal(Cell(rows["Fiktív Kft."], month) + Cell(rows["Más bevételek"], month), Cell(rows["Bevételek"], month));
                Assert.Equal(84035, Cell(rows["Megtakarítás"], month));
                // Only the last one or two months that fall in the current year are checked. In
                // February only January is checked, and in January none are, since the previous
                // months belong to the year before.
                foreach (int shown in new[] { DateTime.Now.AddMonths(-1), DateTime.Now.AddMonths(-2) }.Where(date => date.Year == DateTime.Now.Year).Select(date => date.Month))
                {
                    Assert.NotEqual(0, Cell(rows["Nettó"], shown));
                    // In those earlier months the savings row equals the net row.
                    Assert.Equal(Cell(rows["Megtakarítás"], shown), Cell(rows["Nettó"], shown));
                }
                Assert.Equal(Color.Green, rows["Bevételek"].ForeColor);
                Assert.Equal(Color.Red, rows["Kiadások"].ForeColor);
            }
        }

        [Fact]
        public void EmptyCategoriesAreHiddenUntilTheMenuShowsThem()
        {
            using (IncomeView view = OpenSampleView())
            {
                Assert.False(SummaryRows(view).ContainsKey("Fesztivál"));
                Assert.True(SummaryRows(view).ContainsKey("Ruha"));

                // The menu item sets the shared setting and redraws the summary with empty
                // categories included.
                Field<ToolStripMenuItem>(view, "showEmptyCategoriesMenuItem").PerformClick();
                Assert.True(IncomeSettings.ShowEmptyCategories);
                Assert.True(SummaryRows(view).ContainsKey("Fesztivál"));

                // Moves the summary back one year, so column 1 becomes January of that year.
                Click(view, "previousButton");
                Assert.Equal((DateTime.Now.Year - 1) + ".01", Field<TreeViewAdv>(view, "summaryTreeView").Columns[1].Text);
                Assert.True(SummaryRows(view).ContainsKey("Fesztivál"));

                // Clicking again hides empty categories, leaving only the savings and net rows in
                // the previous year's view, in that order.
                Field<ToolStripMenuItem>(view, "showEmptyCategoriesMenuItem").PerformClick();
                Assert.Equal(new[] { "Megtakarítás", "Nettó" }, SummaryRows(view).Keys);
            }
        }
    }
}
