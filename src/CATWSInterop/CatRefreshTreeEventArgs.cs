/*
 * Carries a tree node and its view for a refresh command; workspace name is empty and
 * ScmElementPath is null.
 */
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSInterop
{
    public class CatRefreshTreeEventArgs : CatEventArgs
    {
        public CatRefreshTreeEventArgs(CATCommands cmdId, TreeNode node, TreeView tree)
            : base("", "", cmdId, null)
        {
            Node = node;
            Tree = tree;
        }

        public TreeNode Node { get; private set; }

        public TreeView Tree { get; private set; }
    }
}
