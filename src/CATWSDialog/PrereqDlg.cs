using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Prerequisite workspaces
    /// </summary>
    public class PrereqDlg : Form
    {
        public CheckBox checkBox1;
        public TextBox targetPathEB;

        public PrereqDlg(List<string> paths)
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }

        public string Executable { get; private set; }

        public List<string> GetPathList(ref string path)
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }
    }
}
