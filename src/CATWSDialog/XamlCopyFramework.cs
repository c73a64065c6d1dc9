using System;
using System.Windows.Controls;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Wizard page over CopyFrameworkModel
    /// </summary>
    public class XamlCopyFramework : UserControl
    {
        public XamlCopyFramework(CopyFrameworkModel model)
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }
    }
}
