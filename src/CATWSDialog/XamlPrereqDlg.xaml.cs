using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using QuavaNex.VisualStudio.CATSCMBase;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Interaction logic for XamlPrereqDlg.xaml: the prerequisite workspaces in their order, the start program
    /// of the workspace and the folder where to copy the build-time folders (the WPF twin of PrereqDlg)
    /// </summary>
    public partial class XamlPrereqDlg : Window
    {
        private readonly ObservableCollection<string> _paths;

        public XamlPrereqDlg(IEnumerable<string> pathList)
        {
            InitializeComponent();
            _paths = new ObservableCollection<string>(pathList);
            _pathLB.ItemsSource = _paths;
            WsOpenInfo info = WsMRU.CurrentWorkspaceInfo;
            _exeTB.Text = info != null ? info.StartProgram ?? "" : "";
        }

        /// <summary>
        /// Copy the build-time folders into CopyPrereqPath
        /// </summary>
        public bool CopyPrereq
        {
            get { return _copyChk.IsChecked == true; }
            set { _copyChk.IsChecked = value; }
        }

        /// <summary>
        /// The folder typed for the copy (kept even when the copy is not asked)
        /// </summary>
        public string CopyPrereqPath
        {
            get { return _targetPathTB.Text; }
            set { _targetPathTB.Text = value ?? ""; }
        }

        /// <summary>
        /// The program to start (empty: the default one)
        /// </summary>
        public string Executable
        {
            get { return _exeTB.Text; }
        }

        /// <summary>
        /// The prerequisite workspaces in their order
        /// </summary>
        public IEnumerable<string> PathList
        {
            get { return _paths; }
        }

        /// <summary>
        /// The folder where to copy the build-time folders, "" when the copy is not asked
        /// </summary>
        public string copyTargetPath
        {
            get { return CopyPrereq ? CopyPrereqPath : ""; }
        }

        private void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            using (var browser = new System.Windows.Forms.FolderBrowserDialog { Description = "Prerequisite workspace" })
            {
                if (browser.ShowDialog() != System.Windows.Forms.DialogResult.OK || _paths.Contains(browser.SelectedPath))
                    return;
                _paths.Add(browser.SelectedPath);
            }
        }

        private void RemoveBtn_Click(object sender, RoutedEventArgs e)
        {
            if (_pathLB.SelectedIndex >= 0)
                _paths.RemoveAt(_pathLB.SelectedIndex);
        }

        private void UpBtn_Click(object sender, RoutedEventArgs e)
        {
            Move(-1);
        }

        private void DownBtn_Click(object sender, RoutedEventArgs e)
        {
            Move(1);
        }

        private void Move(int shift)
        {
            int index = _pathLB.SelectedIndex;
            int target = index + shift;
            if (index < 0 || target < 0 || target >= _paths.Count)
                return;
            _paths.Move(index, target);
            _pathLB.SelectedIndex = target;
        }

        private void BrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            using (var browser = new System.Windows.Forms.FolderBrowserDialog { Description = "Folder where to copy the build-time folders", SelectedPath = _targetPathTB.Text })
            {
                if (browser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    _targetPathTB.Text = browser.SelectedPath;
            }
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
