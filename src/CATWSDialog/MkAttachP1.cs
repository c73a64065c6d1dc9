using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Frameworks to copy from a prerequisite
    /// </summary>
    public class MkAttachP1 : UserControl
    {
        public MkAttachP1(string workspacePath, string fwName)
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }

        public string TitleName { get; private set; }

        public IEnumerable<string> Result { get; private set; }
    }
}
