using System;
using System.Collections.Generic;

namespace QuavaNex.VisualStudio.CATWSDialog.model
{
    /// <summary>
    /// Model of a wizard page
    /// </summary>
    public class OdtOptionPaneModel
    {
        public string OthersOptions { get; set; }

        public void SaveOptions()
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }
    }
}
