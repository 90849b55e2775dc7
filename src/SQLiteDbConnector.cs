/*
 * Implements DatabaseConnector against a local SQLite file through SQLiteDatabase, mapping rows of
 * the items, categorynodes and users tables to IncomeItem, CategoryNodeItem and UserData. Each
 * method catches its own errors, shows a message naming the method and the failing query or item,
 * and returns an empty list, null, 0 or false rather than rethrowing. Since Insert returns only a
 * bool, new rows get their id by querying the inserted data back. Category names are checked for
 * uniqueness within a parent before each add and update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace IncomeAnalyzer
{
    public class SQLiteDbConnector : DatabaseConnector
    {
        /// <summary>
        /// Stays null if construction failed. Each later call then fails inside its own try block
        /// and reports through a message box.
        /// </summary>
        SQLiteDatabase sqLiteDatabase;

        public SQLiteDbConnector()
        {
            try
            {
                this.sqLiteDatabase = new SQLiteDatabase();
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::SQLiteDbConnector() The following error has occurred: " + e.Message);
            }
        }
        public SQLiteDbConnector(String fileName)
        {
            try
            {
                this.sqLiteDatabase = new SQLiteDatabase(fileName);
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::SQLiteDbConnector(" + fileName + ") The following error has occurred: " + e.Message);
            }
        }

        /// <summary>
        /// Appends WHERE and ORDER BY only for non-empty clauses, inserting them as raw SQL text;
        /// ("source = '3'", "date") adds " WHERE source = '3' ORDER BY date". A null clause is not
        /// equal to "", so it appends the bare keyword.
        /// </summary>
        public List<IncomeItem> SelectItems(string whereClause, string orderByClause)
        {
            List<IncomeItem> incomeItems = new List<IncomeItem>();
            string itemQuery = 
                " SELECT itemid, source,         gross, note, enteredat, date " +
                " FROM items ";
            if ("" != whereClause)
            {
                itemQuery += " WHERE " + whereClause;
            }
            if ("" != orderByClause)
            {
                itemQuery += " ORDER BY " + orderByClause;
            }
            try
            {
                DataTable dtInputData = sqLiteDatabase.GetDataTable(itemQuery);
                foreach (DataRow dr in dtInputData.Rows)
                {
                    IncomeItem item = new IncomeItem(dr);
                    incomeItems.Add(item);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::SelectItems() Exception occured! itemQuery = " + itemQuery + " Exception Text = " + e.ToString());
            }

            return incomeItems;
        }

        /// <summary>
        /// The id is quoted as text in the query. An empty result shows a message and returns null,
        /// and so does any exception.
        /// </summary>
        public IncomeItem GetItem(long getId)
        {
            IncomeItem item = null;
            string itemQuery = 
                " SELECT itemid, source,         gross, note, enteredat, date " +
                " FROM items " +
                " WHERE " +
                "     itemid = '" + getId + "'";

            try
            {
                DataTable dtInputData = sqLiteDatabase.GetDataTable(itemQuery);
                if (dtInputData.Rows.Count > 0)
                {
                    item = new IncomeItem(dtInputData.Rows[0]);
                }
                else
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::GetItem() Resulted item set is empty! getId = " + getId.ToString());

                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::GetItem() Exception occured! getId = " + getId.ToString() + " Exception Text = " + e.ToString());
            }

            return item;
        }

        /// <summary>
        /// Stamps EnteredAt, inserts the row, then reads it back by matching enteredat to learn the
        /// new itemid. A return of 0 means the insert or the read-back failed.
        /// </summary>
        public long AddItem(IncomeItem addItem)
        {
            long newIncomeItemId = 0;
            try
            {
                addItem.EnteredAt = DateTime.Now;
                bool resultAddItem = sqLiteDatabase.Insert("items", addItem.ToDictionaryWithoutId());
                if (!resultAddItem)
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::AddItem() Unable to add item! details: " + addItem.ToString());
                    return 0;
                }
                // The lookup depends on ToDictionaryWithoutId producing the same enteredat text
                // that was inserted. If several rows share that timestamp, the first one returned
                // is used.
                string getAddedItemSql =
                " SELECT itemid, source,         gross, note, enteredat, date " +
                " FROM items " +
                " WHERE " +
                "     enteredat = '" + addItem.ToDictionaryWithoutId()["enteredat"] + "'";
                DataTable dtInputData = sqLiteDatabase.GetDataTable(getAddedItemSql);
                if (dtInputData.Rows.Count > 0)
                {
                    IncomeItem newIncomeItem = new IncomeItem(dtInputData.Rows[0]);
                    newIncomeItemId = newIncomeItem.Id;
                }
                else
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::AddItem() Inserted item not found! details: " + addItem.ToString());
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::AddItem() Exception occured! details: " + addItem.ToString() + " Exception Text = " + e.ToString());
            }

            return newIncomeItemId;
        }
        /// <summary>
        /// Overwrites every column from ToDictionaryWithoutId on the row whose itemid equals
        /// newItem.Id. A missing row updates nothing and is not reported, because only exceptions
        /// make Update return false.
        /// </summary>
        public void UpdateItem(long itemId, IncomeItem newItem)
        {
            try
            {
                bool resultUpdateItem = sqLiteDatabase.Update("items", newItem.ToDictionaryWithoutId(), " itemid='" + newItem.Id.ToString() + "' ");
                if (!resultUpdateItem)
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::UpdateItem() Unable to update item! details: " + newItem.ToString());
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::UpdateItem() Exception occured! details: " + newItem.ToString() + " Exception Text = " + e.ToString());
            }
        }

        /// <summary>
        /// Deleting an id that doesn't exist affects no rows and is not reported, since only
        /// exceptions make Delete return false.
        /// </summary>
        public void DeleteItem(long deleteId)
        {
            try
            {
                bool resultDeleteItem = sqLiteDatabase.Delete("items", " itemid = '" + deleteId + "' ");
                if (!resultDeleteItem)
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::DeleteItem() Unable to delete item! deleteId = " + deleteId.ToString());
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::DeleteItem() Exception occured! deleteId = " + deleteId.ToString() + " Exception Text = " + e.ToString());
            }
        }

        /// <summary>
        /// SELECT * leaves the column mapping to CategoryNodeItem's DataRow constructor, and rows
        /// come back sorted by name.
        /// </summary>
        public List<CategoryNodeItem> GetCategoryList()
        {
            List<CategoryNodeItem> categoryNodes = new List<CategoryNodeItem>();
            string categoryNodesQuery =
                " SELECT * " +
                " FROM categorynodes " +
                " ORDER BY categorynodename ";
            try
            {
                DataTable dtInputData = sqLiteDatabase.GetDataTable(categoryNodesQuery);
                foreach (DataRow dr in dtInputData.Rows)
                {
                    CategoryNodeItem categoryNodeItem = new CategoryNodeItem(dr);
                    categoryNodes.Add(categoryNodeItem);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::GetCategoryList() Exception occured! categoryNodesQuery = " + categoryNodesQuery + " Exception Text = " + e.ToString());
            }

            return categoryNodes;
        }

        /// <summary>
        /// Rejects a duplicate name under the same parent before inserting, passing 0 so only a row
        /// with id 0 would be excluded from the check. Returns 0 for a duplicate or any failure,
        /// otherwise the id read back by name and parent.
        /// </summary>
        public long AddCategoryNode(CategoryNodeItem addCategoryNode)
        {
            long newCategoryNodeId = 0;
            try
            {
                if (SameCategoryExists(addCategoryNode, 0))
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::AddCategoryNode() Category with this name already exist! details: " + addCategoryNode.ToString());
                    return 0;
                }
                bool resultAddCategoryNode = sqLiteDatabase.Insert("categorynodes", addCategoryNode.ToDictionaryWithoutId());
                if (!resultAddCategoryNode)
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::AddCategoryNode() Unable to add categorynode! details: " + addCategoryNode.ToString());
                    return 0;
                }
                // Reads the new row back using the same name and parent text that was inserted.
                // The check above rejected any earlier match, so the first row is taken as the new
                // one.
                string getAddedCategoryNodeSql =
                " SELECT * FROM categorynodes WHERE  categorynodename = @categorynodename " +
                " AND  parentid = @parentid ";
                Dictionary<String, String> getAddedCategoryNodeParameters = new Dictionary<String, String>();
                getAddedCategoryNodeParameters.Add("@categorynodename", addCategoryNode.ToDictionaryWithoutId()["categorynodename"]);
                getAddedCategoryNodeParameters.Add("@parentid", addCategoryNode.ToDictionaryWithoutId()["parentid"]);
                DataTable dtInputData = sqLiteDatabase.GetDataTable(getAddedCategoryNodeSql, getAddedCategoryNodeParameters);
                if (dtInputData.Rows.Count > 0)
                {
                    CategoryNodeItem newCategoryNodeItem = new CategoryNodeItem(dtInputData.Rows[0]);
                    newCategoryNodeId = newCategoryNodeItem.Id;
                }
                else
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::AddCategoryNode() Inserted categorynode not found! details: " + addCategoryNode.ToString());
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::AddCategoryNode() Exception occured! details: " + addCategoryNode.ToString() + " Exception Text = " + e.ToString());
            }

            return newCategoryNodeId;
        }
        /// <summary>
        /// Passes the node's own id to the duplicate check, so keeping its current name doesn't
        /// count as a clash. A real clash cancels the update with a message.
        /// </summary>
        public void UpdateCategoryNode(long categoryNodeId, CategoryNodeItem newCategoryNode)
        {
            try
            {
                //before update we check if other categorynodes have the same name 
                if (SameCategoryExists(newCategoryNode, categoryNodeId))
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::AddCategoryNode() Category with this name already exist! details: " + newCategoryNode.ToString());
                    return;
                }
                bool resultUpdateCategoryNode = sqLiteDatabase.Update("categorynodes", newCategoryNode.ToDictionaryWithoutId(), " categorynodeid='" + categoryNodeId.ToString() + "' ");
                if (!resultUpdateCategoryNode)
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::UpdateCategoryNode() Unable to update categorynode! details: " + newCategoryNode.ToString());
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::UpdateCategoryNode() Exception occured! details: " + newCategoryNode.ToString() + " Exception Text = " + e.ToString());
            }
        }

        /// <summary>
        /// This method makes no usage check of its own; IsCategoryNodeUsed provides one.
        /// </summary>
        public void DeleteCategoryNode(long deleteId)
        {
            try
            {
                bool resultDeleteCategoryNode = sqLiteDatabase.Delete("categorynodes", " categorynodeid = '" + deleteId + "' ");
                if (!resultDeleteCategoryNode)
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::DeleteCategoryNode() Unable to delete categorynode! deleteId = " + deleteId.ToString());
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::DeleteCategoryNode() Exception occured! deleteId = " + deleteId.ToString() + " Exception Text = " + e.ToString());
            }
        }

        /// <summary>
        /// A category counts as used when any item's source column equals its id, compared with the
        /// id's text.
        /// </summary>
        public bool IsCategoryNodeUsed(long categoryNodeId)
        {
            return DependencyChecker("items", "source", categoryNodeId.ToString());
        }

        /// <summary>
        /// True when another node under the same parent has this name; ownCategoryNodeId is
        /// excluded so a node never clashes with itself. On a query error it shows a message and
        /// returns false, which lets the add or update go ahead.
        /// </summary>
        private bool SameCategoryExists(CategoryNodeItem categoryNodeItem, long ownCategoryNodeId)
        {
            bool returnCode = false;
            string categoryNodeCheckQuery =
               @" 
               SELECT * FROM categorynodes 
               WHERE categorynodename = @categorynodename 
                 AND parentid = '" + categoryNodeItem.ParentId + @"'
                 AND categorynodeid <> @categorynodeid
            ";
            Dictionary<String, String> categoryNodeCheckParameters = new Dictionary<String, String>();
            categoryNodeCheckParameters.Add("@categorynodename", categoryNodeItem.Name);
            categoryNodeCheckParameters.Add("@categorynodeid", ownCategoryNodeId.ToString());

            try
            {
                DataTable dtInputData = sqLiteDatabase.GetDataTable(categoryNodeCheckQuery, categoryNodeCheckParameters);
                if (dtInputData.Rows.Count > 0)
                {
                    returnCode = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::SameCategoryExists() Exception occured when checking existance! categoryNodeCheckQuery = " + categoryNodeCheckQuery + " Exception Text = " + e.ToString());
            }

            return returnCode;
        }

        /// <summary>
        /// Returns every user row sorted by username, each mapped through UserData's DataRow
        /// constructor.
        /// </summary>
        public List<UserData> SelectUsers()
        {
            List<UserData> users = new List<UserData>();
            string userQuery =
                " SELECT *" +
                " FROM users " +
                " ORDER BY username ";
            try
            {
                DataTable dtInputData = sqLiteDatabase.GetDataTable(userQuery);
                foreach (DataRow dr in dtInputData.Rows)
                {
                    UserData userData = new UserData(dr);
                    users.Add(userData);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::SelectUsers() Exception occured! userQuery = " + userQuery + " Exception Text = " + e.ToString());
            }

            return users;
        }

        /// <summary>
        /// LIMIT 0, 1 returns at most the first match. An unknown name shows a message and returns
        /// null.
        /// </summary>
        public UserData GetUserData(string userName)
        {
            UserData userData = null;
            string userQuery =
                " SELECT * " +
                " FROM users" +
                " WHERE username = @username " +
                " LIMIT 0, 1";
            Dictionary<String, String> userParameters = new Dictionary<String, String>();
            userParameters.Add("@username", userName);

            try
            {
                DataTable dtInputData = sqLiteDatabase.GetDataTable(userQuery, userParameters);
                if (dtInputData.Rows.Count > 0)
                {
                    userData = new UserData(dtInputData.Rows[0]);
                }
                else
                {
                    MessageBox.Show("Internal Error: SQLiteDbConnector::GetUserData() Resulted UserData set is empty! userName = " + userName.ToString());

                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::GetUserData() Exception occured! userName = " + userName.ToString() + " Exception Text = " + e.ToString());
            }

            return userData;
        }

        /// <summary>
        /// Writes all fields from ToDictionaryWithoutId to the row with the given userId.
        /// </summary>
        public void UpdateUserData(long userId, UserData userData)
        {
            try
            {
                bool resultUpdateUserData = sqLiteDatabase.Update("users", userData.ToDictionaryWithoutId(), " userid='" + userId.ToString() + "' ");
                if (!resultUpdateUserData)
                {
                    MessageBox.Show("Internal Error: UpdateUserData::UpdateUserData() Unable to update user! details: " + userData.ToString());
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: UpdateUserData::UpdateUserData() Exception occured! details: " + userData.ToString() + " Exception Text = " + e.ToString());
            }
        }

        /// <summary>
        /// Table and column names enter the SQL as text, and only the value is a parameter. Returns
        /// true when at least one row matches, and false on no match or on error, so a failed query
        /// reads as not used.
        /// </summary>
        public bool DependencyChecker(string tableName, string columnName, string value)
        { 
            bool returnCode = false;
            string dependencyQuery =
                " SELECT * " +
                " FROM " + tableName +
                "  WHERE " + columnName + " = @value ";
            Dictionary<String, String> dependencyParameters = new Dictionary<String, String>();
            dependencyParameters.Add("@value", value);

            try
            {
                DataTable dtInputData = sqLiteDatabase.GetDataTable(dependencyQuery, dependencyParameters);
                if (dtInputData.Rows.Count > 0)
                {
                    returnCode = true;
                }
                else
                {
                    returnCode = false;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::DependencyChecker() Exception occured! dependencyQuery = " + dependencyQuery + " Exception Text = " + e.ToString());
            }

            return returnCode;
        }

        /// <summary>
        /// Groups item gross by source, so each source appears once and Dictionary.Add cannot
        /// collide. Rows (3, 10), (3, 5), (4, 2) give {3: 15, 4: 2}.
        /// </summary>
        public Dictionary<long, double> GetSummary(string whereClause)
        {
            Dictionary<long, double> summaryList = new Dictionary<long, double>();
            string summaryQuery =
               " SELECT source, SUM(gross) AS grossSum " +
               " FROM items "
                ;
            if ("" != whereClause)
            {
                summaryQuery += " WHERE " + whereClause;
            }
            summaryQuery +=
                " GROUP BY source " +
                " ORDER BY source "
                ;

            try
            {
                DataTable dtIncomeData = sqLiteDatabase.GetDataTable(summaryQuery);
                foreach (DataRow drIncome in dtIncomeData.Rows)
                {
                    long iSource = Int64.Parse(drIncome["source"].ToString());
                    // Converts the value to text and parses it back using the same culture both
                    // ways, so the decimal separator survives whatever the user's locale.
                    double fGrossSum = Double.Parse(Convert.ToString(drIncome["grossSum"], IncomeConstants.AmericanCultureInfo), IncomeConstants.AmericanCultureInfo);
                    summaryList.Add(iSource, fGrossSum);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::GetCategoryNodeSummary() Exception occured! summaryQuery = " + summaryQuery + " Exception Text = " + e.ToString());
            }

            return summaryList;
        }

        /// <summary>
        /// SUM over no matching rows yields one row with a NULL grossSum, whose text is empty, so
        /// the check below leaves the total at 0.
        /// </summary>
        public double GetTotalNet(string whereClause)
        {
            double totalNet = 0;
            string summaryQuery =
               " SELECT SUM(gross) AS grossSum " +
               " FROM items "
                ;
            if ("" != whereClause)
            {
                summaryQuery += " WHERE " + whereClause;
            }

            try
            {
                DataTable dtIncomeData = sqLiteDatabase.GetDataTable(summaryQuery);
                foreach (DataRow drIncome in dtIncomeData.Rows)
                {
                    if ("" != drIncome["grossSum"].ToString())
                    {
                        totalNet = Double.Parse(Convert.ToString(drIncome["grossSum"], IncomeConstants.AmericanCultureInfo), IncomeConstants.AmericanCultureInfo);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: SQLiteDbConnector::GetTotalNet() Exception occured! summaryQuery = " + summaryQuery + " Exception Text = " + e.ToString());
            }

            return totalNet;
        }
    }
}
