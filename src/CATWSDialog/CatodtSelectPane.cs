using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// ODT test cases to replay
    /// </summary>
    public class CatodtSelectPane : UserControl
    {
        private readonly OdtSelectPaneModel _model = new OdtSelectPaneModel();
        private CheckedListBox _TestCasesCLB;

        /// <summary>
        /// Lists the test cases of the current workspace, those of the last replay checked
        /// </summary>
        public CatodtSelectPane()
        {
            InitializeComponent();
            foreach (string testCase in _model.TestCases)
                _TestCasesCLB.Items.Add(testCase, _model.SelectedTestCases.Contains(testCase));
            _TestCasesCLB.ItemCheck += OnItemCheck;
        }

        /// <summary>
        /// Writes the checked test cases to the list file of mkodt -L and returns its path
        /// </summary>
        public string GetOdtListFile()
        {
            return _model.OdtListFile;
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            string testCase = (string)_TestCasesCLB.Items[e.Index];
            _model.SelectedTestCases.Remove(testCase);
            if (e.NewValue == CheckState.Checked)
                _model.SelectedTestCases.Add(testCase);
        }

        private void InitializeComponent()
        {
            _TestCasesCLB = new CheckedListBox { Name = "_TestCasesCLB", Dock = DockStyle.Fill, CheckOnClick = true };
            Text = "Test cases";
            Controls.Add(_TestCasesCLB);
            Controls.Add(new Label { Text = "Test cases to replay (framework, type, name):", Dock = DockStyle.Top, AutoSize = true });
        }
    }
}
