using System.Collections.Generic;
using System.Windows;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Interaction logic for XamlWizardDlg.xaml: wizard over pages, Back, Next, Finish
    /// </summary>
    public partial class XamlWizardDlg : Window
    {
        private readonly List<WizardPage> _pages = new List<WizardPage>();
        private int _current;

        public XamlWizardDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a page after the others (its view is bound to its model)
        /// </summary>
        public void AddWizardPage(WizardPage page)
        {
            _pages.Add(page);
        }

        /// <summary>
        /// Shows the first page, before ShowDialog
        /// </summary>
        public void StartDialog()
        {
            ShowPage(0);
        }

        private void ShowPage(int index)
        {
            _current = index;
            _pageHost.Content = _pages[index].Page;
            BackBtn.IsEnabled = index > 0;
            NextBtn.IsEnabled = index < _pages.Count - 1;
            FinishBtn.IsEnabled = index == _pages.Count - 1;
        }

        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(_current - 1);
        }

        private void NextBtn_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(_current + 1);
        }

        private void FinishBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
