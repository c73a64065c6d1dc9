using System;
using System.Windows;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// A page of XamlWizardDlg and its model
    /// </summary>
    public class WizardPage
    {
        public WizardPage(UIElement page, object model)
        {
            Page = page;
        }

        public UIElement Page { get; private set; }
    }
}
