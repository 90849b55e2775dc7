/*
 * Holds one income entry and moves it between three forms: a database DataRow, which the DataRow
 * constructor reads; a string dictionary, which ToDictionaryWithoutId and ToDictionaryWithId
 * write; and JSON, through the DataContract members. The dictionary keys are the same as the
 * DataRow column names and the DataMember names, so all three forms share one set of names. Dates
 * are kept as DateTime but travel as text in the Hungarian date and time formats. CategoryPath is
 * not serialized or set here, and ContainsText searches it only when other code has filled it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace IncomeAnalyzer
{
    [DataContract()]
    public class IncomeItem : IDatabaseItem, ICloneable
    {
        [DataMember(Name = "itemid")]
        public long Id { get; set; }

        /// <summary>
        /// Date has no DataMember of its own, so JSON reaches it through DateFromJson under the
        /// name "date".
        /// </summary>
        public DateTime Date { get; set; }

        [DataMember(Name = "gross")]
        public double Gross { get; set; }

        [DataMember(Name = "note")]
        public string Note { get; set; }

        /// <summary>
        /// EnteredAt also has no DataMember and is serialized through EnteredAtFromJson as
        /// "enteredat".
        /// </summary>
        public DateTime EnteredAt { get; set; }

        /// <summary>
        /// The JSON and database name "source" maps to this property.
        /// </summary>
        [DataMember(Name = "source")]
        public long CategoryNodeId { get; set; }

        // --------------------------------------------------------------------
        // Extra fields
        public string CategoryPath { get; set; }

        public string DateToString
        {
            get
            {
                return Date.ToString(IncomeConstants.HungarianDateFormat);
            }
        }
        public string EnteredAtToString
        {
            get
            {
                return EnteredAt.ToString(IncomeConstants.HungarianTimeFormat);
            }
        }

        // --------------------------------------------------------------------
        // Json Conversion Data

        [DataMember(Name = "date")]
        public string DateFromJson
        {
            get
            {
                return DateToString;
            }
            set
            {
                // The Hungarian culture is used here so that text written by DateToString parses
                // back to the same day, and malformed text throws out of the serializer.
                Date = DateTime.Parse(value.ToString(), IncomeConstants.HungarianCultureInfo);
            }
        }

        [DataMember(Name = "enteredat")]
        public string EnteredAtFromJson
        {
            get
            {
                return EnteredAtToString;
            }
            set
            {
                EnteredAt = DateTime.Parse(value.ToString(), IncomeConstants.HungarianCultureInfo);
            }
        }

        // --------------------------------------------------------------------
        // Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public IncomeItem()
        {
        }

        /// <summary>
        /// Constructs an IncomeItem instance with values taken from a DataRow of a data table
        /// </summary>
        /// <param name="dataRow">The data row</param>
        public IncomeItem(DataRow dataRow)
        {
            // A missing column or unparsable value jumps to the catch, which shows a message box.
            // The fields set before the failure keep their values and the rest stay at their
            // defaults, so the item can come back partly filled.
            try
            {
                this.Id = long.Parse(dataRow["itemid"].ToString());
                this.Date = DateTime.Parse(dataRow["date"].ToString(), IncomeConstants.HungarianCultureInfo);
                // Gross uses the American culture, unlike the dates. It must agree with
                // IncomeConstants.DoubleFormat, which ToDictionaryWithoutId uses when writing. The
                // column may come back as a number, so it is turned into text in that culture too.
                this.Gross = double.Parse(Convert.ToString(dataRow["gross"], IncomeConstants.AmericanCultureInfo), IncomeConstants.AmericanCultureInfo);
                this.Note = dataRow["note"].ToString();
                this.EnteredAt = DateTime.Parse(dataRow["enteredat"].ToString(), IncomeConstants.HungarianCultureInfo);
                this.CategoryNodeId = long.Parse(dataRow["source"].ToString());
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Internal Error: IncomeItem::IncomeItem(DataRow dataRow) Exception occured! " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes every field except Id as text, using the keys the DataRow constructor reads back.
        /// A null Note is stored as a null value.
        /// </summary>
        public Dictionary<string, string> ToDictionaryWithoutId()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("date", Date.ToString(IncomeConstants.HungarianDateFormat));
            dict.Add("source", CategoryNodeId.ToString());
            dict.Add("gross", Gross.ToString(IncomeConstants.DoubleFormat));
            dict.Add("note", Note);
            dict.Add("enteredat", EnteredAt.ToString(IncomeConstants.HungarianTimeFormat));
            return dict;
        }

        public Dictionary<string, string> ToDictionaryWithId()
        {
            // Id goes into its own dictionary, which IncomeHelpers.AddDictionaries then joins with
            // the remaining fields.
            var id = new Dictionary<string, string> { { "itemid", Id.ToString() } };
            return IncomeHelpers.AddDictionaries(id, ToDictionaryWithoutId());
        }

        public override string ToString()
        {
            Dictionary<string, string> dict = ToDictionaryWithoutId();
            return IncomeHelpers.ConvertDictionaryToString(dict);
        }

        #region override ICloneable members
        /// <summary>
        /// A shallow copy is enough here because every field is a value type or an immutable
        /// string, so the copy and the original change independently.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion

        #region override IDatabaseItem members
        /// <summary>
        /// Returns true only for another IncomeItem with an equal Id. A null argument or any other
        /// IDatabaseItem type returns false.
        /// </summary>
        public bool CompareIds(IDatabaseItem otherDatabaseItem)
        {
            if (otherDatabaseItem == null) return false;
            if (!(otherDatabaseItem is IncomeItem)) return false;
            IncomeItem otherIncomeItem = otherDatabaseItem as IncomeItem;
            return this.Id == otherIncomeItem.Id;
        }
        #endregion

        /// <summary>
        /// Does a case-insensitive substring search over the category path, the note and both
        /// formatted dates, joined with spaces. For example, a Note of "Bonus" matches "bon", but
        /// Gross is never searched. An empty textToFind always matches, because IndexOf of an empty
        /// string returns 0. A null textToFind throws at ToUpper.
        /// </summary>
        public bool ContainsText(string textToFind)
        {
            bool result = false;
            string text = CategoryPath + " " + Note + " " + DateToString + " " + EnteredAtToString;
            text = text.ToUpper();
            textToFind = textToFind.ToUpper();
            if (-1 != text.IndexOf(textToFind)) result = true;
            return result;
        }
    }
}
