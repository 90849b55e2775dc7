using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace IncomeAnalyzer
{
    public static class IncomeHelpers
    {
        /// <summary>
        /// The tag of the summary's savings row.
        /// </summary>
        public class Savings
        {
            public override string ToString()
            {
                return "Megtakarítás";
            }
        }

        /// <summary>
        /// A new dictionary with the first one's keys first, then the second one's.
        /// </summary>
        public static Dictionary<string, string> AddDictionaries(Dictionary<string, string> first, Dictionary<string, string> second)
        {
            Dictionary<string, string> result = new Dictionary<string, string>(first);
            foreach (KeyValuePair<string, string> pair in second)
            {
                result.Add(pair.Key, pair.Value);
            }
            return result;
        }

        public static string ConvertDictionaryToString(Dictionary<string, string> dictionary)
        {
            return "{" + string.Join("; ", dictionary.Select(pair => pair.Key + "=" + pair.Value)) + "}";
        }

        /// <summary>
        /// Selects the node, at any depth, whose CategoryNodeItem tag has the given id.
        /// </summary>
        public static bool SetCategoryNode(TreeView treeView, TreeNodeCollection nodes, long categoryNodeId)
        {
            foreach (TreeNode node in nodes)
            {
                CategoryNodeItem categoryNodeItem = node.Tag as CategoryNodeItem;
                if (categoryNodeItem != null && categoryNodeItem.Id == categoryNodeId)
                {
                    treeView.SelectedNode = node;
                    return true;
                }
                if (SetCategoryNode(treeView, node.Nodes, categoryNodeId))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
