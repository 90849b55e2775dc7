// Stand-in for the TreeViewAdv library (namespace Aga.Controls.Tree), which NuGet does not serve
// here: the model side, with only the members IncomeSummary and TreeViewAdv use.
using System;
using System.Collections;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// A tree given to TreeViewAdv.Model: children of a path, and whether a path is a leaf.
    /// </summary>
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);
        bool IsLeaf(TreePath treePath);
        event EventHandler<TreeModelEventArgs> NodesChanged;
        event EventHandler<TreeModelEventArgs> NodesInserted;
        event EventHandler<TreeModelEventArgs> NodesRemoved;
        event EventHandler<TreePathEventArgs> StructureChanged;
    }

    /// <summary>
    /// The nodes from the hidden root down to one node; the empty path stands for the hidden root.
    /// </summary>
    public class TreePath
    {
        private readonly object[] fullPath;

        public TreePath()
        {
            fullPath = new object[0];
        }

        public TreePath(TreePath parent, object node)
        {
            fullPath = new object[parent.fullPath.Length + 1];
            parent.fullPath.CopyTo(fullPath, 0);
            fullPath[fullPath.Length - 1] = node;
        }

        public object LastNode
        {
            get { return fullPath.Length > 0 ? fullPath[fullPath.Length - 1] : null; }
        }

        public bool IsEmpty()
        {
            return fullPath.Length == 0;
        }
    }

    public class TreePathEventArgs : EventArgs
    {
        public TreePath Path { get; private set; }

        public TreePathEventArgs(TreePath path)
        {
            Path = path;
        }
    }

    public class TreeModelEventArgs : TreePathEventArgs
    {
        public object[] Children { get; private set; }

        public TreeModelEventArgs(TreePath parent, object[] children) : base(parent)
        {
            Children = children;
        }
    }
}
