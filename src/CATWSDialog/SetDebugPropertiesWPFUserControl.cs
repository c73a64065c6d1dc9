using System;
using System.Windows.Controls;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// List of the 3DEXPERIENCE servers written by mkListEnoviaEnv -xml
    /// </summary>
    public class SetDebugPropertiesWPFUserControl : UserControl
    {
        public SetDebugPropertiesWPFUserControl(string remoteSiteListFile)
        {
            throw new NotImplementedException("Command dialogs: mkmk options, prerequisites, test wizard, copy framework, reviewer, environment, import, 3DEXPERIENCE server");
        }
    }
}
