using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Tree of the workspace explorer, with multi-selection
    /// </summary>
    public class CatTreeView : TreeView
    {
        private List<TreeNode> _selectedNodes = new List<TreeNode>();

        /// <summary>
        /// What SaveExtendState keeps of the tree: the expanded state and the selection, by node path
        /// </summary>
        private sealed class ExtendState
        {
            public readonly Dictionary<string, bool> Expanded = new Dictionary<string, bool>();
            public readonly List<string> Selected = new List<string>();
            public string Current;
        }

        /// <summary>
        /// Nodes selected by click (one) and Ctrl+click (added or removed)
        /// </summary>
        public List<TreeNode> SelectedNodes
        {
            get { return _selectedNodes; }
            set
            {
                _selectedNodes = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Node last clicked
        /// </summary>
        public TreeNode CurSelectedNode { get; private set; }

        /// <summary>
        /// Click selects the node alone, Ctrl+click adds it to the selection or removes it;
        /// a right click on a selected node keeps the selection for the contextual menu.
        /// </summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            TreeNode node = e.Node;
            if (node != null)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    if (_selectedNodes.Contains(node))
                        _selectedNodes.Remove(node);
                    else
                        _selectedNodes.Add(node);
                }
                else if (e.Button != MouseButtons.Right || !_selectedNodes.Contains(node))
                {
                    _selectedNodes.Clear();
                    _selectedNodes.Add(node);
                }
                CurSelectedNode = node;
                Invalidate();
            }
            base.OnNodeMouseClick(e);
        }

        /// <summary>
        /// Selected nodes are drawn highlighted, the others plain (the single selection of the TreeView is not shown)
        /// </summary>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            bool selected = _selectedNodes.Contains(e.Node);
            Font font = e.Node.NodeFont ?? Font;
            using (var back = new SolidBrush(selected ? SystemColors.Highlight : BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            TextRenderer.DrawText(e.Graphics, e.Node.Text, font, e.Bounds,
                                  selected ? SystemColors.HighlightText : ForeColor,
                                  TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            base.OnDrawNode(e);
        }

        /// <summary>
        /// Keeps which nodes are expanded and which are selected, by their path, before the tree is rebuilt
        /// </summary>
        public object SaveExtendState()
        {
            var state = new ExtendState();
            SaveNodes(Nodes, state);
            foreach (TreeNode node in _selectedNodes)
                state.Selected.Add(NodePath(node));
            if (CurSelectedNode != null)
                state.Current = NodePath(CurSelectedNode);
            return state;
        }

        /// <summary>
        /// Gives the rebuilt tree the expanded nodes and the selection kept by SaveExtendState
        /// </summary>
        public void RestoreExtendState(object state)
        {
            var saved = state as ExtendState;
            if (saved == null)
                return;

            var byPath = new Dictionary<string, TreeNode>();
            RestoreNodes(Nodes, saved, byPath);

            var selection = new List<TreeNode>();
            foreach (string path in saved.Selected)
            {
                TreeNode node;
                if (byPath.TryGetValue(path, out node))
                    selection.Add(node);
            }
            TreeNode current = null;
            if (saved.Current != null)
                byPath.TryGetValue(saved.Current, out current);
            CurSelectedNode = current;
            SelectedNodes = selection;
        }

        private static void SaveNodes(TreeNodeCollection nodes, ExtendState state)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Nodes.Count == 0)
                    continue;
                state.Expanded[NodePath(node)] = node.IsExpanded;
                SaveNodes(node.Nodes, state);
            }
        }

        /// <summary>
        /// Children first, so that collapsing a node leaves the state of its children as it was
        /// </summary>
        private static void RestoreNodes(TreeNodeCollection nodes, ExtendState state, Dictionary<string, TreeNode> byPath)
        {
            foreach (TreeNode node in nodes)
            {
                string path = NodePath(node);
                byPath[path] = node;
                RestoreNodes(node.Nodes, state, byPath);
                bool expanded;
                if (!state.Expanded.TryGetValue(path, out expanded))
                    continue;
                if (expanded)
                    node.Expand();
                else
                    node.Collapse(true);
            }
        }

        private static string NodePath(TreeNode node)
        {
            return node.Parent == null ? node.Text : NodePath(node.Parent) + "\\" + node.Text;
        }
    }
}
