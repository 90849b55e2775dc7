/*
 * The main window for one calendar year of income items, read from a local SQLite file or the web
 * service, whichever IncomeSettings.DbSource names. UpdateContent is the central refresh. It
 * clears the views, checks that the source is ready, and creates a new connector and category
 * tree. It then reads the whole year's items, fills the leaf-category choices and builds the
 * monthly summary tree. Year steps, order changes, setting changes and every add, modify or delete
 * call it again. The fields shownYear, databaseConnector, categoryTree, incomeItems and
 * selectedItem carry state between these calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

using Modules;

namespace IncomeAnalyzer
{
    /// <summary>
    /// The main window. It shows one calendar year: the items of the year, and the summary of each
    /// category in each month of it.
    /// </summary>
    public class IncomeView : Form, ITimeIntervalSource
    {
        private const string DatabaseFileFilter = "SQLite adatbázis (*.db)|*.db|Minden fájl (*.*)|*.*";
        private const string SqlFileFilter = "SQL parancsfájl (*.sql)|*.sql|Minden fájl (*.*)|*.*";

        /// <summary>
        /// GetTimeIntervals derives its 12 month ranges from this year, and the arrow buttons move
        /// it by one.
        /// </summary>
        private int shownYear;
        /// <summary>
        /// Replaced by each UpdateContent that finds the source ready; the item, summary and
        /// selection handlers all go through it.
        /// </summary>
        private DatabaseConnector databaseConnector;
        /// <summary>
        /// Rebuilt on each refresh from the connector's category list; it supplies paths, leaf
        /// tests and descendants.
        /// </summary>
        private CategoryTree categoryTree;
        /// <summary>
        /// The year's items from the last read, in the chosen order. The search box filters this
        /// list without reading the source again.
        /// </summary>
        private List<IncomeItem> incomeItems = new List<IncomeItem>();
        /// <summary>
        /// The item last picked in the list, read fresh from the source. Modify and Delete act on
        /// it, and Clear sets it back to null.
        /// </summary>
        private IncomeItem selectedItem;

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripMenuItem newDatabaseMenuItem;
        private ToolStripMenuItem sampleDatabaseMenuItem;
        private ToolStripMenuItem openMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exportMySqlMenuItem;
        private ToolStripMenuItem exportSQLiteMenuItem;
        private ToolStripMenuItem settingsMenuItem;
        private ToolStripMenuItem categoriesMenuItem;
        private ToolStripMenuItem passwordMenuItem;
        private ToolStripMenuItem showEmptyCategoriesMenuItem;
        private ToolStripMenuItem webServiceMenuItem;
        private Button previousButton;
        private Label yearLabel;
        private Button nextButton;
        private TabControl tabControl1;
        private TabPage itemsTabPage;
        private TabPage summaryTabPage;
        private Label label1;
        private ComboBox orderComboBox;
        private Label label2;
        private TextBox searchTextBox;
        private ListView itemsListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private GroupBox groupBox1;
        private Label label3;
        private DateTimePicker datePicker;
        private Label label4;
        private ComboBox categoryComboBox;
        private Label label5;
        private TextBox grossTextBox;
        private Label label6;
        private TextBox noteTextBox;
        private Button addButton;
        private Button modifyButton;
        private Button deleteButton;
        private TreeViewAdv summaryTreeView;

        public IncomeView()
        {
            InitializeComponent();
            shownYear = DateTime.Now.Year;
            // Setting Checked here raises no Click, so the handlers do not save settings or reload
            // during construction.
            showEmptyCategoriesMenuItem.Checked = IncomeSettings.ShowEmptyCategories;
            webServiceMenuItem.Checked = (DbSourceType.RestApiDb == IncomeSettings.DbSource);
            // Choosing the first order loads the content at once (orderComboBox_SelectedIndexChanged).
            orderComboBox.SelectedIndex = 0;
        }

        #region ITimeIntervalSource

        /// <summary>
        /// The 12 months of the shown year, each as its first and last day.
        /// </summary>
        public List<Tuple<string, string>> GetTimeIntervals()
        {
            List<Tuple<string, string>> timeIntervals = new List<Tuple<string, string>>();
            for (int month = 1; month <= 12; ++month)
            {
                DateTime firstDay = new DateTime(shownYear, month, 1);
                // Adding a month and stepping back a day gives the month's last day, leap years
                // included; for month 2 of a leap year, the first of March minus one day is the
                // 29th.
                DateTime lastDay = firstDay.AddMonths(1).AddDays(-1);
                // The intervals are text in the fixed yyyy.MM.dd format, whatever the machine's
                // culture, because they go straight into where clauses and UpdateSummary parses
                // them back with the Hungarian culture.
                timeIntervals.Add(new Tuple<string, string>(
                    firstDay.ToString(IncomeConstants.HungarianDateFormat),
                    lastDay.ToString(IncomeConstants.HungarianDateFormat)));
            }
            return timeIntervals;
        }

        public void Clear()
        {
            // The year label is refreshed here, so it changes even when the load that follows
            // stops early.
            yearLabel.Text = shownYear.ToString();
            incomeItems.Clear();
            selectedItem = null;
            itemsListView.Items.Clear();
            categoryComboBox.Items.Clear();
            // Dropping the model empties the summary tree until UpdateSummary sets a new one.
            summaryTreeView.Model = null;
        }

        /// <summary>
        /// Reads everything shown again, through one connector, from the data source now set.
        /// </summary>
        public void UpdateContent()
        {
            Clear();

            // A web source counts as ready without any check; a local one only once a database
            // file is loaded.
            bool sourceReady = (DbSourceType.RestApiDb == IncomeSettings.DbSource) || IncomeSettings.DatabaseLoaded();
            exportMySqlMenuItem.Enabled = sourceReady;
            exportSQLiteMenuItem.Enabled = sourceReady;
            categoriesMenuItem.Enabled = sourceReady;
            // The web service keeps no passwords (RestApiConnector.UpdateUserData).
            passwordMenuItem.Enabled = (DbSourceType.LocalSQLiteDb == IncomeSettings.DbSource) && sourceReady;
            groupBox1.Enabled = sourceReady;
            if (!sourceReady)
            {
                // The views stay empty and the menus and inputs disabled, and databaseConnector
                // keeps whatever it held before.
                return;
            }

            // A new connector on each refresh makes a switch of DbSource take effect at once.
            databaseConnector = DatabaseConnectorFactory.CreateDatabaseConnector(IncomeSettings.DbSource);
            categoryTree = new CategoryTree();
            categoryTree.UpdateCategoryTree(databaseConnector.GetCategoryList());
            if (categoryTree.GetCategoryRootNode() == null)
            {
                // No categories, so no items either: a file that is not a database of this program.
                return;
            }
            // The cast adds one to the order combo's index, so its first entry gives OrderBy value
            // 1.
            ReportFilter reportFilter = new ReportFilter(GetTimeIntervals(), IncomeSettings.ShowEmptyCategories, (OrderBy)(orderComboBox.SelectedIndex + 1));

            List<Tuple<string, string>> timeIntervals = reportFilter.TimeIntervals;
            // One query covers the whole year, from the first interval's first day to the last
            // interval's last day.
            string whereClause = GetWhereClause(timeIntervals[0].Item1, timeIntervals[timeIntervals.Count - 1].Item2);
            incomeItems = databaseConnector.SelectItems(whereClause, GetOrderByClause(reportFilter.OrderByValue));
            foreach (IncomeItem incomeItem in incomeItems)
            {
                // The list's category column shows this path, so it is set before UpdateItemList
                // runs.
                incomeItem.CategoryPath = categoryTree.CategoryPathToString(incomeItem.CategoryNodeId);
            }
            UpdateItemList();

            foreach (CategoryNodeItem categoryNodeItem in categoryTree.GetCategoryDictionary().Values)
            {
                // Only categories without children are offered, so an item can be booked only on a
                // leaf. The key is the id, and the path is shown through DisplayMember "Value".
                if (!categoryTree.HasChild(categoryNodeItem.Id))
                {
                    categoryComboBox.Items.Add(new KeyValuePair<long, string>(categoryNodeItem.Id, categoryTree.CategoryPathToString(categoryNodeItem.Id)));
                }
            }

            UpdateSummary(reportFilter);
        }

        public void ShowPreviousInterval()
        {
            --shownYear;
            UpdateContent();
        }

        public void ShowNextInterval()
        {
            ++shownYear;
            UpdateContent();
        }

        #endregion

        /// <summary>
        /// Items dated from firstDay to lastDay, both included; the dates sort as text.
        /// </summary>
        public static string GetWhereClause(string firstDay, string lastDay)
        {
            return " date >= '" + firstDay + "' AND date <= '" + lastDay + "' ";
        }

        public static string GetOrderByClause(OrderBy orderBy)
        {
            switch (orderBy)
            {
                case OrderBy.Date: return "date";
                case OrderBy.Category: return "source";
                case OrderBy.Gross: return "gross";
                case OrderBy.EnterDate: return "enteredat";
                default: return "";
            }
        }

        /// <summary>
        /// Shows the items read last that contain the search text.
        /// </summary>
        private void UpdateItemList()
        {
            itemsListView.BeginUpdate();
            itemsListView.Items.Clear();
            foreach (IncomeItem incomeItem in incomeItems)
            {
                if (incomeItem.ContainsText(searchTextBox.Text))
                {
                    ListViewItem listViewItem = new ListViewItem(incomeItem.DateToString);
                    listViewItem.SubItems.Add(incomeItem.CategoryPath);
                    listViewItem.SubItems.Add(incomeItem.Gross.ToString(IncomeConstants.SummaryFormat));
                    listViewItem.SubItems.Add(incomeItem.Note);
                    listViewItem.SubItems.Add(incomeItem.EnteredAtToString);
                    listViewItem.Tag = incomeItem;
                    itemsListView.Items.Add(listViewItem);
                }
            }
            itemsListView.EndUpdate();
        }

        /// <summary>
        /// Each category's row holds, for each month, its own total and the totals of all its
        /// descendants; the savings row holds the total net of each month.
        /// </summary>
        private void UpdateSummary(ReportFilter reportFilter)
        {
            List<Tuple<string, string>> timeIntervals = reportFilter.TimeIntervals;
            Dictionary<long, CategoryNodeItem> categoryDictionary = categoryTree.GetCategoryDictionary();
            // Only what is booked directly on each category, one slot per month; every category
            // gets an entry, so the lookups below find each id.
            Dictionary<long, SummaryItem> ownTotals = new Dictionary<long, SummaryItem>();
            foreach (CategoryNodeItem categoryNodeItem in categoryDictionary.Values)
            {
                ownTotals.Add(categoryNodeItem.Id, new SummaryItem(categoryNodeItem, timeIntervals.Count));
            }

            List<string> headerTitles = new List<string>();
            List<double> savings = new List<double>();
            // Each month costs two source calls, GetSummary and GetTotalNet, both with that
            // month's where clause, so a year makes 24.
            for (int i = 0; i < timeIntervals.Count; ++i)
            {
                // The header is the month's first day reparsed and shown as year and month.
                headerTitles.Add(DateTime.Parse(timeIntervals[i].Item1, IncomeConstants.HungarianCultureInfo).ToString(IncomeConstants.HungarianYearMonthFormat));
                string whereClause = GetWhereClause(timeIntervals[i].Item1, timeIntervals[i].Item2);
                foreach (KeyValuePair<long, double> categorySum in databaseConnector.GetSummary(whereClause))
                {
                    // Sums for ids that are not in the category tree are dropped.
                    if (ownTotals.ContainsKey(categorySum.Key))
                    {
                        ownTotals[categorySum.Key][i] = categorySum.Value;
                    }
                }
                savings.Add(databaseConnector.GetTotalNet(whereClause));
            }

            Dictionary<CategoryNodeItem, SummaryItem> summaryDictionary = new Dictionary<CategoryNodeItem, SummaryItem>();
            foreach (CategoryNodeItem categoryNodeItem in categoryDictionary.Values)
            {
                SummaryItem summaryItem = new SummaryItem(categoryNodeItem, timeIntervals.Count);
                summaryItem.Add(ownTotals[categoryNodeItem.Id]);
                // The own totals of each descendant are added, not their rolled-up rows, so
                // nothing is counted twice. With A over B over C holding 10, 20 and 30, and
                // GetAllChildNodes giving B and C for A, A shows 60, B shows 50 and C shows 30.
                foreach (long childId in categoryTree.GetAllChildNodes(categoryNodeItem.Id))
                {
                    summaryItem.Add(ownTotals[childId]);
                }
                summaryDictionary.Add(categoryNodeItem, summaryItem);
            }

            IncomeSummary incomeSummary = new IncomeSummary(reportFilter, categoryTree, headerTitles, savings, summaryDictionary);

            // The columns are rebuilt on each refresh: one for the name, then one per header
            // title.
            summaryTreeView.Columns.Clear();
            summaryTreeView.NodeControls.Clear();
            summaryTreeView.Columns.Add("Kategória", 200);
            summaryTreeView.NodeControls.Add(new NodeTextBox() { DataPropertyName = "Name" });
            List<string> titles = incomeSummary.GetHeaderTitles();
            for (int i = 0; i < titles.Count; ++i)
            {
                summaryTreeView.Columns.Add(titles[i], 80, HorizontalAlignment.Right);
                // The node properties are numbered from 1, hence i + 1: the first month column
                // reads Sum1.
                summaryTreeView.NodeControls.Add(new NodeTextBox() { DataPropertyName = "Sum" + (i + 1) });
            }
            // The model is set last, so the tree draws with the new columns.
            summaryTreeView.Model = incomeSummary;
        }

        private void summaryTreeView_DrawText(object sender, DrawEventArgs e)
        {
            SummaryItem summaryItem = e.Node as SummaryItem;
            // Positive rows are drawn green and negative ones red; zero keeps the default colour.
            if (summaryItem.GreaterThanZero())
            {
                e.TextColor = Color.Green;
            }
            else if (summaryItem.LessThanZero())
            {
                e.TextColor = Color.Red;
            }
        }

        #region Database files

        /// <summary>
        /// Creates the database file, with the sample items or without, and loads it.
        /// </summary>
        public bool CreateDatabase(string fileName, bool withSamples)
        {
            // The save dialog has already asked whether to overwrite the file.
            if (File.Exists(fileName))
            {
                // The old file is removed first, so the creation starts without its content.
                File.Delete(fileName);
            }

            bool created = withSamples ? DatabaseOperations.CreateSampleSQLiteDb(fileName) : DatabaseOperations.CreateEmptySQLiteDb(fileName);
            if (created)
            {
                // The file is loaded only when it was created; otherwise the source open before
                // stays.
                LoadDatabase(fileName);
            }
            return created;
        }

        /// <summary>
        /// Loads the database file once the password of its admin user, where it has one, is given.
        /// A wrong password or Cancel leaves the file that was open before.
        /// </summary>
        public bool OpenDatabase(string fileName)
        {
            UserData adminUser = new UserController(fileName).GetUserData("admin");
            if (adminUser == null)
            {
                // Without an admin user the file is not taken as this program's database, and
                // nothing changes.
                return false;
            }

            // An empty stored password means the file opens without a prompt.
            if (!string.IsNullOrEmpty(adminUser.Password))
            {
                string password = "";
                if (DialogResult.OK != TextInputBox.Show("Jelszó", "Az adatbázis jelszava:", ref password))
                {
                    return false;
                }
                if (password != adminUser.Password)
                {
                    MessageBox.Show("Hiba! Hibás jelszó.", "Hiba");
                    return false;
                }
            }

            LoadDatabase(fileName);
            return true;
        }

        private void LoadDatabase(string fileName)
        {
            // The file name is stored and saved before UpdateContent, which reads the source from
            // IncomeSettings.
            IncomeSettings.FileName = fileName;
            IncomeSettings.SaveSettings();
            UpdateContent();
        }

        /// <summary>
        /// Shows the file dialog with the filter and the offered file name; null when it is cancelled.
        /// </summary>
        private static string AskFileName(FileDialog fileDialog, string filter, string fileName = "")
        {
            // The callers pass a new dialog each time, so it is disposed here after use.
            using (fileDialog)
            {
                fileDialog.Filter = filter;
                fileDialog.FileName = fileName;
                return (DialogResult.OK == fileDialog.ShowDialog()) ? fileDialog.FileName : null;
            }
        }

        private void newDatabaseMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskFileName(new SaveFileDialog(), DatabaseFileFilter);
            if (fileName != null)
            {
                CreateDatabase(fileName, false);
            }
        }

        private void sampleDatabaseMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskFileName(new SaveFileDialog(), DatabaseFileFilter, IncomeConstants.SampleDatabaseName);
            if (fileName != null)
            {
                CreateDatabase(fileName, true);
            }
        }

        private void openMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskFileName(new OpenFileDialog(), DatabaseFileFilter);
            if (fileName != null)
            {
                OpenDatabase(fileName);
            }
        }

        private void exportMySqlMenuItem_Click(object sender, EventArgs e)
        {
            // The prefix is offered as "income", and the user may change it before it is passed
            // on.
            string tablePrefix = "income";
            if (DialogResult.OK == TextInputBox.Show("Exportálás MySQL-be", "A táblák neveinek előtagja:", ref tablePrefix))
            {
                string fileName = AskFileName(new SaveFileDialog(), SqlFileFilter);
                if (fileName != null)
                {
                    DatabaseOperations.ExportToMySQL(tablePrefix, fileName);
                }
            }
        }

        private void exportSQLiteMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskFileName(new SaveFileDialog(), SqlFileFilter);
            if (fileName != null)
            {
                DatabaseOperations.ExportToSQLite(fileName);
            }
        }

        #endregion

        #region Settings

        private void categoriesMenuItem_Click(object sender, EventArgs e)
        {
            using (CategoryView categoryView = new CategoryView())
            {
                categoryView.ShowDialog();
                // The content is reloaded only when the category dialog reports a change.
                if (categoryView.AnyModification)
                {
                    UpdateContent();
                }
            }
        }

        private void passwordMenuItem_Click(object sender, EventArgs e)
        {
            UserController userController = new UserController();
            UserData user = userController.GetUserData("admin");
            string password = "";
            // Nothing happens when there is no admin user. An empty entry is stored too, and
            // OpenDatabase then asks for no password.
            if (user != null && DialogResult.OK == TextInputBox.Show("Jelszó módosítása", "Az új jelszó:", ref password))
            {
                user.Password = password;
                userController.UpdateUserData(user.Id, user);
            }
        }

        private void showEmptyCategoriesMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked before Click runs, so this reads the new
            // state.
            IncomeSettings.ShowEmptyCategories = showEmptyCategoriesMenuItem.Checked;
            IncomeSettings.SaveSettings();
            UpdateContent();
        }

        private void webServiceMenuItem_Click(object sender, EventArgs e)
        {
            // The source is not saved here, but IncomeView_FormClosed calls SaveSettings when the
            // window closes.
            IncomeSettings.DbSource = webServiceMenuItem.Checked ? DbSourceType.RestApiDb : DbSourceType.LocalSQLiteDb;
            UpdateContent();
        }

        #endregion

        #region Items

        private void previousButton_Click(object sender, EventArgs e)
        {
            ShowPreviousInterval();
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            ShowNextInterval();
        }

        private void orderComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs once from the constructor too, and that gives the first load.
            UpdateContent();
        }

        private void searchTextBox_TextChanged(object sender, EventArgs e)
        {
            // The search only refilters the items already read, with no call to the source.
            UpdateItemList();
        }

        private void itemsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes pass through a state with nothing selected; those, and anything
            // but a single row, are ignored.
            if (itemsListView.SelectedItems.Count != 1)
            {
                return;
            }

            // The item is read again from the source by the Id of the row's tagged copy.
            selectedItem = databaseConnector.GetItem((itemsListView.SelectedItems[0].Tag as IncomeItem).Id);
            if (selectedItem != null)
            {
                datePicker.Value = selectedItem.Date;
                // The gross is shown in the current culture, the same one double.TryParse in
                // ReadInputs reads it with.
                grossTextBox.Text = selectedItem.Gross.ToString();
                noteTextBox.Text = selectedItem.Note;
                // The combo is cleared first, so a category that is not in it leaves nothing
                // selected.
                categoryComboBox.SelectedIndex = -1;
                foreach (KeyValuePair<long, string> category in categoryComboBox.Items)
                {
                    if (category.Key == selectedItem.CategoryNodeId)
                    {
                        categoryComboBox.SelectedItem = category;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the inputs into the item; an empty or non-numeric gross, or no category, is refused
        /// with a message and leaves the item as it was.
        /// </summary>
        private bool ReadInputs(IncomeItem incomeItem)
        {
            double gross;
            // The category is checked before the gross, and nothing is written to the item until
            // both pass.
            if (categoryComboBox.SelectedItem == null)
            {
                MessageBox.Show("Hiba! Nincs kategória kiválasztva.", "Hiba");
                return false;
            }
            if (!double.TryParse(grossTextBox.Text, out gross))
            {
                MessageBox.Show("Hiba! Az összeg nem szám.", "Hiba");
                return false;
            }

            // Only the date part is kept, and the time of day is dropped.
            incomeItem.Date = datePicker.Value.Date;
            incomeItem.CategoryNodeId = ((KeyValuePair<long, string>)categoryComboBox.SelectedItem).Key;
            incomeItem.Gross = gross;
            incomeItem.Note = noteTextBox.Text;
            return true;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            IncomeItem newItem = new IncomeItem();
            if (ReadInputs(newItem))
            {
                databaseConnector.AddItem(newItem);
                // The full refresh shows the new item in the list and in the summary.
                UpdateContent();
            }
        }

        private void modifyButton_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                // The edits go onto a clone, not onto selectedItem itself, and UpdateItem is keyed
                // by the clone's Id.
                IncomeItem changedItem = (IncomeItem)selectedItem.Clone();
                if (ReadInputs(changedItem))
                {
                    databaseConnector.UpdateItem(changedItem.Id, changedItem);
                    UpdateContent();
                }
            }
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (selectedItem != null)
            {
                // Only Yes deletes; the item stays selected otherwise.
                DialogResult result = MessageBox.Show("Biztosan törölni szeretnéd a kijelölt tételt?", "Törlés", MessageBoxButtons.YesNo);
                if (DialogResult.Yes == result)
                {
                    databaseConnector.DeleteItem(selectedItem.Id);
                    UpdateContent();
                }
            }
        }

        #endregion

        private void IncomeView_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Settings changed without a save, such as the data source, are written here.
            IncomeSettings.SaveSettings();
        }

        #region DESIGNER_PART

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires every event handler above. The two setting
        /// items use CheckOnClick, so their Checked state flips before their Click handlers run.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newDatabaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sampleDatabaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exportMySqlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportSQLiteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.categoriesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.passwordMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showEmptyCategoriesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webServiceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previousButton = new System.Windows.Forms.Button();
            this.yearLabel = new System.Windows.Forms.Label();
            this.nextButton = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.itemsTabPage = new System.Windows.Forms.TabPage();
            this.summaryTabPage = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.orderComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.itemsListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.datePicker = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.categoryComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.grossTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.noteTextBox = new System.Windows.Forms.TextBox();
            this.addButton = new System.Windows.Forms.Button();
            this.modifyButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.summaryTreeView = new Aga.Controls.Tree.TreeViewAdv();
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.itemsTabPage.SuspendLayout();
            this.summaryTabPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.settingsMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(900, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newDatabaseMenuItem,
            this.sampleDatabaseMenuItem,
            this.openMenuItem,
            this.toolStripSeparator1,
            this.exportMySqlMenuItem,
            this.exportSQLiteMenuItem});
            this.fileMenuItem.Name = "fileMenuItem";
            this.fileMenuItem.Text = "Fájl";
            // 
            // newDatabaseMenuItem
            // 
            this.newDatabaseMenuItem.Name = "newDatabaseMenuItem";
            this.newDatabaseMenuItem.Text = "Új adatbázis...";
            this.newDatabaseMenuItem.Click += new System.EventHandler(this.newDatabaseMenuItem_Click);
            // 
            // sampleDatabaseMenuItem
            // 
            this.sampleDatabaseMenuItem.Name = "sampleDatabaseMenuItem";
            this.sampleDatabaseMenuItem.Text = "Minta adatbázis...";
            this.sampleDatabaseMenuItem.Click += new System.EventHandler(this.sampleDatabaseMenuItem_Click);
            // 
            // openMenuItem
            // 
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.Text = "Megnyitás...";
            this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // exportMySqlMenuItem
            // 
            this.exportMySqlMenuItem.Name = "exportMySqlMenuItem";
            this.exportMySqlMenuItem.Text = "Exportálás MySQL-be...";
            this.exportMySqlMenuItem.Click += new System.EventHandler(this.exportMySqlMenuItem_Click);
            // 
            // exportSQLiteMenuItem
            // 
            this.exportSQLiteMenuItem.Name = "exportSQLiteMenuItem";
            this.exportSQLiteMenuItem.Text = "Exportálás SQLite-ba...";
            this.exportSQLiteMenuItem.Click += new System.EventHandler(this.exportSQLiteMenuItem_Click);
            // 
            // settingsMenuItem
            // 
            this.settingsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.categoriesMenuItem,
            this.passwordMenuItem,
            this.showEmptyCategoriesMenuItem,
            this.webServiceMenuItem});
            this.settingsMenuItem.Name = "settingsMenuItem";
            this.settingsMenuItem.Text = "Beállítások";
            // 
            // categoriesMenuItem
            // 
            this.categoriesMenuItem.Name = "categoriesMenuItem";
            this.categoriesMenuItem.Text = "Kategóriák...";
            this.categoriesMenuItem.Click += new System.EventHandler(this.categoriesMenuItem_Click);
            // 
            // passwordMenuItem
            // 
            this.passwordMenuItem.Name = "passwordMenuItem";
            this.passwordMenuItem.Text = "Jelszó módosítása...";
            this.passwordMenuItem.Click += new System.EventHandler(this.passwordMenuItem_Click);
            // 
            // showEmptyCategoriesMenuItem
            // 
            this.showEmptyCategoriesMenuItem.CheckOnClick = true;
            this.showEmptyCategoriesMenuItem.Name = "showEmptyCategoriesMenuItem";
            this.showEmptyCategoriesMenuItem.Text = "Üres kategóriák mutatása";
            this.showEmptyCategoriesMenuItem.Click += new System.EventHandler(this.showEmptyCategoriesMenuItem_Click);
            // 
            // webServiceMenuItem
            // 
            this.webServiceMenuItem.CheckOnClick = true;
            this.webServiceMenuItem.Name = "webServiceMenuItem";
            this.webServiceMenuItem.Text = "Webszolgáltatás";
            this.webServiceMenuItem.Click += new System.EventHandler(this.webServiceMenuItem_Click);
            // 
            // previousButton
            // 
            this.previousButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.previousButton.Location = new System.Drawing.Point(12, 32);
            this.previousButton.Name = "previousButton";
            this.previousButton.Size = new System.Drawing.Size(30, 23);
            this.previousButton.TabIndex = 1;
            this.previousButton.Text = "<";
            this.previousButton.UseVisualStyleBackColor = true;
            this.previousButton.Click += new System.EventHandler(this.previousButton_Click);
            // 
            // yearLabel
            // 
            this.yearLabel.Location = new System.Drawing.Point(48, 32);
            this.yearLabel.Name = "yearLabel";
            this.yearLabel.Size = new System.Drawing.Size(60, 23);
            this.yearLabel.TabIndex = 2;
            this.yearLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // nextButton
            // 
            this.nextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextButton.Location = new System.Drawing.Point(114, 32);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(30, 23);
            this.nextButton.TabIndex = 3;
            this.nextButton.Text = ">";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.itemsTabPage);
            this.tabControl1.Controls.Add(this.summaryTabPage);
            this.tabControl1.Location = new System.Drawing.Point(12, 62);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(876, 526);
            this.tabControl1.TabIndex = 4;
            // 
            // itemsTabPage
            // 
            this.itemsTabPage.Controls.Add(this.label1);
            this.itemsTabPage.Controls.Add(this.orderComboBox);
            this.itemsTabPage.Controls.Add(this.label2);
            this.itemsTabPage.Controls.Add(this.searchTextBox);
            this.itemsTabPage.Controls.Add(this.itemsListView);
            this.itemsTabPage.Controls.Add(this.groupBox1);
            this.itemsTabPage.Location = new System.Drawing.Point(4, 22);
            this.itemsTabPage.Name = "itemsTabPage";
            this.itemsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.itemsTabPage.Size = new System.Drawing.Size(868, 500);
            this.itemsTabPage.TabIndex = 0;
            this.itemsTabPage.Text = "Tételek";
            this.itemsTabPage.UseVisualStyleBackColor = true;
            // 
            // summaryTabPage
            // 
            this.summaryTabPage.Controls.Add(this.summaryTreeView);
            this.summaryTabPage.Location = new System.Drawing.Point(4, 22);
            this.summaryTabPage.Name = "summaryTabPage";
            this.summaryTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.summaryTabPage.Size = new System.Drawing.Size(868, 500);
            this.summaryTabPage.TabIndex = 1;
            this.summaryTabPage.Text = "Összesítő";
            this.summaryTabPage.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Rendezés:";
            // 
            // orderComboBox
            // 
            this.orderComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.orderComboBox.Items.AddRange(new object[] {
            "Dátum",
            "Kategória",
            "Összeg",
            "Rögzítés ideje"});
            this.orderComboBox.Location = new System.Drawing.Point(76, 6);
            this.orderComboBox.Name = "orderComboBox";
            this.orderComboBox.Size = new System.Drawing.Size(140, 21);
            this.orderComboBox.TabIndex = 1;
            this.orderComboBox.SelectedIndexChanged += new System.EventHandler(this.orderComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(236, 9);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Keresés:";
            // 
            // searchTextBox
            // 
            this.searchTextBox.Location = new System.Drawing.Point(296, 6);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(200, 20);
            this.searchTextBox.TabIndex = 3;
            this.searchTextBox.TextChanged += new System.EventHandler(this.searchTextBox_TextChanged);
            // 
            // itemsListView
            // 
            this.itemsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.itemsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.itemsListView.FullRowSelect = true;
            this.itemsListView.HideSelection = false;
            this.itemsListView.Location = new System.Drawing.Point(6, 33);
            this.itemsListView.MultiSelect = false;
            this.itemsListView.Name = "itemsListView";
            this.itemsListView.Size = new System.Drawing.Size(856, 355);
            this.itemsListView.TabIndex = 4;
            this.itemsListView.UseCompatibleStateImageBehavior = false;
            this.itemsListView.View = System.Windows.Forms.View.Details;
            this.itemsListView.SelectedIndexChanged += new System.EventHandler(this.itemsListView_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Dátum";
            this.columnHeader1.Width = 90;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Kategória";
            this.columnHeader2.Width = 220;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Összeg";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader3.Width = 100;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Megjegyzés";
            this.columnHeader4.Width = 260;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Rögzítés ideje";
            this.columnHeader5.Width = 140;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.datePicker);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.categoryComboBox);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.grossTextBox);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.noteTextBox);
            this.groupBox1.Controls.Add(this.addButton);
            this.groupBox1.Controls.Add(this.modifyButton);
            this.groupBox1.Controls.Add(this.deleteButton);
            this.groupBox1.Location = new System.Drawing.Point(6, 394);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(856, 100);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Tétel";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 22);
            this.label3.Name = "label3";
            this.label3.TabIndex = 0;
            this.label3.Text = "Dátum:";
            // 
            // datePicker
            // 
            this.datePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.datePicker.Location = new System.Drawing.Point(12, 40);
            this.datePicker.Name = "datePicker";
            this.datePicker.Size = new System.Drawing.Size(140, 20);
            this.datePicker.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(162, 22);
            this.label4.Name = "label4";
            this.label4.TabIndex = 2;
            this.label4.Text = "Kategória:";
            // 
            // categoryComboBox
            // 
            this.categoryComboBox.DisplayMember = "Value";
            this.categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.categoryComboBox.Location = new System.Drawing.Point(162, 40);
            this.categoryComboBox.Name = "categoryComboBox";
            this.categoryComboBox.Size = new System.Drawing.Size(220, 21);
            this.categoryComboBox.Sorted = false;
            this.categoryComboBox.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(392, 22);
            this.label5.Name = "label5";
            this.label5.TabIndex = 4;
            this.label5.Text = "Összeg:";
            // 
            // grossTextBox
            // 
            this.grossTextBox.Location = new System.Drawing.Point(392, 40);
            this.grossTextBox.Name = "grossTextBox";
            this.grossTextBox.Size = new System.Drawing.Size(100, 20);
            this.grossTextBox.TabIndex = 5;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(502, 22);
            this.label6.Name = "label6";
            this.label6.TabIndex = 6;
            this.label6.Text = "Megjegyzés:";
            // 
            // noteTextBox
            // 
            this.noteTextBox.Location = new System.Drawing.Point(502, 40);
            this.noteTextBox.Name = "noteTextBox";
            this.noteTextBox.Size = new System.Drawing.Size(340, 20);
            this.noteTextBox.TabIndex = 7;
            // 
            // addButton
            // 
            this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addButton.Location = new System.Drawing.Point(556, 68);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(90, 23);
            this.addButton.TabIndex = 8;
            this.addButton.Text = "Hozzáadás";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // modifyButton
            // 
            this.modifyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.modifyButton.Location = new System.Drawing.Point(654, 68);
            this.modifyButton.Name = "modifyButton";
            this.modifyButton.Size = new System.Drawing.Size(90, 23);
            this.modifyButton.TabIndex = 9;
            this.modifyButton.Text = "Módosítás";
            this.modifyButton.UseVisualStyleBackColor = true;
            this.modifyButton.Click += new System.EventHandler(this.modifyButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteButton.Location = new System.Drawing.Point(752, 68);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(90, 23);
            this.deleteButton.TabIndex = 10;
            this.deleteButton.Text = "Törlés";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // summaryTreeView
            // 
            this.summaryTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summaryTreeView.Name = "summaryTreeView";
            this.summaryTreeView.TabIndex = 0;
            this.summaryTreeView.DrawText += new System.EventHandler<Aga.Controls.Tree.DrawEventArgs>(this.summaryTreeView_DrawText);
            // 
            // IncomeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.previousButton);
            this.Controls.Add(this.yearLabel);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "IncomeView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bevétel elemző";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.IncomeView_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.itemsTabPage.ResumeLayout(false);
            this.itemsTabPage.PerformLayout();
            this.summaryTabPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
