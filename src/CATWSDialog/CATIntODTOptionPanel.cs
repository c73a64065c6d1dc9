using System;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// mkodt options with memory check and coverage
    /// </summary>
    public class CATIntODTOptionPanel : UserControl
    {
        public void ReadOptions()
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }

        public string GetOptions()
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }

        public void SaveOptions()
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }

        public bool ReplayMemoryCheck()
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }

        public bool ActivateCoverage()
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }
    }
}
