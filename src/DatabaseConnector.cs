using System.Collections.Generic;

namespace IncomeAnalyzer
{
    /// <summary>
    /// Available types of data sources.
    /// </summary>
    public enum DbSourceType
    {
        /// <summary>
        /// The local database using SQLite.
        /// </summary>
        LocalSQLiteDb,

        /// <summary>
        /// A remote database accessed through a Rest web service.
        /// </summary>
        RestApiDb
    }

    /// <summary>
    /// Interface for all database connections.
    /// </summary>
    public interface DatabaseConnector
    {
        /// <summary>
        /// Selects all incomes with the given "where" condition and order.
        /// </summary>
        /// <param name="whereClause">The where clause (SQL syntax).</param>
        /// <param name="orderByClause">The order-by clause (SQL syntax).</param>
        /// <returns>The list with items.</returns>
        List<IncomeItem> SelectItems(string whereClause, string orderByClause);

        /// <summary>
        /// Gets an income from the database.
        /// </summary>
        /// <param name="getId">The id of the item.</param>
        /// <returns>The income item.</returns>
        IncomeItem GetItem(long getId);

        /// <summary>
        /// Adds an income to the database.
        /// </summary>
        /// <param name="addItem">The item to add.</param>
        /// <returns>The id item that was added.</returns>
        long AddItem(IncomeItem addItem);

        /// <summary>
        /// Updates an income in the database.
        /// </summary>
        /// <param name="itemId">The id of the item to update.</param>
        /// <param name="newItem">The new item.</param>
        void UpdateItem(long itemId, IncomeItem newItem);

        /// <summary>
        /// Deletes an income item.
        /// </summary>
        /// <param name="deleteId">The id of the income item to delete.</param>
        void DeleteItem(long deleteId);

        /// <summary>
        /// Gets all category nodes.
        /// </summary>
        /// <returns>A List containing all Category Nodes.</returns>
        List<CategoryNodeItem> GetCategoryList();

        /// <summary>
        /// Adds a category node.
        /// </summary>
        /// <param name="addCategoryNode">The item to add.</param>
        /// <returns>The id of the item added.</returns>
        long AddCategoryNode(CategoryNodeItem addCategoryNode);

        /// <summary>
        /// Updates a category node in the database.
        /// </summary>
        /// <param name="categoryNodeId">The id of the category node item to update.</param>
        /// <param name="newCategoryNode">The new item.</param>
        void UpdateCategoryNode(long categoryNodeId, CategoryNodeItem newCategoryNode);

        /// <summary>
        /// Deletes a category node item.
        /// </summary>
        /// <param name="deleteId">The id of the category node item to delete.</param>
        void DeleteCategoryNode(long deleteId);

        /// <summary>
        /// Checks if there are any references to a category node.
        /// </summary>
        /// <returns>True if there are sub nodes or income items with that exact node, otherwise false.</returns>
        bool IsCategoryNodeUsed(long categoryNodeId);

        /// <summary>
        /// Returns every stored user settings record; no filter is applied.
        /// </summary>
        List<UserData> SelectUsers();

        /// <summary>
        /// Looks a user up by name rather than by id; the id it carries is what UpdateUserData
        /// expects.
        /// </summary>
        UserData GetUserData(string userName);

        /// <summary>
        /// The record is chosen by userId, so the id inside userData does not pick the row.
        /// </summary>
        void UpdateUserData(long userId, UserData userData);

        /// <summary>
        /// Reports whether any row of tableName has columnName equal to value, so a referenced row
        /// can be kept from deletion; both names go into the query as identifiers.
        /// </summary>
        bool DependencyChecker(string tableName, string columnName, string value);

        /// <summary>
        /// Totals incomes matching the where clause, keyed by id; an empty result yields an empty
        /// dictionary.
        /// </summary>
        Dictionary<long, double> GetSummary(string whereClause);

        /// <summary>
        /// Sums the net amount over the incomes the where clause selects, using the same SQL syntax
        /// as SelectItems.
        /// </summary>
        double GetTotalNet(string whereClause);
    }
}
