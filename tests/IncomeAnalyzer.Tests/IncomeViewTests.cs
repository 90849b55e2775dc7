/*
 * Drives IncomeView and CategoryView through their private controls and checks two things: what
 * the window lists, and what the items, categorynodes and users tables hold afterwards. Each test
 * opens a view on a sample file and sets control values. It then clicks buttons or menu items by
 * name and answers the modal dialogs they raise through AnswerDialogs, whose returned texts are
 * asserted. Stored state is read back with plain SQL on the file, apart from the view.
 * IncomeSettings.FileName is static state that tests both set and check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static IncomeAnalyzer.Tests.TestHelpers;

namespace IncomeAnalyzer.Tests
{
    public class IncomeViewTests : TestBase
    {
        /// <summary>
        /// ToList copies the rows, so a list taken before an action does not show later changes;
        /// tests call this again after each action.
        /// </summary>
        private static List<ListViewItem> Rows(IncomeView view)
        {
            return Field<ListView>(view, "itemsListView").Items.Cast<ListViewItem>().ToList();
        }

        /// <summary>
        /// Opens its own SQLiteDatabase on the file, so assertions see what was stored, not what
        /// the window shows.
        /// </summary>
        private static DataTable Query(string databaseFile, string sql)
        {
            return new SQLiteDatabase(databaseFile).GetDataTable(sql);
        }

        /// <summary>
        /// Matches the combo entries, KeyValuePair&lt;long, string&gt; items, on their path text;
        /// Single throws, failing the test, if no entry or more than one entry has that text.
        /// </summary>
        private static void ChooseCategory(IncomeView view, string path)
        {
            ComboBox categories = Field<ComboBox>(view, "categoryComboBox");
            categories.SelectedItem = categories.Items.Cast<KeyValuePair<long, string>>().Single(category => category.Value == path);
        }

        /// <summary>
        /// In each row the text is the date, subitem 1 the category path joined by " &gt; ",
        /// subitem 2 the gross and subitem 3 the note. The coat item is expected on day 17 of the
        /// current month.
        /// </summary>
        [Fact]
        public void ASampleDatabaseShowsThisYearsItemsWithTheirCategoryPaths()
        {
            using (IncomeView view = OpenSampleView())
            {
                string year = DateTime.Now.Year.ToString();
                List<ListViewItem> rows = Rows(view);

                Assert.Equal(PathOf("sample.db"), IncomeSettings.FileName);
                Assert.Equal(year, Field<Label>(view, "yearLabel").Text);
                Assert.True(rows.Count >= 12);
                Assert.All(rows, row => Assert.StartsWith(year + ".", row.Text));
                ListViewItem coat = rows.Single(row => row.SubItems[3].Text == "h&m telikabat");
                Assert.Equal(DateTime.Now.ToString("yyyy.MM") + ".17", coat.Text);
                Assert.Equal("Öltözködés > Ruha", coat.SubItems[1].Text);
                Assert.DoesNotContain(Field<ComboBox>(view, "categoryComboBox").Items.Cast<KeyValuePair<long, string>>(), category => category.Value == "Nettó > Kiadások");
            }
        }

        /// <summary>
        /// FileName is set before IncomeView is constructed, so a non-empty list shows that the
        /// constructor loads that file without an OpenDatabase call.
        /// </summary>
        [Fact]
        public void TheSettingsFileNameIsLoadedAtStart()
        {
            string databaseFile = PathOf("start.db");
            DatabaseOperations.CreateSampleSQLiteDb(databaseFile);
            IncomeSettings.FileName = databaseFile;

            using (IncomeView view = new IncomeView())
            {
                Assert.NotEmpty(Rows(view));
            }
        }

        [Fact]
        public void AnItemIsAddedChangedAndDeletedFromTheWindow()
        {
            using (IncomeView view = OpenSampleView())
            {
                string databaseFile = PathOf("sample.db");
                // January of the current year keeps the new item inside the year the view shows.
                DateTime date = new DateTime(DateTime.Now.Year, 1, 5);
                Field<DateTimePicker>(view, "datePicker").Value = date;
                ChooseCategory(view, "Háztartás > Kellékek");
                Field<TextBox>(view, "grossTextBox").Text = "-1500.5";
                Field<TextBox>(view, "noteTextBox").Text = "új seprű";
                Click(view, "addButton");

                // The item is found by its note because the test does not know the id it got; the
                // chosen path must be stored as source 223.
                DataTable added = Query(databaseFile, "SELECT * FROM items WHERE note = 'új seprű'");
                Assert.Equal(1, added.Rows.Count);
                Assert.Equal(date.ToString("yyyy.MM.dd"), added.Rows[0]["date"]);
                Assert.Equal(223L, added.Rows[0]["source"]);
                Assert.Equal(-1500.5, added.Rows[0]["gross"]);

                // The box is cleared first, so the next check proves that selecting the row fills
                // the editor from the stored item.
                Field<TextBox>(view, "grossTextBox").Text = "";
                Rows(view).Single(row => row.SubItems[3].Text == "új seprű").Selected = true;
                Assert.Equal("-1500.5", Field<TextBox>(view, "grossTextBox").Text);
                Assert.Equal("Háztartás > Kellékek", ((KeyValuePair<long, string>)Field<ComboBox>(view, "categoryComboBox").SelectedItem).Value);
                ChooseCategory(view, "Háztartás > Más");
                Field<TextBox>(view, "grossTextBox").Text = "-2000";
                Click(view, "modifyButton");

                DataTable changed = Query(databaseFile, "SELECT * FROM items WHERE note = 'új seprű'");
                Assert.Equal(255L, changed.Rows[0]["source"]);
                Assert.Equal(-2000.0, changed.Rows[0]["gross"]);
                // Modify must change the same record: itemid and enteredat stay as they were, and
                // only source and gross change.
                Assert.Equal(added.Rows[0]["itemid"], changed.Rows[0]["itemid"]);
                Assert.Equal(added.Rows[0]["enteredat"], changed.Rows[0]["enteredat"]);

                Rows(view).Single(row => row.SubItems[3].Text == "új seprű").Selected = true;
                // Answering Yes confirms the delete; the returned list shows that exactly one
                // dialog, with that text, appeared.
                List<string> questions = AnswerDialogs(() => Click(view, "deleteButton"), dialog => dialog.DialogResult = DialogResult.Yes);

                Assert.Equal(new[] { "Biztosan törölni szeretnéd a kijelölt tételt?" }, questions);
                Assert.Equal(0, Query(databaseFile, "SELECT * FROM items WHERE note = 'új seprű'").Rows.Count);
                Assert.DoesNotContain(Rows(view), row => row.SubItems[3].Text == "új seprű");
            }
        }

        [Fact]
        public void AnEmptyOrNonNumericGrossOrNoCategoryIsRefused()
        {
            using (IncomeView view = OpenSampleView())
            {
                // Three add attempts, each expected to raise one error: empty gross and "sok" give
                // the same message, and a valid 100 with SelectedIndex -1 gives the category
                // message. An unchanged row count shows nothing was inserted.
                int count = Query(PathOf("sample.db"), "SELECT * FROM items").Rows.Count;
                ChooseCategory(view, "Háztartás > Kellékek");
                Field<TextBox>(view, "grossTextBox").Text = "";
                List<string> messages = AnswerDialogs(() => Click(view, "addButton"));
                Field<TextBox>(view, "grossTextBox").Text = "sok";
                messages.AddRange(AnswerDialogs(() => Click(view, "addButton")));
                Field<ComboBox>(view, "categoryComboBox").SelectedIndex = -1;
                Field<TextBox>(view, "grossTextBox").Text = "100";
                messages.AddRange(AnswerDialogs(() => Click(view, "addButton")));

                Assert.Equal(new[] { "Hiba! Az összeg nem szám.", "Hiba! Az összeg nem szám.", "Hiba! Nincs kategória kiválasztva." }, messages);
                Assert.Equal(count, Query(PathOf("sample.db"), "SELECT * FROM items").Rows.Count);
            }
        }

        [Fact]
        public void SteppingAYearBackShowsThatYearsItems()
        {
            using (IncomeView view = OpenSampleView())
            {
                int lastYear = DateTime.Now.Year - 1;
                // Two items are written straight to the file while the view is open, on the last
                // and first day of last year and in that order; the view must list both boundary
                // days, sorted by date.
                new SQLiteDbConnector(PathOf("sample.db")).AddItem(new IncomeItem { Date = new DateTime(lastYear, 12, 31), Gross = 5, Note = "szilveszter", CategoryNodeId = 260 });
                new SQLiteDbConnector(PathOf("sample.db")).AddItem(new IncomeItem { Date = new DateTime(lastYear, 1, 1), Gross = 6, Note = "újév", CategoryNodeId = 260 });

                Click(view, "previousButton");

                Assert.Equal(lastYear.ToString(), Field<Label>(view, "yearLabel").Text);
                Assert.Equal(new[] { "újév", "szilveszter" }, Rows(view).Where(row => row.Text.StartsWith(lastYear + ".")).Select(row => row.SubItems[3].Text));
                Assert.All(Rows(view), row => Assert.StartsWith(lastYear + ".", row.Text));
                // Stepping forward again must drop last year's items from the list.
                Click(view, "nextButton");
                Assert.DoesNotContain(Rows(view), row => row.SubItems[3].Text == "szilveszter");
            }
        }

        [Fact]
        public void TheOrderComboSortsAndTheSearchBoxFilters()
        {
            using (IncomeView view = OpenSampleView())
            {
                // Index 2 must sort by gross ascending and index 1 by the CategoryNodeId in each
                // row's Tag; the expectation is the displayed values sorted.
                Field<ComboBox>(view, "orderComboBox").SelectedIndex = 2;
                List<double> grosses = Rows(view).Select(row => double.Parse(row.SubItems[2].Text)).ToList();
                Assert.Equal(grosses.OrderBy(gross => gross), grosses);

                Field<ComboBox>(view, "orderComboBox").SelectedIndex = 1;
                List<long> sources = Rows(view).Select(row => ((IncomeItem)row.Tag).CategoryNodeId).ToList();
                Assert.Equal(sources.OrderBy(source => source), sources);

                // Upper-case search text still matches the lower-case note, and every row left
                // must have exactly that note.
                Field<TextBox>(view, "searchTextBox").Text = "TESCO";
                Assert.NotEmpty(Rows(view));
                Assert.All(Rows(view), row => Assert.Equal("tesco", row.SubItems[3].Text));
            }
        }

        [Fact]
        public void ExportsWriteScriptsThatRebuildTheSameRows()
        {
            using (IncomeView view = OpenSampleView())
            {
                // The MySQL script must prefix table names with the given name.
                Assert.True(DatabaseOperations.ExportToMySQL("bevetel", PathOf("mysql.sql")));
                string mysql = File.ReadAllText(PathOf("mysql.sql"));
                Assert.Contains("CREATE TABLE bevetel_items", mysql);
                Assert.Contains("'h&m telikabat'", mysql);

                Assert.True(DatabaseOperations.ExportToSQLite(PathOf("sqlite.sql")));
                // Running the SQLite script into a new file must rebuild all three tables value
                // for value; users is compared without ORDER BY, so row order as read is relied
                // on.
                new SQLiteDatabase(PathOf("copy.db")).ExecuteNonQuery(File.ReadAllText(PathOf("sqlite.sql")));

                foreach (string sql in new[] { "SELECT * FROM items ORDER BY itemid", "SELECT * FROM categorynodes ORDER BY categorynodeid", "SELECT * FROM users" })
                {
                    DataTable original = Query(PathOf("sample.db"), sql);
                    DataTable copy = Query(PathOf("copy.db"), sql);
                    Assert.Equal(original.Rows.Count, copy.Rows.Count);
                    for (int i = 0; i < original.Rows.Count; ++i)
                    {
                        Assert.Equal(original.Rows[i].ItemArray, copy.Rows[i].ItemArray);
                    }
                }
            }
        }

        [Fact]
        public void APasswordSetFromTheMenuIsAskedWhenTheFileIsOpened()
        {
            using (IncomeView view = OpenSampleView("locked.db"))
            {
                // Sets a password through the menu, then reads it back from the admin row of
                // users.
                AnswerDialogs(() => Field<ToolStripMenuItem>(view, "passwordMenuItem").PerformClick(), TypeOr("titok", DialogResult.None));
                Assert.Equal("titok", Query(PathOf("locked.db"), "SELECT password FROM users WHERE username = 'admin'").Rows[0][0]);

                // Another file is opened first, so the failures below can be shown to leave
                // FileName pointing at it.
                view.CreateDatabase(PathOf("other.db"), false);
                // Left unanswered, the password prompt appears once and the open fails; a wrong
                // password adds an error dialog. Neither changes FileName.
                Assert.Equal(new[] { "Jelszó" }, AnswerDialogs(() => Assert.False(view.OpenDatabase(PathOf("locked.db")))));
                Assert.Equal(new[] { "Jelszó", "Hiba! Hibás jelszó." }, AnswerDialogs(() => Assert.False(view.OpenDatabase(PathOf("locked.db"))), TypeOr("rossz", DialogResult.OK)));
                Assert.Equal(PathOf("other.db"), IncomeSettings.FileName);

                AnswerDialogs(() => Assert.True(view.OpenDatabase(PathOf("locked.db"))), TypeOr("titok", DialogResult.OK));
                Assert.Equal(PathOf("locked.db"), IncomeSettings.FileName);
                Assert.NotEmpty(Rows(view));
            }
        }

        [Fact]
        public void ACategoryAddedInTheCategoryDialogIsOfferedAfterwards()
        {
            using (IncomeView view = OpenSampleView())
            {
                // The callback sees every modal dialog. A non-CategoryView dialog gets the text.
                // On the first CategoryView, step selects node 111 and queues the add click with
                // BeginInvoke so it runs once the callback returns. A later CategoryView is
                // closed.
                int step = 0;
                AnswerDialogs(() => Field<ToolStripMenuItem>(view, "categoriesMenuItem").PerformClick(), dialog =>
                {
                    CategoryView categoryView = dialog as CategoryView;
                    if (categoryView == null)
                    {
                        TypeOr("Kabát", DialogResult.None)(dialog);
                    }
                    else if (step++ == 0)
                    {
                        TreeView tree = Field<TreeView>(categoryView, "treeView1");
                        IncomeHelpers.SetCategoryNode(tree, tree.Nodes, 111);
                        categoryView.BeginInvoke(new Action(() => Click(categoryView, "addButton")));
                    }
                    else
                    {
                        categoryView.Close();
                    }
                });

                // The new path must be offered afterwards, so closing the category dialog must
                // refresh the view's combo.
                Assert.Contains(Field<ComboBox>(view, "categoryComboBox").Items.Cast<KeyValuePair<long, string>>(), category => category.Value == "Öltözködés > Kabát");
            }
        }

        [Fact]
        public void TheCategoryDialogKeepsACategoryInUse()
        {
            using (IncomeView view = OpenSampleView())
            using (CategoryView categoryView = new CategoryView())
            {
                categoryView.Show();
                TreeView tree = Field<TreeView>(categoryView, "treeView1");
                IncomeHelpers.SetCategoryNode(tree, tree.Nodes, 241);
                Assert.Equal("Ruha", tree.SelectedNode.Text);

                // Even after Yes, deleting node 241 must fail with the last message, report no
                // modification and keep its row.
                List<string> messages = AnswerDialogs(() => Click(categoryView, "deleteButton"), dialog => dialog.DialogResult = DialogResult.Yes);

                Assert.Equal("Hiba! A kijelölt kategória nem törölhető. Kizárólag üres kategóriát lehet törölni.", messages.Last());
                Assert.False(categoryView.AnyModification);
                Assert.Equal(1, Query(PathOf("sample.db"), "SELECT * FROM categorynodes WHERE categorynodeid = 241").Rows.Count);
            }
        }

        [Fact]
        public void TheCategoryDialogAddsAtTheTopWithNothingSelectedAndTakesAnUnchangedName()
        {
            using (IncomeView view = OpenSampleView())
            using (CategoryView categoryView = new CategoryView())
            {
                categoryView.Show();
                TreeView tree = Field<TreeView>(categoryView, "treeView1");
                // With nothing selected, add must create a node whose parentid is 1 and a third
                // root in the tree.
                tree.SelectedNode = null;
                AnswerDialogs(() => Click(categoryView, "addButton"), TypeOr("Megtakarítás", DialogResult.OK));

                Assert.Equal(1L, Query(PathOf("sample.db"), "SELECT parentid FROM categorynodes WHERE categorynodename = 'Megtakarítás'").Rows[0][0]);
                Assert.Equal("Megtakarítás", tree.SelectedNode.Text);
                Assert.Equal(3, tree.Nodes.Count);

                IncomeHelpers.SetCategoryNode(tree, tree.Nodes, 241);
                // Renaming to the current name must raise only the edit prompt, with no error, and
                // keep the text.
                Assert.Equal(new[] { "Kategória nevének szerkesztése" }, AnswerDialogs(() => Click(categoryView, "renameButton"), TypeOr("Ruha", DialogResult.OK)));
                Assert.Equal("Ruha", tree.SelectedNode.Text);
            }
        }
    }
}
