/*
 * Shows the categories in a tree and lets the user add, rename or delete them through a
 * CategoryController. The constructor creates the controller and fills the tree. Each edit handler
 * follows the same steps: it calls the controller, rebuilds the whole tree from the controller's
 * root node, reselects the affected node with IncomeHelpers.SetCategoryNode, and sets
 * AnyModification. The controller's root node is never shown; its children become the top-level
 * nodes of the view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Modules;

namespace IncomeAnalyzer
{
    public class CategoryView : Form
    {
        /// <summary>
        /// Created once in the constructor. It both supplies the tree and receives every edit.
        /// </summary>
        CategoryController categoryController;

        /// <summary>
        /// Starts false and turns true after a successful add or delete, or any confirmed rename.
        /// Nothing sets it back to false, so code that holds the form can read it after the form
        /// closes.
        /// </summary>
        public bool AnyModification { get; private set; }

        private IContainer components;
        private GroupBox groupBox3;
        private TreeView treeView1;
        private Button addButton;
        private Button deleteButton;
        private Button renameButton;
        private Button closeButton;

        public CategoryView()
        {
            InitializeComponent();
            categoryController = new CategoryController();
            AnyModification = false;
            UpdateCategoryNodes();
        }

        /// <summary>
        /// Clearing the tree also drops the selection, so each handler reselects a node after
        /// calling this. Every child of the root is cloned together with its subtree, which gives
        /// the view its own nodes and leaves the controller's nodes as they are. Only these
        /// top-level clones are expanded.
        /// </summary>
        private void UpdateCategoryNodes()
        {
            treeView1.Nodes.Clear();
            TreeNode rootNode = categoryController.GetCategoryRootNode();
            foreach (TreeNode curNode in rootNode.Nodes)
            {
                TreeNode newNode = (TreeNode)curNode.Clone();
                newNode.Expand();
                treeView1.Nodes.Add(newNode);
            }            
        }

        /// <summary>
        /// Returns 0 when nothing is selected.
        /// </summary>
        private long GetSelectedNodeId()
        {
            // An id of 0 means nothing is selected, and the add and delete handlers test for it. A
            // selected node whose item Id is also 0 cannot be told apart from no selection.
            long id = 0;
            if (treeView1.SelectedNode != null)
            {
                // The Tag of every node must hold a CategoryNodeItem, or this cast throws.
                CategoryNodeItem selectedNode = (CategoryNodeItem)treeView1.SelectedNode.Tag;
                id = selectedNode.Id;
            }

            return id;
        }

        /// <summary>
        /// Returns the Tag object itself, not a copy, so the rename handler changes the item in
        /// place. Returns null when nothing is selected.
        /// </summary>
        private CategoryNodeItem GetSelectedNode()
        {
            CategoryNodeItem selectedNode = null;

            if (treeView1.SelectedNode != null)
            {
                selectedNode = (CategoryNodeItem)treeView1.SelectedNode.Tag;
            }

            return selectedNode;            
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            CategoryNodeItem newCategoryNode = new CategoryNodeItem();
            string inputNodeName = "";
            if (DialogResult.OK == TextInputBox.Show("Új Kategória rögzítése", "Kategória megnevezése:", ref inputNodeName))
            {
                newCategoryNode.Name = inputNodeName;
                // The selected node becomes the parent, so the new category is created as its
                // child.
                newCategoryNode.ParentId = GetSelectedNodeId();
                if (0 == newCategoryNode.ParentId)
                {
                    // With nothing selected the new category lands at the top level shown, under
                    // the hidden root.
                    newCategoryNode.ParentId = ((CategoryNodeItem)categoryController.GetCategoryRootNode().Tag).Id;
                }

                // The result is treated as an error only when the controller returns 0. Any other
                // value is taken as the new id and selected after the rebuild.
                long newCategoryId = categoryController.AddCategoryNode(newCategoryNode);
                if (0 != newCategoryId)
                {
                    UpdateCategoryNodes();
                    IncomeHelpers.SetCategoryNode(treeView1, treeView1.Nodes, newCategoryId);
                    AnyModification = true;
                }
                else
                {
                    MessageBox.Show("Hiba! Kategória létrehozása sikertelen. Már létezik ilyen nevű kategória?", "Hiba");
                }
            }
        }

        /// <summary>
        /// Only a node with no children in the view can be deleted, and the user must confirm it.
        /// The controller can still refuse, and then a separate message is shown.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            long categoryNodeId = GetSelectedNodeId();

            if (0 != categoryNodeId)
            {
                if (treeView1.SelectedNode.Nodes.Count == 0)
                {
                    DialogResult result = MessageBox.Show("Biztosan törölni szeretnéd a kijelölt kategóriát?", "Törlés", MessageBoxButtons.YesNo);
                    if (DialogResult.Yes == result)
                    {
                        CategoryNodeItem selectedNode = GetSelectedNode();
                        // The parent id is read before deletion because the node will no longer
                        // exist after the rebuild. The parent is then selected in its place.
                        long parentId = selectedNode.ParentId;

                        bool deleted = categoryController.DeleteCategoryNode(categoryNodeId);
                        if (deleted)
                        {
                            UpdateCategoryNodes();
                            IncomeHelpers.SetCategoryNode(treeView1, treeView1.Nodes, parentId);
                            AnyModification = true;
                        }
                        else
                        {
                            MessageBox.Show("Hiba! A kijelölt kategória nem törölhető. Kizárólag üres kategóriát lehet törölni.", "Törlés");
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Hiba! A kijelölt kategória nem törölhető. Kizárólag olyan kategóriát lehet törölni, melynek nincsenek alkategóriái.", "Törlés");
                }
            }            
        }

        /// <summary>
        /// Sets the new name on the selected item, sends it to the controller, then rebuilds the
        /// tree and reselects the item by Id. The update result is not checked. Pressing OK with
        /// the name unchanged still sets AnyModification.
        /// </summary>
        private void renameButton_Click(object sender, EventArgs e)
        {
            CategoryNodeItem node = GetSelectedNode();
            if (node != null)
            {
                // The dialog opens with the current name already filled in.
                string inputNodeName = node.Name;
                if (DialogResult.OK == TextInputBox.Show("Kategória nevének szerkesztése", "Kategória neve:", ref inputNodeName))
                {
                    node.Name = inputNodeName;
                    categoryController.UpdateCategoryNode(node.Id, node);

                    UpdateCategoryNodes();
                    IncomeHelpers.SetCategoryNode(treeView1, treeView1.Nodes, node.Id);
                    AnyModification = true;
                }
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region DESIGNER_PART

        /// <summary>
        /// Disposes any designer components before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the tree on the left and the add, rename, delete and close buttons in a column on
        /// the right, inside one group box. The window has a fixed size and no maximize button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoryView));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.renameButton = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.closeButton);
            this.groupBox3.Controls.Add(this.addButton);
            this.groupBox3.Controls.Add(this.deleteButton);
            this.groupBox3.Controls.Add(this.renameButton);
            this.groupBox3.Controls.Add(this.treeView1);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(349, 439);
            this.groupBox3.TabIndex = 71;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Kategóriák";
            // 
            // closeButton
            // 
            this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeButton.Location = new System.Drawing.Point(248, 400);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(90, 23);
            this.closeButton.TabIndex = 16;
            this.closeButton.Text = "Bezárás";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // addButton
            // 
            this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addButton.Location = new System.Drawing.Point(248, 22);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(90, 23);
            this.addButton.TabIndex = 13;
            this.addButton.Text = "Hozzáadás";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteButton.Location = new System.Drawing.Point(248, 80);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(90, 23);
            this.deleteButton.TabIndex = 15;
            this.deleteButton.Text = "Törlés";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // renameButton
            // 
            this.renameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.renameButton.Location = new System.Drawing.Point(248, 51);
            this.renameButton.Name = "renameButton";
            this.renameButton.Size = new System.Drawing.Size(90, 23);
            this.renameButton.TabIndex = 14;
            this.renameButton.Text = "Átnevezés";
            this.renameButton.UseVisualStyleBackColor = true;
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // 
            // treeView1
            // 
            this.treeView1.FullRowSelect = true;
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(12, 22);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(230, 401);
            this.treeView1.TabIndex = 0;
            // 
            // CategoryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 464);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "CategoryView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Kategóriák";
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
