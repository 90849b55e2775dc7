/*
 * Builds a TreeNode hierarchy from a flat list of categories and answers lookups on it by category
 * id. UpdateCategoryTree must run first, because it clears the old state and fills
 * categoryDictionary, which every other query indexes. Each TreeNode carries its CategoryNodeItem
 * in Tag, and a ParentId of 0 marks a top-level node.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace IncomeAnalyzer
{
    public class CategoryTree
    {
        private System.Windows.Forms.TreeNode root;

        public CategoryTree()
        {

        }

        /// <summary>
        /// Maps a category id to its TreeNode, giving direct access to any node while the TreeNode
        /// children hold the hierarchy.
        /// </summary>
        private Dictionary<long, TreeNode> categoryDictionary = new Dictionary<long, TreeNode>();

        public void UpdateCategoryTree(List<CategoryNodeItem> categoryNodeList)
        {
            categoryDictionary.Clear();
            root = null;

            TreeNode newTreeNode;

            // Every node is created before any linking, so a child can be attached even when its
            // parent comes later in the list. A duplicate Id makes Add throw.
            foreach (CategoryNodeItem categoryNodeItem in categoryNodeList)
            {
                newTreeNode = new TreeNode(categoryNodeItem.Name);
                newTreeNode.Tag = categoryNodeItem;
                categoryDictionary.Add(categoryNodeItem.Id, newTreeNode);
            }

            long parentId;
            foreach (KeyValuePair<long, TreeNode> pair in categoryDictionary)
            {
                parentId = (pair.Value.Tag as CategoryNodeItem).ParentId;
                
                // A ParentId missing from the list throws KeyNotFoundException. When several nodes
                // have ParentId 0, root keeps the last one visited and the others stay detached.
                if (parentId != 0)
                {
                    (categoryDictionary[parentId]).Nodes.Add(pair.Value);
                }
                else
                {
                    root = pair.Value;
                }
            }
        }

        public Dictionary<long, CategoryNodeItem> GetCategoryDictionary()
        {
            Dictionary<long, CategoryNodeItem> categoryNodeDictionary = new Dictionary<long, CategoryNodeItem>();
            CategoryNodeItem treeNodeTag;
            foreach (KeyValuePair<long, TreeNode> pair in categoryDictionary)
            {
                treeNodeTag = (pair.Value.Tag as CategoryNodeItem);
                categoryNodeDictionary.Add(treeNodeTag.Id, treeNodeTag);
            }

            return categoryNodeDictionary;
        }

        public TreeNode GetCategoryRootNode()
        {
            return root;
        }

        /// <summary>
        /// Only the immediate parent is prefixed. For example, Food under Expenses under All yields
        /// "Expenses &gt; Food", not the full chain.
        /// </summary>
        public string CategoryPathToString(long categoryNodeId)
        {
            string categoryString = "";
            CategoryNodeItem categoryNodeItem = (categoryDictionary[categoryNodeId].Tag as CategoryNodeItem);
            categoryString = categoryNodeItem.Name;

            if (categoryNodeItem.ParentId != 0)
            {
                categoryNodeItem = (categoryDictionary[categoryNodeItem.ParentId].Tag as CategoryNodeItem);
                categoryString = categoryNodeItem.Name + " > " + categoryString;
            }

            return categoryString;
        }

        /// <summary>
        /// An unknown id throws KeyNotFoundException here, as in the other id-based queries.
        /// </summary>
        public bool HasChild(long categoryNodeId)
        {
            return (categoryDictionary[categoryNodeId].Nodes.Count > 0);
        }

        public List<CategoryNodeItem> GetChildNodes(long categoryNodeId)
        {
            List<CategoryNodeItem> childList = new List<CategoryNodeItem>();

            CategoryNodeItem treeNodeTag;
            foreach (TreeNode childNode in categoryDictionary[categoryNodeId].Nodes)
            {
                treeNodeTag = childNode.Tag as CategoryNodeItem;
                if (treeNodeTag != null)
                {
                    childList.Add(treeNodeTag);
                }
            }

            return childList;
        }

        /// <summary>
        /// Recursive depth-first walk that returns every descendant id, each child before its own
        /// subtree, and leaves out the start id. Node 1 with children 2 (child 4) and 3 yields [2,
        /// 4, 3].
        /// </summary>
        public List<long> GetAllChildNodes(long categoryNodeId)
        {
            List<long> childList = new List<long>();

            CategoryNodeItem treeNodeTag;
            foreach (TreeNode childNode in categoryDictionary[categoryNodeId].Nodes)
            {
                treeNodeTag = childNode.Tag as CategoryNodeItem;
                if (treeNodeTag != null)
                {
                    childList.Add(treeNodeTag.Id);
                    childList.AddRange(GetAllChildNodes(treeNodeTag.Id));
                }
            }

            return childList;
        }

        public long TotalCount()
        {
            return categoryDictionary.Count;
        }
    }
}
