using System;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// User environment variables of the workspace (ToolsData/env.dat)
    /// </summary>
    public class EnvVarDlg : Form
    {
        public static string CompleteVarList()
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }

        public int OverwriteEnvironment()
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }
    }
}
