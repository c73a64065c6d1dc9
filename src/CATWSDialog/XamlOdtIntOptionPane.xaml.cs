using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Interaction logic for XamlOdtIntOptionPane.xaml: wizard page of the mkodtjobs options of OdtIntOptionPaneModel
    /// (number of jobs, plain replay, memory check or coverage, other options)
    /// </summary>
    public partial class XamlOdtIntOptionPane : UserControl
    {
        private readonly OdtIntOptionPaneModel _model;

        /// <summary>
        /// Shows the options the model read from the workspace
        /// </summary>
        public XamlOdtIntOptionPane(OdtIntOptionPaneModel model)
        {
            InitializeComponent();
            _model = model;

            var jobs = Enumerable.Range(1, 64).Select(i => i.ToString()).ToList();
            _jobsCB.ItemsSource = jobs;
            _jobsCB.SelectedItem = jobs.Contains(model.NumberOfJobs) ? model.NumberOfJobs : "1";

            bool memoryCheck = model.WithReplayMemoryCheck;
            bool coverage = !memoryCheck && model.WithCoverage;
            _memoryCheckRB.IsChecked = memoryCheck;
            _coverageRB.IsChecked = coverage;
            _plainRB.IsChecked = !memoryCheck && !coverage;

            _othersTB.Text = model.OthersOptions.Trim();
        }

        private void _jobsCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _model.NumberOfJobs = (string)_jobsCB.SelectedItem;
        }

        private void Replay_Checked(object sender, RoutedEventArgs e)
        {
            _model.WithReplayMemoryCheck = _memoryCheckRB.IsChecked == true;
            _model.WithCoverage = _coverageRB.IsChecked == true;
        }

        private void _othersTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            _model.OthersOptions = _othersTB.Text;
        }
    }
}
