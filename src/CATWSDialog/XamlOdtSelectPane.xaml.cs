using System.Linq;
using System.Windows.Controls;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Interaction logic for XamlOdtSelectPane.xaml: wizard page choosing the test cases of OdtSelectPaneModel
    /// </summary>
    public partial class XamlOdtSelectPane : UserControl
    {
        private readonly OdtSelectPaneModel _model;

        /// <summary>
        /// Lists the test cases of the model, those of the last replay checked
        /// </summary>
        public XamlOdtSelectPane(OdtSelectPaneModel model)
        {
            InitializeComponent();
            _model = model;
            _testCasesLB.ItemsSource = model.TestCases;
            foreach (string testCase in model.SelectedTestCases.ToList())
                _testCasesLB.SelectedItems.Add(testCase);
        }

        private void _testCasesLB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _model.SelectedTestCases.Clear();
            _model.SelectedTestCases.AddRange(_testCasesLB.SelectedItems.Cast<string>());
        }
    }
}
