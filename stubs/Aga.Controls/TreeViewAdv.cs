// Stand-in for the TreeViewAdv library's tree grid control, which NuGet does not serve here: a
// ListView in Details view that walks an ITreeModel and shows every node expanded, children
// indented under their parent, one column for each node control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree
{
    public class TreeViewAdv : ListView
    {
        private ITreeModel model;

        public TreeViewAdv()
        {
            View = View.Details;
            FullRowSelect = true;
        }

        /// <summary>
        /// One text control for each column, in column order.
        /// </summary>
        public List<NodeControls.NodeTextBox> NodeControls { get; } = new List<NodeControls.NodeTextBox>();

        /// <summary>
        /// Raised for every row as it is built: the handler may set the row's text colour from its node.
        /// </summary>
        public event EventHandler<DrawEventArgs> DrawText;

        /// <summary>
        /// Setting a model replaces all rows with the model's tree; null leaves no rows.
        /// </summary>
        public ITreeModel Model
        {
            get { return model; }
            set
            {
                model = value;
                BeginUpdate();
                Items.Clear();
                if (model != null)
                {
                    AddChildren(new TreePath(), 0);
                }
                EndUpdate();
            }
        }

        private void AddChildren(TreePath parentPath, int level)
        {
            foreach (object node in model.GetChildren(parentPath))
            {
                ListViewItem row = new ListViewItem(new string(' ', 4 * level) + (NodeControls.Count > 0 ? NodeControls[0].GetText(node) : node.ToString()));
                for (int i = 1; i < NodeControls.Count; ++i)
                {
                    row.SubItems.Add(NodeControls[i].GetText(node));
                }
                row.Tag = node;

                DrawEventArgs drawEventArgs = new DrawEventArgs(node, ForeColor);
                DrawText?.Invoke(this, drawEventArgs);
                row.ForeColor = drawEventArgs.TextColor;
                Items.Add(row);

                TreePath path = new TreePath(parentPath, node);
                if (!model.IsLeaf(path))
                {
                    AddChildren(path, level + 1);
                }
            }
        }
    }

    public class DrawEventArgs : EventArgs
    {
        public object Node { get; private set; }
        public Color TextColor { get; set; }

        public DrawEventArgs(object node, Color textColor)
        {
            Node = node;
            TextColor = textColor;
        }
    }
}

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>
    /// Shows the value of the node object's property named DataPropertyName.
    /// </summary>
    public class NodeTextBox
    {
        public string DataPropertyName { get; set; }

        public string GetText(object node)
        {
            object value = node.GetType().GetProperty(DataPropertyName).GetValue(node, null);
            return value == null ? "" : value.ToString();
        }
    }
}
