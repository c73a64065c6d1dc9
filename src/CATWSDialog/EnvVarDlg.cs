using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// User environment variables of the workspace (ToolsData/env.dat)
    /// </summary>
    public class EnvVarDlg : Form
    {
        private DataGridView _VarGrid;
        private Button _OKBtn;
        private Button _CancelBtn;

        /// <summary>
        /// Shows the variables of ToolsData/env.dat of the current workspace
        /// </summary>
        public EnvVarDlg()
        {
            InitializeComponent();
            foreach (KeyValuePair<string, string> variable in ReadVariables())
                _VarGrid.Rows.Add(variable.Key, variable.Value);
        }

        /// <summary>
        /// The user variables of the current workspace as NAME=VALUE lines, to add to the TCK environment
        /// </summary>
        public static string CompleteVarList()
        {
            return string.Concat(ReadVariables().Select(v => Environment.NewLine + v.Key + "=" + v.Value));
        }

        /// <summary>
        /// Writes the variables shown to env.dat, gives them to the environment the commands run with,
        /// and returns how many were added, changed or removed
        /// </summary>
        public int OverwriteEnvironment()
        {
            List<KeyValuePair<string, string>> before = ReadVariables();
            var after = new List<KeyValuePair<string, string>>();
            foreach (DataGridViewRow row in _VarGrid.Rows)
            {
                string name = Convert.ToString(row.Cells[0].Value).Trim();
                if (row.IsNewRow || name.Length == 0 || after.Any(v => v.Key == name))
                    continue;
                after.Add(new KeyValuePair<string, string>(name, Convert.ToString(row.Cells[1].Value)));
            }

            int changes = after.Count(v => !before.Contains(v)) + before.Count(v => after.All(a => a.Key != v.Key));
            if (changes > 0)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(EnvFile));
                File.WriteAllLines(EnvFile, after.Select(v => v.Key + "=" + v.Value));
                // over the TCK environment, as MkMkEngineUI joins the two
                var services = CatToolServices.Instance;
                services.afterChangeDictionary = services.OverWriteEnvironment(services.BuildEnv + CompleteVarList());
            }
            return changes;
        }

        private static string EnvFile
        {
            get { return Path.Combine(CatToolServices.Instance.CurrentWorkspacePath ?? "", "ToolsData", "env.dat"); }
        }

        /// <summary>
        /// NAME=VALUE lines of env.dat (blank lines and lines without '=' are skipped)
        /// </summary>
        private static List<KeyValuePair<string, string>> ReadVariables()
        {
            var variables = new List<KeyValuePair<string, string>>();
            if (!File.Exists(EnvFile))
                return variables;
            foreach (string line in File.ReadAllLines(EnvFile))
            {
                int equal = line.IndexOf('=');
                if (equal > 0)
                    variables.Add(new KeyValuePair<string, string>(line.Substring(0, equal).Trim(), line.Substring(equal + 1)));
            }
            return variables;
        }

        private void InitializeComponent()
        {
            _VarGrid = new DataGridView
            {
                Name = "_VarGrid",
                Dock = DockStyle.Fill,
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = true,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            _VarGrid.Columns.Add("Name", "Name");
            _VarGrid.Columns.Add("Value", "Value");
            _OKBtn = new Button { Name = "_OKBtn", Text = "OK", DialogResult = DialogResult.OK };
            _CancelBtn = new Button { Name = "_CancelBtn", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _CancelBtn, _OKBtn });

            Text = "Environment variables of the workspace";
            ClientSize = new System.Drawing.Size(520, 340);
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = _OKBtn;
            CancelButton = _CancelBtn;
            Controls.Add(_VarGrid);
            Controls.Add(buttons);
        }
    }
}
