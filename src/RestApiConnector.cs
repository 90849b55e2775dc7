/*
 * Implements the DatabaseConnector operations over HTTP instead of a local database. Each method
 * builds a URL from IncomeConstants parts, sends a GET or a POST of string field pairs through
 * IncomeWebConnector, and casts the returned object to the type it asked for. A null response
 * marks failure, after which the private helpers or the add methods fetch IncomeWebConnector's
 * last error and show it in a message box. Query failures reach callers as an empty list, null, -1
 * or 0. Filter and sort text is forwarded as raw clauses for the server to apply.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace IncomeAnalyzer
{
    public class RestApiConnector : DatabaseConnector
    {


        /// <summary>
        /// Sends the clauses as the where_clause and order_by_clause form fields. A failed request,
        /// or a response that isn't a List&lt;IncomeItem&gt;, yields an empty list, so callers can
        /// iterate without null checks.
        /// </summary>
        public List<IncomeItem> SelectItems(string whereClause, string orderByClause)
        {
            List<IncomeItem> incomeItems = new List<IncomeItem>();
            string itemsAddress = IncomeConstants.AnalyzerWebAddress + IncomeConstants.ItemsAddress;
            Dictionary<string, string> fieldValuePairs = new Dictionary<string, string>();
            fieldValuePairs.Add("where_clause", whereClause);
            fieldValuePairs.Add("order_by_clause", orderByClause);
            Object listResponse = RunPostRequestAndShowErrors(itemsAddress, fieldValuePairs, typeof(List<IncomeItem>));
            if (listResponse != null)
            {
                List<IncomeItem> incomeItemList = listResponse as List<IncomeItem>;
                if(incomeItemList != null)
                {
                    incomeItems = incomeItemList;
                }

            }
            return incomeItems;
        }

        /// <summary>
        /// Issues a GET to ItemsAddress + "/" + id, so id 42 ends the path with "/42". Returns null
        /// when the request fails or the response isn't an IncomeItem.
        /// </summary>
        public IncomeItem GetItem(long getId)
        {
            IncomeItem incomeItem = null;
            string getUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.ItemsAddress + "/" + getId;
            Object receivedResponse = RunGetRequestAndShowErrors(getUrl, typeof(IncomeItem));
            if (receivedResponse != null)
            {
                IncomeItem receivedItem = receivedResponse as IncomeItem;
                if (receivedItem != null)
                {
                    incomeItem = receivedItem;
                }

            }

            return incomeItem;

        }
        
        /// <summary>
        /// Stamps EnteredAt before serializing so the server receives the entry time. Posts the
        /// fields without the id and reads the new id from the item the server returns; -1 signals
        /// failure.
        /// </summary>
        public long AddItem(IncomeItem addItem)
        {
            long newIncomeItemId = -1;
            addItem.EnteredAt = DateTime.Now;
            Dictionary<string, string> fieldValuePairs = addItem.ToDictionaryWithoutId();
            string addItemUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.ItemsAddress + IncomeConstants.AddAddress;
            // Unlike the helpers, this path builds its own error text, which includes the item
            // being added.
            Object receivedResponse = IncomeWebConnector.PostWebResponse(addItemUrl, fieldValuePairs, typeof(IncomeItem));
            if (receivedResponse != null)
            {
                IncomeItem receivedIncomeItem = receivedResponse as IncomeItem;
                newIncomeItemId = receivedIncomeItem.Id;
            }
            else
            {
                
                string ex = IncomeWebConnector.GetLastError();
                MessageBox.Show("Internal Error: RestApiConnector::AddItem() Inserted item not found! details: " + addItem.ToString() + " Exception Text = " + ex);
            }


            return newIncomeItemId;
        }
        /// <summary>
        /// Posts the full field set to items/{id}{EditAddress}. The response is requested as
        /// IncomeItem but discarded, so the only sign of failure is the helper's message box.
        /// </summary>
        public void UpdateItem(long itemId, IncomeItem newItem)
        {
            Dictionary<string, string> fieldValuePairs = newItem.ToDictionaryWithoutId();
            string updateItemUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.ItemsAddress + "/" + itemId + IncomeConstants.EditAddress;
            RunPostRequestAndShowErrors(updateItemUrl, fieldValuePairs, typeof(IncomeItem));
        }

        /// <summary>
        /// Posts an empty form to the delete URL; the id travels only in the path.
        /// </summary>
        public void DeleteItem(long deleteId)
        {
            string deleteItemUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.ItemsAddress + "/" + deleteId + IncomeConstants.DeleteAddress;
            RunPostRequestAndShowErrors(deleteItemUrl, new Dictionary<string, string>(), typeof(IncomeItem));
        }

        /// <summary>
        /// Follows the same GET-and-fallback pattern as SelectItems, giving an empty list on any
        /// failure.
        /// </summary>
        public List<CategoryNodeItem> GetCategoryList()
        {
            List<CategoryNodeItem> categoryNodes = new List<CategoryNodeItem>();
            string categoryNodesUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.CategoryNodesAddress;
            Object receivedResponse = RunGetRequestAndShowErrors(categoryNodesUrl, typeof(List<CategoryNodeItem>));
            if (receivedResponse != null)
            {
                List<CategoryNodeItem> categoryNodeItemList = receivedResponse as List<CategoryNodeItem>;
                if (categoryNodeItemList != null)
                {
                    categoryNodes = categoryNodeItemList;
                }

            }
            return categoryNodes;
        }

        /// <summary>
        /// Mirrors AddItem for category nodes: -1 on failure, otherwise the id from the returned
        /// node. No duplicate-name check is made here, unlike the SQLite connector.
        /// </summary>
        public long AddCategoryNode(CategoryNodeItem addCategoryNode)
        {
            long newCategoryNodeId = -1;
            Dictionary<string, string> fieldValuePairs = addCategoryNode.ToDictionaryWithoutId();
            string addCategoryNodeUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.CategoryNodesAddress + IncomeConstants.AddAddress;
            Object receivedResponse = IncomeWebConnector.PostWebResponse(addCategoryNodeUrl, fieldValuePairs, typeof(CategoryNodeItem));
            if (receivedResponse != null)
            {
                CategoryNodeItem receivedCategoryNodeItem = receivedResponse as CategoryNodeItem;
                newCategoryNodeId = receivedCategoryNodeItem.Id;
            }
            else
            {

                string ex = IncomeWebConnector.GetLastError();
                MessageBox.Show("Internal Error: RestApiConnector::AddCategoryNode() Inserted category node not found! details: " + addCategoryNode.ToString() + " Exception Text = " + ex);
            }


            return newCategoryNodeId;
        }

        public void UpdateCategoryNode(long categoryNodeId, CategoryNodeItem newCategoryNode)
        {
            Dictionary<string, string> fieldValuePairs = newCategoryNode.ToDictionaryWithoutId();
            string updateCategoryNodeUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.CategoryNodesAddress + "/" + categoryNodeId + IncomeConstants.EditAddress;
            RunPostRequestAndShowErrors(updateCategoryNodeUrl, fieldValuePairs, typeof(CategoryNodeItem));
        }

        public void DeleteCategoryNode(long deleteId)
        {
            string deleteCategoryNodeUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.CategoryNodesAddress + "/" + deleteId + IncomeConstants.DeleteAddress;
            RunPostRequestAndShowErrors(deleteCategoryNodeUrl, new Dictionary<string, string>(), typeof(CategoryNodeItem));
        }

        public bool IsCategoryNodeUsed(long categoryNodeId)
        {

            return false;
        }

        public List<UserData> SelectUsers()
        {
            List<UserData> users = new List<UserData>();
            string usersUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.UsersAddress;
            Object receivedResponse = RunGetRequestAndShowErrors(usersUrl, typeof(List<UserData>));
            if (receivedResponse != null)
            {
                List<UserData> userList = receivedResponse as List<UserData>;
                if (userList != null)
                {
                    users = userList;
                }

            }
            return users;
        }

        /// <summary>
        /// Fetches every user and scans for an exact, case-sensitive name match. There is no early
        /// exit, so if several users share a name the last one wins. Null means no user matched or
        /// the request failed.
        /// </summary>
        public UserData GetUserData(string userName)
        {
            UserData userData = null;
            foreach (UserData user in SelectUsers())
            {
                if (user.Name == userName)
                {
                    userData = user;
                }
            }
            return userData;
        }

        public void UpdateUserData(long userId, UserData userData)
        {
            throw new NotSupportedException();
        }

        public bool DependencyChecker(string tableName, string columnName, string value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Posts the filter and turns the returned source/grossSum rows into a source-to-sum map,
        /// so [{source:3, grossSum:120.5}] becomes {3: 120.5}. Dictionary.Add throws
        /// ArgumentException if the server returns the same source twice.
        /// </summary>
        public Dictionary<long, double> GetSummary(string whereClause)
        {
            Dictionary<long, double> summaryList = new Dictionary<long, double>();
            Dictionary<string, string> fieldValuePairs = new Dictionary<string, string>();
            fieldValuePairs.Add("where_clause", whereClause);

            string summariesUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.SummariesAddress;
            Object listResponse = RunPostRequestAndShowErrors(summariesUrl, fieldValuePairs, typeof(List<SummaryItemFromJson>));
            if (listResponse != null)
            {
                List<SummaryItemFromJson> jsonSummaryItems = listResponse as List<SummaryItemFromJson>;
                if (jsonSummaryItems != null)
                {
                    foreach (SummaryItemFromJson jsonSummaryItem in jsonSummaryItems)
                    {
                        summaryList.Add(jsonSummaryItem.Source, jsonSummaryItem.Gross);
                    }
                }
            }

            return summaryList;
        }

        /// <summary>
        /// Reuses SummaryItemFromJson for a single object whose grossSum holds the total. A failed
        /// request returns 0, which looks the same as a real zero total.
        /// </summary>
        public double GetTotalNet(String whereClause)
        {
            double totalNet = 0;
            Dictionary<string, string> fieldValuePairs = new Dictionary<string, string>();
            fieldValuePairs.Add("where_clause", whereClause);
            string totalNetUrl = IncomeConstants.AnalyzerWebAddress + IncomeConstants.TotalNetAddress;
            Object summaryResponse = RunPostRequestAndShowErrors(totalNetUrl, fieldValuePairs, typeof(SummaryItemFromJson));
            if (summaryResponse != null)
            {
                SummaryItemFromJson totalNetItem = summaryResponse as SummaryItemFromJson;
                if (totalNetItem != null)
                {
                    totalNet = totalNetItem.Gross;
                }
            }

            return totalNet;
        }


        /// <summary>
        /// Wraps GetWebResponse so that a null result triggers a message box with the connector's
        /// last error. The caller still receives null and must handle it.
        /// </summary>
        private Object RunGetRequestAndShowErrors(string url, Type responseType)
        {
            Object receivedResponse = null;
            Object webResponse = IncomeWebConnector.GetWebResponse(url, responseType);
            if (webResponse != null)
            {
                receivedResponse = webResponse;
            }
            else
            {
                string ex = IncomeWebConnector.GetLastError();
                MessageBox.Show(ex);
            }

            return receivedResponse;
        }

        /// <summary>
        /// The POST counterpart of RunGetRequestAndShowErrors, with the same null-means-failure
        /// contract.
        /// </summary>
        private Object RunPostRequestAndShowErrors(string url, Dictionary<string,string> fieldValuePairs, Type responseType)
        {
            Object receivedResponse = null;
            Object webResponse = IncomeWebConnector.PostWebResponse(url, fieldValuePairs, responseType);
            if (webResponse != null)
            {
                receivedResponse = webResponse;
            }
            else
            {
                string ex = IncomeWebConnector.GetLastError();
                MessageBox.Show(ex);
            }

            return receivedResponse;
        }

        /// <summary>
        /// Shape of one summary row from the server; the DataMember names bind the keys source and
        /// grossSum onto these properties.
        /// </summary>
        [DataContract]
        private class SummaryItemFromJson
        {
            [DataMember(Name = "source")]
            public long Source { get; set; }
            [DataMember(Name = "grossSum")]
            public double Gross { get; set; }
            public override string ToString()
            {
                return "{" + "source=" + Source + "; " + "grossSum=" + Gross + "}";
            }
        }
    }
}
