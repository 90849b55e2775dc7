using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;  // used to count in children...
using Aga.Controls.Tree;

namespace IncomeAnalyzer
{
    /// <summary>
    /// IncomeSummary class
    /// This is the model to hold a custom collection of SummaryItems.
    /// </summary>
    public class IncomeSummary : ITreeModel
    {
        ReportFilter reportFilter;
        List<string> headerTitles;
        CategoryTree categoryTree;
        Dictionary<CategoryNodeItem, SummaryItem> summaryDictionary;
        SummaryItem savingsSummaryItem;

        /// <summary>
        /// IncomeSummary constructor
        /// Gets called when the IncomeSummary report is run.
        /// It fills the structure with the saving summary item and keeps
        /// the references needed to build the other summary elements.
        /// </summary>
        /// <param name="reportFilter">ReportFilter instance holding the report options</param>
        /// <param name="categoryTree">CategoryTree instance, holding reference to the category tree</param>
        /// <param name="headerTitles">The titles of the shown columns</param>
        /// <param name="savings">The savings value for each column</param>
        /// <param name="summaryDictionary">The summary item of each category node</param>
        public IncomeSummary(ReportFilter reportFilter,
            CategoryTree categoryTree, List<string> headerTitles, 
            List<double> savings, Dictionary<CategoryNodeItem, SummaryItem> summaryDictionary)
        {
            // The savings row has one column per header title. Its tag is not a CategoryNodeItem,
            // which is what makes IsLeaf treat it as a leaf.
            this.savingsSummaryItem = new SummaryItem(new IncomeHelpers.Savings(), headerTitles.Count);
            this.reportFilter = reportFilter;
            this.categoryTree = categoryTree;
            this.headerTitles = headerTitles;
            this.summaryDictionary = summaryDictionary;

            // savings is expected to have no more entries than headerTitles, because the row was
            // sized by the header count.
            for (int i = 0; i < savings.Count;++i)
            {
                savingsSummaryItem[i] = savings[i];
            }
        }

        /// <summary>
        /// This returns the stored list itself, so changes made by a caller affect this model.
        /// </summary>
        public List<string> GetHeaderTitles()
        {
            return headerTitles;
        }

        #region implement ITreeModel interface

        #region GetChildren
        /// <summary>
        /// Gets the children of the current node.
        /// </summary>
        /// <param name="treePath">Location in the tree view in which the child requests are made</param>
        public IEnumerable GetChildren(Aga.Controls.Tree.TreePath treePath)
        {
            List<SummaryItem> list = new List<SummaryItem>();

            // If we are requesting the child of the hidden root node...
            if (treePath.IsEmpty())
            {
                // The top level is always the savings row first, then the root category. The root
                // must be a key in summaryDictionary, or the lookup throws KeyNotFoundException.
                list.Add(savingsSummaryItem);
                if (categoryTree.GetCategoryRootNode().Tag is CategoryNodeItem)
                {
                    var root = categoryTree.GetCategoryRootNode().Tag as CategoryNodeItem;
                    if (root != null) 
                        list.Add(summaryDictionary[root]);
                }
            }
            // If we are requesting the child of a node NOT the hidden root node...
            else if (treePath.LastNode is SummaryItem)
            {
                var summaryItem = treePath.LastNode as SummaryItem;

                if (summaryItem.Tag is CategoryNodeItem)
                {
                    var parentItem = summaryItem.Tag as CategoryNodeItem;
                    List<CategoryNodeItem> children = categoryTree.GetChildNodes(parentItem.Id);

                    // Collect the SummaryItems of the children
                    foreach (var child in children)
                    {
                        // Child categories with no summary entry are skipped. Children whose
                        // values are all zero are hidden unless ShowEmptyCategories is set.
                        if (summaryDictionary.ContainsKey(child))
                        {
                            if (reportFilter.ShowEmptyCategories || summaryDictionary[child].ContainsNonZeroValue())
                                list.Add(summaryDictionary[child]);
                        }
                    }
                }
            }
            // For any other path the list is empty.
            return list;
        }
        #endregion

        #region IsLeaf
        public bool IsLeaf(Aga.Controls.Tree.TreePath treePath)
        {
            // This cast throws if the last node is not a SummaryItem, whereas GetChildren just
            // returns an empty list in that case.
            CategoryNodeItem parent = ((SummaryItem)treePath.LastNode).Tag as CategoryNodeItem;

            // It is possible that the tag does not contain a category tree node 
            // (this happens if we are dealing with the savings summary)
            if (parent == null) return true;

            // If node has NO children, it is a leaf...
            List<CategoryNodeItem> children = categoryTree.GetChildNodes(parent.Id);
            // Every child category is counted, including those GetChildren hides as empty. Such a
            // node is therefore not a leaf even when it lists no children.
            return (0 == children.Count());
        }
        #endregion

        // Default events required
        #region Events
        /// <summary>
        /// Required EventHandler that is to be declared as public
        /// Occurs when nodes are being changed (set)
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;

        /// <summary>
        /// Required EventHandler that is to be declared as public
        /// Occurs when nodes exist for insertion
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesInserted;

        /// <summary>
        /// Required EventHandler that is to be declared as public
        /// Occurs when nodes exist for removal
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesRemoved;

        /// <summary>
        /// Required EventHandler that is to be declared as public
        /// Occurs when the structure possibly changes so that it needs to be rebuilt.
        /// </summary>
        public event EventHandler<TreePathEventArgs> StructureChanged;
        #endregion
        #endregion


    }
}
