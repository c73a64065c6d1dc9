/*
 * Edits the ordered list of prerequisite workspace folders, the start program, and an optional
 * folder to copy build-time folders into. The list starts from the paths given and can be
 * extended, pruned and reordered. The caller reads it back with GetPathList, and reads the start
 * program through Executable, which follows the text box as it is edited. The target folder and
 * its browse button stay disabled until the copy box is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATSCMBase;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Prerequisite workspaces
    /// </summary>
    public class PrereqDlg : Form
    {
        public CheckBox checkBox1;
        public TextBox targetPathEB;
        private ListBox _PathLB;
        private Button _AddBtn;
        private Button _RemoveBtn;
        private Button _UpBtn;
        private Button _DownBtn;
        private TextBox _ExeTB;
        private Button _BrowseBtn;
        private Button _OKBtn;
        private Button _CancelBtn;

        /// <summary>
        /// Shows the prerequisite workspaces in their order and the start program of the workspace
        /// </summary>
        public PrereqDlg(List<string> paths)
        {
            if (paths == null) throw new ArgumentNullException("paths");
            InitializeComponent();
            foreach (string path in paths)
                _PathLB.Items.Add(path);
            WsOpenInfo info = WsMRU.CurrentWorkspaceInfo;
            // With no current workspace entry, or one without a start program, the box starts
            // empty.
            _ExeTB.Text = info != null ? info.StartProgram ?? "" : "";
            // Setting Text to the empty string it already holds raises no TextChanged, so
            // Executable is set here directly.
            Executable = _ExeTB.Text;
            // These start disabled to match the unchecked copy box; the CheckedChanged handler
            // then switches both together.
            targetPathEB.Enabled = false;
            _BrowseBtn.Enabled = false;
        }

        /// <summary>
        /// The program to start (empty: the default one)
        /// </summary>
        public string Executable { get; private set; }

        /// <summary>
        /// The prerequisite workspaces in their order; path receives the folder where to copy
        /// the build-time folders when the copy is asked
        /// </summary>
        public List<string> GetPathList(ref string path)
        {
            // path keeps the caller's value unless the copy is checked and a folder is typed, so
            // what the caller passes acts as the default.
            if (checkBox1.Checked && !string.IsNullOrEmpty(targetPathEB.Text))
                path = targetPathEB.Text;
            return _PathLB.Items.Cast<string>().ToList();
        }

        private void OnAdd(object sender, EventArgs e)
        {
            using (var browser = new FolderBrowserDialog { Description = "Prerequisite workspace" })
            {
                // Cancelling, or choosing a folder already listed with exactly the same text, adds
                // nothing.
                if (browser.ShowDialog(this) != DialogResult.OK || _PathLB.Items.Contains(browser.SelectedPath))
                    return;
                _PathLB.Items.Add(browser.SelectedPath);
            }
        }

        private void OnRemove(object sender, EventArgs e)
        {
            if (_PathLB.SelectedIndex >= 0)
                _PathLB.Items.RemoveAt(_PathLB.SelectedIndex);
        }

        private void OnMove(int shift)
        {
            int index = _PathLB.SelectedIndex;
            // Up passes -1 and Down passes +1. With nothing selected, or when moving the first
            // item up or the last item down, nothing happens: index 2 of 3 items moved down gives
            // target 3, which is refused.
            int target = index + shift;
            if (index < 0 || target < 0 || target >= _PathLB.Items.Count)
                return;
            object item = _PathLB.Items[index];
            _PathLB.Items.RemoveAt(index);
            _PathLB.Items.Insert(target, item);
            // The moved item is selected again, so repeated clicks keep moving the same entry.
            _PathLB.SelectedIndex = target;
        }

        private void OnBrowseTarget(object sender, EventArgs e)
        {
            using (var browser = new FolderBrowserDialog { Description = "Folder where to copy the build-time folders", SelectedPath = targetPathEB.Text })
            {
                if (browser.ShowDialog(this) == DialogResult.OK)
                    targetPathEB.Text = browser.SelectedPath;
            }
        }

        private void InitializeComponent()
        {
            _PathLB = new ListBox { Name = "_PathLB", Dock = DockStyle.Fill, HorizontalScrollbar = true };
            _AddBtn = new Button { Name = "_AddBtn", Text = "Add..." };
            _RemoveBtn = new Button { Name = "_RemoveBtn", Text = "Remove" };
            _UpBtn = new Button { Name = "_UpBtn", Text = "Up" };
            _DownBtn = new Button { Name = "_DownBtn", Text = "Down" };
            _AddBtn.Click += OnAdd;
            _RemoveBtn.Click += OnRemove;
            _UpBtn.Click += (sender, e) => OnMove(-1);
            _DownBtn.Click += (sender, e) => OnMove(1);
            _ExeTB = new TextBox { Name = "_ExeTB", Width = 300 };
            _ExeTB.TextChanged += (sender, e) => Executable = _ExeTB.Text;
            checkBox1 = new CheckBox { Name = "checkBox1", Text = "Copy locally the folders used at build time to:", AutoSize = true };
            targetPathEB = new TextBox { Name = "targetPathEB", Width = 300 };
            _BrowseBtn = new Button { Name = "_BrowseBtn", Text = "..." , Width = 30 };
            _BrowseBtn.Click += OnBrowseTarget;
            checkBox1.CheckedChanged += (sender, e) => targetPathEB.Enabled = _BrowseBtn.Enabled = checkBox1.Checked;
            _OKBtn = new Button { Name = "_OKBtn", Text = "OK", DialogResult = DialogResult.OK };
            _CancelBtn = new Button { Name = "_CancelBtn", Text = "Cancel", DialogResult = DialogResult.Cancel };

            var listButtons = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Right, AutoSize = true };
            listButtons.Controls.AddRange(new Control[] { _AddBtn, _RemoveBtn, _UpBtn, _DownBtn });
            var listPanel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            listPanel.Controls.Add(_PathLB);
            listPanel.Controls.Add(listButtons);
            var options = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(8) };
            var target = new FlowLayoutPanel { AutoSize = true };
            target.Controls.AddRange(new Control[] { targetPathEB, _BrowseBtn });
            options.Controls.AddRange(new Control[]
                {
                    new Label { Text = "Start program:", AutoSize = true }, _ExeTB, checkBox1, target
                });
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _CancelBtn, _OKBtn });

            Text = "Prerequisites";
            ClientSize = new System.Drawing.Size(520, 380);
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = _OKBtn;
            CancelButton = _CancelBtn;
            Controls.Add(listPanel);
            Controls.Add(options);
            Controls.Add(buttons);
        }
    }
}
