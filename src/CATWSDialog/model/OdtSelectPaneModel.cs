using System;
using System.Collections.Generic;

namespace QuavaNex.VisualStudio.CATWSDialog.model
{
    /// <summary>
    /// Model of a wizard page
    /// </summary>
    public class OdtSelectPaneModel
    {
        public string OdtListFile
        {
            get { throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images"); }
        }
    }
}
