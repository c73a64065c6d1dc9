/*
 * WPF wizard page that mirrors a CopyFrameworkModel: the constructor fills a combo box with the
 * prerequisite workspaces and a list box with the model's frameworks, then shows the model's
 * current choices; the two selection handlers write the user's changes back into that same model.
 */
using System.Linq;
using System.Windows.Controls;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Interaction logic for XamlCopyFramework.xaml: wizard page choosing the prerequisite workspace and the
    /// frameworks of CopyFrameworkModel
    /// </summary>
    public partial class XamlCopyFramework : UserControl
    {
        private readonly CopyFrameworkModel _model;

        /// <summary>
        /// Shows the prerequisite and the frameworks the model proposes
        /// </summary>
        public XamlCopyFramework(CopyFrameworkModel model)
        {
            InitializeComponent();
            _model = model;
            _prerequisiteCB.ItemsSource = model.Prerequisites;
            _frameworksLB.ItemsSource = model.Frameworks;
            _prerequisiteCB.SelectedItem = model.SelectedPrerequisite;
            // Iterates a copy, since the list-box handler clears and refills SelectedFrameworks as
            // each item is selected.
            foreach (string framework in model.SelectedFrameworks.ToList())
                _frameworksLB.SelectedItems.Add(framework);
        }

        private void _prerequisiteCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string prerequisite = (string)_prerequisiteCB.SelectedItem;
            // Setting the model's prerequisite relists Frameworks and clears SelectedFrameworks,
            // so it is done only on a real change.
            if (prerequisite != _model.SelectedPrerequisite)
                _model.SelectedPrerequisite = prerequisite;
        }

        private void _frameworksLB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _model.SelectedFrameworks.Clear();
            _model.SelectedFrameworks.AddRange(_frameworksLB.SelectedItems.Cast<string>());
        }
    }
}
