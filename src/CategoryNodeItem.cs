/*
 * Holds one category row, whose ParentId links it into the hierarchy, with 0 marking a top-level
 * node. It converts between three forms: a DataRow read from a table, JSON through the
 * DataContract member names, and column-to-value maps for writes. The JSON names, DataRow columns
 * and map keys use the same spelling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;

namespace IncomeAnalyzer
{
    [DataContract]
    public class CategoryNodeItem: IDatabaseItem
    {
        [DataMember(Name = "categorynodeid")]
        public long Id { get; set; }
        [DataMember(Name = "parentid")]
        public long ParentId { get; set; }
        [DataMember(Name = "categorynodename")]
        public string Name { get; set; }

        public CategoryNodeItem()
        {

        }

        public CategoryNodeItem(DataRow dataRow)
        {
            try
            {
                // Fields are read in order, and a parse failure shows the error and leaves later
                // properties at their defaults. For example, a bad parentid leaves ParentId 0 and
                // Name null while Id is already set.
                Id = long.Parse(dataRow["categorynodeid"].ToString());
                ParentId = long.Parse(dataRow["parentid"].ToString());
                Name = dataRow["categorynodename"].ToString();
            }
            catch (Exception e)
            {
                MessageBox.Show("Internal Error: CategoryNodeItem::CategoryNodeItem(DataRow dataRow) Exception occured! " + e.ToString());
            }

        }

        /// <summary>
        /// Lets controls that show objects through ToString display the category name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }


        /// <summary>
        /// Holds only the non-id columns, with ParentId stored as decimal text, so 12 becomes "12".
        /// </summary>
        public Dictionary<string, string> ToDictionaryWithoutId()
        {
            Dictionary<string, string> columnValueMap = new Dictionary<string, string>();
            columnValueMap.Add("parentid", ParentId.ToString());
            columnValueMap.Add("categorynodename", Name);
            return columnValueMap;
        }

        public Dictionary<string, string> ToDictionaryWithId()
        {
            Dictionary<string, string> idColumnValueMap = new Dictionary<string, string>()
            {
                { "categorynodeid", Id.ToString() }
               
            };
            // The id entry is merged with the id-free map through IncomeHelpers.AddDictionaries,
            // so the non-id column names are defined in one place.
            return IncomeHelpers.AddDictionaries(idColumnValueMap, ToDictionaryWithoutId());
        }

        /// <summary>
        /// Two items match only when both are CategoryNodeItem with the same Id. Names and parents
        /// are ignored, and null or any other IDatabaseItem type gives false.
        /// </summary>
        public bool CompareIds(IDatabaseItem otherDatabaseItem)
        {
            bool result = false;

            if (otherDatabaseItem == null)
            {
                return false;
            }

            if ((otherDatabaseItem is CategoryNodeItem) == false)
            {
                return false;
            }

            CategoryNodeItem otherCategoryNodeItem = (otherDatabaseItem as CategoryNodeItem);

            if (Id == otherCategoryNodeItem.Id)
            {
                result = true;
            }

            return result;
        }
    }
}
