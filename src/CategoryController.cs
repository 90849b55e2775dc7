/*
 * Connects the category screens to the database backend chosen in the settings. Adds and updates
 * pass straight through, deletes are checked for use first, and the flat category list is turned
 * into a TreeView hierarchy when asked for.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace IncomeAnalyzer
{
    public class CategoryController
    {
        private DatabaseConnector databaseConnector;

        public CategoryController()
        {
            // The backend is chosen once here, so later changes to IncomeSettings.DbSource do not
            // affect an existing controller, and an unknown source leaves the connector null.
            databaseConnector = DatabaseConnectorFactory.CreateDatabaseConnector(IncomeSettings.DbSource);
        }

        public long AddCategoryNode(CategoryNodeItem addCategoryNode)
        {
            return databaseConnector.AddCategoryNode(addCategoryNode);
        }

        public void UpdateCategoryNode(long categoryNodeId, CategoryNodeItem newCategoryNode)
        {
            databaseConnector.UpdateCategoryNode(categoryNodeId, newCategoryNode);
        }
        
        public bool DeleteCategoryNode(long deleteId)
        {
            bool result = false;

            // A category reported as in use is kept and false is returned, so the caller can tell
            // a refused delete from a completed one.
            if (databaseConnector.IsCategoryNodeUsed(deleteId) == false)
            {
                databaseConnector.DeleteCategoryNode(deleteId);
                result = true;
            }
            
            return result;
        }

        public TreeNode GetCategoryRootNode()
        {
            // Each call fetches the full list and builds a new CategoryTree, so the returned node
            // shows the database as it is now and is not shared between calls.
            List<CategoryNodeItem> categoryList = databaseConnector.GetCategoryList();
            CategoryTree categoryTree = new CategoryTree();
            categoryTree.UpdateCategoryTree(categoryList);
            TreeNode result = categoryTree.GetCategoryRootNode();
            return result;
        }
    }
}
