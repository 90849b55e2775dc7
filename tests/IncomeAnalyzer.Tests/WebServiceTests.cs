/*
 * Runs the Python service script from the stubs folder as a child process on a free local port,
 * over a sample SQLite file. IncomeConstants.AnalyzerWebAddress is pointed at that process.
 * RestApiConnector calls are checked both through the service's answers and by reading the same
 * file directly. xUnit builds a new instance for each test, so each test gets its own service
 * process and database file. Dispose stops the process and restores the address.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static IncomeAnalyzer.Tests.TestHelpers;

namespace IncomeAnalyzer.Tests
{
    /// <summary>
    /// Runs the web service stand-in of stubs/ on this machine, on a sample database.
    /// </summary>
    public class WebServiceTests : TestBase
    {
        /// <summary>
        /// Read before the constructor changes the address, so Dispose can put it back.
        /// </summary>
        private readonly string previousAddress = IncomeConstants.AnalyzerWebAddress;
        private readonly Process service;
        private readonly RestApiConnector connector = new RestApiConnector();

        public WebServiceTests()
        {
            // The sample database must exist before the service is started on it.
            DatabaseOperations.CreateSampleSQLiteDb(PathOf("web.db"));
            // Walks up from the test output folder until a folder containing the stubs script is
            // found. TrimEnd is needed because BaseDirectory ends with a separator, and without it
            // GetDirectoryName would return the same folder.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "analyzer_web_service.py")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            // Binding to port 0 makes the system choose a free port. The listener is stopped right
            // away so the service can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // Arguments are the quoted script path, the port and the quoted database path.
            // UseShellExecute is off so python3 is started directly as a process.
            service = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "analyzer_web_service.py") + "\" " + port + " \"" + PathOf("web.db") + "\"") { UseShellExecute = false });
            IncomeConstants.AnalyzerWebAddress = "http://localhost:" + port;
            // Polls for up to 100 tries with 100 ms waits, about ten seconds. The loop stops at
            // the first successful connection. If none succeeds, the constructor returns anyway.
            for (int tries = 0; tries < 100; ++tries)
            {
                try
                {
                    new TcpClient("localhost", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Counts rows straight from the database file, bypassing the service.
        /// </summary>
        private int StoredCount(string sql)
        {
            return new SQLiteDatabase(PathOf("web.db")).GetDataTable(sql).Rows.Count;
        }

        [Fact]
        public void ItemsAreListedAddedChangedAndDeleted()
        {
            // The first argument is a where clause and the second an order column. Ordering by
            // gross must return all 32 sample items in ascending amount.
            List<IncomeItem> items = connector.SelectItems("", "gross");
            Assert.Equal(32, items.Count);
            Assert.Equal(items.Select(item => item.Gross).OrderBy(gross => gross), items.Select(item => item.Gross));
            Assert.Equal(new[] { 707L }, connector.SelectItems("note = 'h&m telikabat'", "").Select(item => item.Id));

            long id = connector.AddItem(new IncomeItem { Date = new DateTime(2025, 6, 30), Gross = 99.5, Note = "web tétel", CategoryNodeId = 260 });
            IncomeItem added = connector.GetItem(id);
            Assert.Equal(new DateTime(2025, 6, 30), added.Date);
            Assert.Equal(99.5, added.Gross);
            Assert.Equal("web tétel", added.Note);
            Assert.Equal(260, added.CategoryNodeId);

            added.Gross = -7;
            connector.UpdateItem(id, added);
            Assert.Equal(-7, connector.GetItem(id).Gross);
            // Confirms the change reached the file itself, not just the service's answer.
            Assert.Equal(1, StoredCount("SELECT * FROM items WHERE gross = -7"));

            connector.DeleteItem(id);
            Assert.Equal(0, StoredCount("SELECT * FROM items WHERE note = 'web tétel'"));
            // After the delete the count is back to the sample's 32.
            Assert.Equal(32, connector.SelectItems("", "").Count);
        }

        [Fact]
        public void CategoriesAreListedAddedRenamedAndDeleted()
        {
            List<CategoryNodeItem> categories = connector.GetCategoryList();
            Assert.Equal(42, categories.Count);
            Assert.Equal(3, categories.Single(category => category.Name == "Bevételek").Id);

            // The renamed category must keep its parent, id 3, which the lookup above found.
            long id = connector.AddCategoryNode(new CategoryNodeItem { ParentId = 3, Name = "Ajándék" });
            connector.UpdateCategoryNode(id, new CategoryNodeItem { Id = id, ParentId = 3, Name = "Ajándékok" });
            Assert.Equal(3, connector.GetCategoryList().Single(category => category.Name == "Ajándékok").ParentId);

            connector.DeleteCategoryNode(id);
            Assert.Equal(0, StoredCount("SELECT * FROM categorynodes WHERE categorynodeid = " + id));
            Assert.Equal(new[] { "admin" }, connector.SelectUsers().Select(user => user.Name));
        }

        [Fact]
        public void UsersAreLookedUpByNameAndFailedChangesAreShown()
        {
            // Writes the password directly into the file, so the lookup below shows the service
            // reads current data. An unknown user name yields null.
            new SQLiteDatabase(PathOf("web.db")).ExecuteNonQuery("UPDATE users SET password = 'titok' WHERE username = 'admin'");
            Assert.Equal("titok", connector.GetUserData("admin").Password);
            Assert.Null(connector.GetUserData("vendég"));

            // With the service stopped, each of the four changes below must open one dialog with
            // non-empty text. AnswerDialogs records each dialog and closes it.
            service.Kill();
            service.WaitForExit();
            List<string> messages = AnswerDialogs(() =>
            {
                connector.UpdateItem(707, new IncomeItem { Date = new DateTime(2025, 6, 30), Note = "x" });
                connector.DeleteItem(707);
                connector.UpdateCategoryNode(241, new CategoryNodeItem { Id = 241, ParentId = 111, Name = "x" });
                connector.DeleteCategoryNode(241);
            });
            Assert.Equal(4, messages.Count);
            Assert.All(messages, message => Assert.NotEmpty(message));
        }

        [Fact]
        public void SummaryAndTotalNetAreSummedByTheService()
        {
            string thisMonth = DateTime.Now.ToString("yyyy.MM");
            // The clause spans the first to the 31st of the current month, given as dotted date
            // strings.
            string whereClause = IncomeView.GetWhereClause(thisMonth + ".01", thisMonth + ".31");

            Dictionary<long, double> summary = connector.GetSummary(whereClause);

            // Summary values are keyed by category id. These match the current-month figures
            // SummaryTests reads from the window.
            Assert.Equal(-19000, summary[241]);
            Assert.Equal(163000, summary[244] + summary[259]);
            Assert.Equal(84035, connector.GetTotalNet(whereClause));
        }

        [Fact]
        public void TheWindowSwitchedToTheWebServiceWorksThroughIt()
        {
            // With an empty FileName from TestBase, the new window starts with no items.
            using (IncomeView view = new IncomeView())
            {
                view.Show();
                Assert.Empty(Field<ListView>(view, "itemsListView").Items);

                // Switching the menu item sets DbSource to RestApiDb and reloads the list through
                // the service.
                Field<ToolStripMenuItem>(view, "webServiceMenuItem").PerformClick();
                Assert.Equal(DbSourceType.RestApiDb, IncomeSettings.DbSource);
                // Sub-item 3 holds the note and sub-item 1 the category path, written as parent >
                // child.
                ListViewItem coat = Field<ListView>(view, "itemsListView").Items.Cast<ListViewItem>().Single(row => row.SubItems[3].Text == "h&m telikabat");
                Assert.Equal("Öltözködés > Ruha", coat.SubItems[1].Text);
                ListView summary = Field<ListView>(view, "summaryTreeView");
                // In the current month's column, the first two summary rows must show the same
                // text.
                Assert.Equal(summary.Items[0].SubItems[DateTime.Now.Month].Text, summary.Items[1].SubItems[DateTime.Now.Month].Text);

                // The export reads through the current source, so the service's items land in the
                // SQL file with quoted notes.
                Assert.True(DatabaseOperations.ExportToSQLite(PathOf("web.sql")));
                Assert.Contains("'h&m telikabat'", File.ReadAllText(PathOf("web.sql")));

                // Selecting the row and pressing modify must store the new note in the file
                // through the service.
                coat.Selected = true;
                Field<TextBox>(view, "noteTextBox").Text = "télikabát";
                Click(view, "modifyButton");
                Assert.Equal(1, StoredCount("SELECT * FROM items WHERE itemid = 707 AND note = 'télikabát'"));
            }
        }

        [Fact]
        public void TheLicenceCheckIsRefused()
        {
            // CheckLicense returns false and reports the connection message, while
            // IncomeWebConnector records no error of its own.
            Assert.False(IncomeVerifyer.CheckLicense());
            Assert.Equal("Nem létesíthető kapcsolat a szerverrel vagy megszakadt!", IncomeVerifyer.GetLastError());
            Assert.Equal("", IncomeWebConnector.GetLastError());
        }

        /// <summary>
        /// The process may already have exited, for example when a test killed it. The shared
        /// address is restored either way.
        /// </summary>
        public override void Dispose()
        {
            if (!service.HasExited)
            {
                service.Kill();
                service.WaitForExit();
            }
            IncomeConstants.AnalyzerWebAddress = previousAddress;
            base.Dispose();
        }
    }
}
