using System;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Small window telling the action in progress
    /// </summary>
    public class CatCurrentAction : Form
    {
        public string MacroAction { get; set; }

        public void NoShow()
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }
    }
}
