using System;
using System.Windows;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Wizard over pages: Back, Next, Finish
    /// </summary>
    public class XamlWizardDlg : Window
    {
        public void AddWizardPage(WizardPage page)
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }

        public void StartDialog()
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }
    }
}
