using System;
using System.Windows.Controls;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Wizard page over OdtSelectPaneModel
    /// </summary>
    public class XamlOdtSelectPane : UserControl
    {
        public XamlOdtSelectPane(OdtSelectPaneModel model)
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }
    }
}
