using System.Collections.Generic;

namespace IncomeAnalyzer
{
    /// <summary>
    /// The interface for a database item that must contain an id as first column.
    /// </summary>
    public interface IDatabaseItem
    {
        /// <summary>
        /// Returns the object in string format without an id.
        /// </summary>
        /// <returns>money, description etc.</returns>
        Dictionary<string, string> ToDictionaryWithoutId();

        /// <summary>
        /// Returns the object in string format with an id as first value.
        /// </summary>
        /// <returns>id, money, description etc.</returns>
        Dictionary<string, string> ToDictionaryWithId();

        /// <summary>
        /// Tells if both objects are the same except the id.
        /// </summary>
        /// <param name="otherDatabaseItem">The object to compare with.</param>
        /// <returns>True if the items are the same (data is the same but the id may differ).</returns>
        bool CompareIds(IDatabaseItem otherDatabaseItem);
    }
}
