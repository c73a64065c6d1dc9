/*
 * Collects the workspace path, tool level, image, solution and two flags for the open and new
 * workspace dialogs. The tool list is filled from tck_list output. In open mode the workspace list
 * is filled from the recently used entries, and choosing one copies back the settings it was last
 * opened with. IsValid checks the path against the mode and shows the reason on the page, and
 * GetNewMruList builds the updated recently used list with the current choices on top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Page of the open / new workspace dialogs: workspace path, tool level, image and options
    /// </summary>
    public class OpenWsPane : UserControl
    {
        /// <summary>
        /// mode of the page: create a new workspace
        /// </summary>
        private const int NewMode = 1;
        /// <summary>
        /// mode of the page: open an existing workspace, chosen among the recently used ones or browsed
        /// </summary>
        private const int OpenMode = 2;

        /// <summary>
        /// Never null after the constructor; it is searched by path and reused, in its order, as
        /// the tail of the list GetNewMruList returns.
        /// </summary>
        private readonly List<WsOpenInfo> _mru;
        /// <summary>
        /// Set once by the constructor and compared with NewMode and OpenMode to choose how the
        /// list is filled, how the path is checked and what the folder browser selects.
        /// </summary>
        private readonly int _mode;

        public TextBox _TESolution;
        public CheckBox _CBDisableRT;
        public CheckBox _32BitCB;
        private ComboBox _workspaceCB;
        private Button _browseBtn;
        private ComboBox _toolCB;
        private TextBox _imageTB;
        private Label _messageLbl;

        /// <summary>
        /// Page of the dialogs
        /// </summary>
        /// <param name="mru">recently used workspaces, most recent first (open mode)</param>
        /// <param name="tckList">output of tck_list: one tool level a line</param>
        /// <param name="mode">1: new workspace, 2: open workspace</param>
        public OpenWsPane(List<WsOpenInfo> mru, string tckList, int mode)
        {
            _mru = mru ?? new List<WsOpenInfo>();
            _mode = mode;
            InitializeComponent();

            using (var reader = new StringReader(tckList ?? ""))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Lines are trimmed, and blank or repeated ones are skipped, so a level listed
                    // twice, once with trailing blanks, appears once.
                    line = line.Trim();
                    if (line.Length > 0 && !_toolCB.Items.Contains(line))
                        _toolCB.Items.Add(line);
                }
            }
            if (_toolCB.Items.Count > 0)
                _toolCB.SelectedIndex = 0;

            if (_mode == OpenMode)
            {
                foreach (WsOpenInfo info in _mru)
                    _workspaceCB.Items.Add(info.Workspace);
                // Selecting the first entry raises SelectedIndexChanged, which fills the other
                // fields from that workspace's stored entry and so replaces the tool level
                // preselected above.
                if (_workspaceCB.Items.Count > 0)
                    _workspaceCB.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Help topic of the page
        /// </summary>
        public string HelpIndex { get; set; }

        /// <summary>
        /// Full path of the workspace
        /// </summary>
        public string CurrentWorkspace
        {
            get { return _workspaceCB.Text.Trim(); }
        }

        /// <summary>
        /// Tool level (TCK) of the workspace
        /// </summary>
        public string CurrentTool
        {
            get { return _toolCB.Text.Trim(); }
        }

        /// <summary>
        /// Image of the workspace
        /// </summary>
        public string CurrentImage
        {
            get { return _imageTB.Text.Trim(); }
        }

        /// <summary>
        /// Open mode: the workspace must be an existing folder.
        /// New mode: its parent folder must exist, the workspace itself must not.
        /// A refused path is told on the page.
        /// </summary>
        public bool IsValid()
        {
            string path = CurrentWorkspace;
            string message = null;
            if (_mode == OpenMode)
            {
                if (path.Length == 0 || !Directory.Exists(path))
                    message = CATWSViewBase_nls.InvalidWorkspacePath;
            }
            else if (path.Length > 0 && (Directory.Exists(path) || File.Exists(path)))
            {
                // New mode refuses the path when anything already exists there, a file as well as
                // a folder.
                message = string.Format(CATWSViewBase_nls.Directory_already_exists__Operation_cancelled_, path);
            }
            else
            {
                // For C:\ws\new the parent C:\ws must exist; a root such as C:\ gives a null
                // parent and a bare name gives an empty one, and both are refused.
                string parent = path.Length > 0 ? Path.GetDirectoryName(path) : null;
                if (string.IsNullOrEmpty(parent) || !Directory.Exists(parent))
                    message = CATWSViewBase_nls.InvalidWorkspacePath;
            }
            // An accepted path clears the label, so an earlier refusal does not stay on the page.
            _messageLbl.Text = message ?? "";
            return message == null;
        }

        /// <summary>
        /// Recently used workspaces: the chosen one first, with the choices of the page, then the others
        /// </summary>
        public List<WsOpenInfo> GetNewMruList()
        {
            string path = CurrentWorkspace;
            // The start program is not edited on this page, so it is carried over from the entry
            // already stored for this path, or left empty for a new path.
            WsOpenInfo previous = Find(path);
            var list = new List<WsOpenInfo>
                {
                    new WsOpenInfo(path, CurrentTool, CurrentImage, _TESolution.Text, _CBDisableRT.Checked,
                                   _32BitCB.Checked, previous != null ? previous.StartProgram : "")
                };
            foreach (WsOpenInfo info in _mru)
            {
                // Because paths compare without case, the old entry for the chosen workspace, in
                // any casing, is dropped rather than listed twice; the other entries keep their
                // order.
                if (list.Exists(i => SamePath(i.Workspace, info.Workspace)))
                    continue;
                list.Add(info);
            }
            return list;
        }

        private static bool SamePath(string path1, string path2)
        {
            // This is a plain ordinal comparison that ignores case; paths that differ only by a
            // trailing separator count as different.
            return string.Equals(path1, path2, StringComparison.OrdinalIgnoreCase);
        }

        private WsOpenInfo Find(string path)
        {
            return _mru.Find(i => SamePath(i.Workspace, path));
        }

        /// <summary>
        /// A workspace chosen in the list gives back the choices it was opened with
        /// </summary>
        private void WorkspaceCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            WsOpenInfo info = Find(CurrentWorkspace);
            // A path that matches no stored entry leaves the other fields as they are.
            if (info == null)
                return;
            _toolCB.Text = info.Tool;
            _imageTB.Text = info.Image;
            _TESolution.Text = info.CustomSolution;
            _CBDisableRT.Checked = info.DisableRuntime;
            _32BitCB.Checked = info.Is32Bit;
        }

        /// <summary>
        /// Open mode: the workspace folder; new mode: the folder to create it in
        /// </summary>
        private void BrowseBtn_Click(object sender, EventArgs e)
        {
            using (var dlg = new FolderBrowserDialog { ShowNewFolderButton = _mode == NewMode })
            {
                string path = CurrentWorkspace;
                // New mode starts browsing from the parent of the typed path, because the
                // workspace folder is not created yet.
                if (_mode == NewMode && path.Length > 0)
                    path = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                    dlg.SelectedPath = path;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                // New mode keeps the typed folder name and places it under the chosen folder:
                // C:\ws\new with D:\dev chosen gives D:\dev\new. With nothing typed, the chosen
                // folder itself is used. Open mode takes the chosen folder as the workspace.
                _workspaceCB.Text = _mode == NewMode
                                        ? Path.Combine(dlg.SelectedPath, Path.GetFileName(CurrentWorkspace))
                                        : dlg.SelectedPath;
            }
        }

        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel();
            _workspaceCB = new ComboBox();
            _browseBtn = new Button();
            _toolCB = new ComboBox();
            _imageTB = new TextBox();
            _TESolution = new TextBox();
            _CBDisableRT = new CheckBox();
            _32BitCB = new CheckBox();
            _messageLbl = new Label();
            layout.SuspendLayout();
            SuspendLayout();
            //
            // layout
            //
            layout.ColumnCount = 3;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.Dock = DockStyle.Fill;
            layout.Name = "layout";
            layout.RowCount = 7;
            layout.Controls.Add(NewLabel(CATWSViewBase_nls.Location), 0, 0);
            layout.Controls.Add(_workspaceCB, 1, 0);
            layout.Controls.Add(_browseBtn, 2, 0);
            layout.Controls.Add(NewLabel("Tool level:"), 0, 1);
            layout.Controls.Add(_toolCB, 1, 1);
            layout.Controls.Add(NewLabel("Image:"), 0, 2);
            layout.Controls.Add(_imageTB, 1, 2);
            layout.Controls.Add(NewLabel("Solution:"), 0, 3);
            layout.Controls.Add(_TESolution, 1, 3);
            layout.Controls.Add(_CBDisableRT, 1, 4);
            layout.Controls.Add(_32BitCB, 1, 5);
            layout.Controls.Add(_messageLbl, 1, 6);
            layout.SetColumnSpan(_messageLbl, 2);
            //
            // _workspaceCB
            //
            _workspaceCB.Dock = DockStyle.Fill;
            _workspaceCB.DropDownStyle = ComboBoxStyle.DropDown;
            _workspaceCB.Name = "_workspaceCB";
            _workspaceCB.TabIndex = 0;
            _workspaceCB.SelectedIndexChanged += WorkspaceCB_SelectedIndexChanged;
            //
            // _browseBtn
            //
            _browseBtn.AutoSize = true;
            _browseBtn.Name = "_browseBtn";
            _browseBtn.TabIndex = 1;
            _browseBtn.Text = "...";
            _browseBtn.Click += BrowseBtn_Click;
            //
            // _toolCB
            //
            _toolCB.Dock = DockStyle.Fill;
            _toolCB.DropDownStyle = ComboBoxStyle.DropDown;
            _toolCB.Name = "_toolCB";
            _toolCB.TabIndex = 2;
            //
            // _imageTB
            //
            _imageTB.Dock = DockStyle.Fill;
            _imageTB.Name = "_imageTB";
            _imageTB.TabIndex = 3;
            //
            // _TESolution
            //
            _TESolution.Dock = DockStyle.Fill;
            _TESolution.Name = "_TESolution";
            _TESolution.TabIndex = 4;
            //
            // _CBDisableRT
            //
            _CBDisableRT.AutoSize = true;
            _CBDisableRT.Name = "_CBDisableRT";
            _CBDisableRT.TabIndex = 5;
            _CBDisableRT.Text = "Disable the runtime view";
            //
            // _32BitCB
            //
            _32BitCB.AutoSize = true;
            _32BitCB.Name = "_32BitCB";
            _32BitCB.TabIndex = 6;
            _32BitCB.Text = "32 bits";
            //
            // _messageLbl
            //
            _messageLbl.AutoSize = true;
            _messageLbl.ForeColor = Color.Red;
            _messageLbl.Name = "_messageLbl";
            //
            // OpenWsPane
            //
            Controls.Add(layout);
            Name = "OpenWsPane";
            Size = new Size(480, 200);
            layout.ResumeLayout(false);
            layout.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Anchored only on the left, so inside its table cell the label keeps to the left and is
        /// centred vertically against its field.
        /// </summary>
        private static Label NewLabel(string text)
        {
            return new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = text };
        }
    }
}
