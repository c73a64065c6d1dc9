using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Choice of the 3DEXPERIENCE server to debug with
    /// </summary>
    public class SetDebugPropertiesForm : Form
    {
        public ElementHost elementHostControl;

        public RemoteSite getSelection()
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }
    }
}
