/*
 * Holds one summary row: a tag object and a list of doubles of fixed length. The values start at
 * zero, are set through a write-only indexer and can be summed from another row with Add. They are
 * read back as formatted strings through Sum1 to Sum12. The sign checks decide by the last value
 * in the list that is not zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace IncomeAnalyzer
{
    public class SummaryItem
    {
        /// <summary>
        /// The length is fixed when the object is built. No member adds or removes entries.
        /// </summary>
        private List<double> values;
        private object tag;

        public object Tag 
        { 
            get 
            {
                return tag;
            }
        }

        /// <summary>
        /// Uses the tag's ToString, so a UserData tag shows its Name. A null tag makes this getter
        /// throw.
        /// </summary>
        public string Name
        {
            get
            {
                return Tag.ToString();
            }
        }

        /// <summary>
        /// Sum1 to Sum12 read indices 0 to 11. An index past the end of the list gives an empty
        /// string, and values after index 11 have no property.
        /// </summary>
        public string Sum1
        {
            get { return GetValueAtIndex(0); }
        }

        public string Sum2
        {
            get { return GetValueAtIndex(1); }
        }

        public string Sum3
        {
            get { return GetValueAtIndex(2); }
        }

        public string Sum4
        {
            get { return GetValueAtIndex(3); }
        }

        public string Sum5
        {
            get { return GetValueAtIndex(4); }
        }

        public string Sum6
        {
            get { return GetValueAtIndex(5); }
        }

        public string Sum7
        {
            get { return GetValueAtIndex(6); }
        }

        public string Sum8
        {
            get { return GetValueAtIndex(7); }
        }

        public string Sum9
        {
            get { return GetValueAtIndex(8); }
        }

        public string Sum10
        {
            get { return GetValueAtIndex(9); }
        }

        public string Sum11
        {
            get { return GetValueAtIndex(10); }
        }

        public string Sum12
        {
            get { return GetValueAtIndex(11); }
        }

        /// <summary>
        /// The indexer can only be written. An index outside 0 to Count-1, including a negative
        /// one, shows a message box and leaves every value unchanged instead of throwing.
        /// </summary>
        public double this[int index]
        {
            set
            {
                if (index >= 0 && index < values.Count) values[index] = value;
                else MessageBox.Show("Index out of range! Index value: " + index + " Size: " + values.Count);
            }
        }

        /// <summary>
        /// A listSize of 0 or less gives an empty list, so every Sum property returns "".
        /// </summary>
        public SummaryItem(object tag, int listSize)
        {
            this.tag = tag;
            this.values = new List<double>();
            for (int i = 0; i < listSize; ++i)
                this.values.Add(0.0);
        }

        /// <summary>
        /// Returns false for an empty list or a list of zeros only.
        /// </summary>
        public bool ContainsNonZeroValue()
        {
            bool bFound = false;
            foreach (double item in this.values)
            {
                if (item != 0.0)
                {
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }

        /// <summary>
        /// Scans from the end and skips zeros, so only the last value that is not zero decides. For
        /// {5, 0, -2, 0}, index 3 is skipped and -2 gives false. For {-1, 3, 0} the result is true.
        /// A list of zeros gives false.
        /// </summary>
        public bool GreaterThanZero()
        {
            bool isGreater = false;
            for (int i = this.values.Count - 1; i >= 0; --i)
            {
                if (this.values[i] > 0)
                {
                    isGreater = true;
                    break;
                }
                else if (this.values[i] < 0)
                {
                    break;
                }
            }

            return isGreater;
        }

        /// <summary>
        /// Mirrors GreaterThanZero: for {4, -1, 0} it returns true. With all zeros, both checks
        /// return false.
        /// </summary>
        public bool LessThanZero()
        {
            bool isLess = false;
            for (int i = this.values.Count - 1; i >= 0; --i)
            {
                if (this.values[i] < 0)
                {
                    isLess = true;
                    break;
                }
                else if (this.values[i] > 0)
                {
                    break;
                }
            }

            return isLess;
        }

        /// <summary>
        /// Adds the values one by one over this item's length. If the lengths differ, a message is
        /// shown but the loop still runs.
        /// </summary>
        public void Add(SummaryItem summaryItem)
        {
            if (this.values.Count != summaryItem.values.Count)
                MessageBox.Show("Adding SummaryItems failed! " + this.values.Count + " != " + summaryItem.values.Count + " !!!");

            for (int i = 0; i < this.values.Count; ++i)
                this.values[i] += summaryItem.values[i];            
        }

        /// <summary>
        /// Two items match only when both tags are non-null and their runtime type names are equal.
        /// Tags of the same type that are not IDatabaseItem always match. Database items are
        /// compared by id.
        /// </summary>
        public bool CompareTagIds(SummaryItem otherItem)
        {
            if (this.Tag == null ||otherItem == null ||  otherItem.Tag == null) return false;
            if (this.Tag.GetType().Name != otherItem.Tag.GetType().Name) return false;
            if (!(this.Tag is IDatabaseItem)) return true;

            IDatabaseItem thisDbItem = (this.Tag as IDatabaseItem);
            IDatabaseItem otherDbItem = (otherItem.Tag as IDatabaseItem);
            return thisDbItem.CompareIds(otherDbItem);
        }

        private string GetValueAtIndex(int index)
        {
            if (index < this.values.Count)
            {
                // Numbers are formatted with the shared IncomeConstants.SummaryFormat.
                return values[index].ToString(IncomeConstants.SummaryFormat);
            }

            return "";        
        }
    }
}
