using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Tree of the workspace explorer, with multi-selection
    /// </summary>
    public class CatTreeView : TreeView
    {
        public List<TreeNode> SelectedNodes { get; set; }

        public TreeNode CurSelectedNode { get; private set; }

        public object SaveExtendState()
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }

        public void RestoreExtendState(object state)
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }
    }
}
