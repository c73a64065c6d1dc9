/*
 * Lets the user pick a prerequisite workspace and check which of its frameworks to copy, keeping
 * the choices in a CopyFrameworkModel whose CommandLine is read through Result. Changing the
 * prerequisite writes it to the model and refills the framework list from the model, with the
 * model's selected frameworks checked. Checking or unchecking an item updates the model's
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSViewBase;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Frameworks to copy from a prerequisite
    /// </summary>
    public class MkAttachP1 : UserControl
    {
        private readonly CopyFrameworkModel _model;
        private ComboBox _PrereqCB;
        private CheckedListBox _FrameworkCLB;

        /// <summary>
        /// Lists the prerequisites of the workspace; fwName (the framework selected in the explorer) is proposed
        /// </summary>
        public MkAttachP1(string workspacePath, string fwName)
        {
            _model = new CopyFrameworkModel(MkmkEngine.MkGetPreq(workspacePath), fwName);
            InitializeComponent();
            foreach (string preq in _model.Prerequisites)
                _PrereqCB.Items.Add(preq);
            _PrereqCB.SelectedItem = _model.SelectedPrerequisite;
            FillFrameworks();
            // The handler is attached only after SelectedItem is set, so the initial selection
            // does not run OnPrerequisiteChanged and fill the list a second time.
            _PrereqCB.SelectedIndexChanged += OnPrerequisiteChanged;
            _FrameworkCLB.ItemCheck += OnItemCheck;
        }

        public string TitleName
        {
            get { return "Copy Framework"; }
        }

        /// <summary>
        /// The command lines that copy the checked frameworks into the workspace
        /// </summary>
        public IEnumerable<string> Result
        {
            get { return _model.CommandLine; }
        }

        private void OnPrerequisiteChanged(object sender, EventArgs e)
        {
            _model.SelectedPrerequisite = (string)_PrereqCB.SelectedItem;
            FillFrameworks();
        }

        private void FillFrameworks()
        {
            _FrameworkCLB.Items.Clear();
            foreach (string fw in _model.Frameworks)
                _FrameworkCLB.Items.Add(fw, _model.SelectedFrameworks.Contains(fw));
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            string fw = (string)_FrameworkCLB.Items[e.Index];
            // ItemCheck is raised before the check state changes, so e.NewValue gives the coming
            // state; removing first and adding back only on Checked means a framework checked
            // again is not added twice.
            _model.SelectedFrameworks.Remove(fw);
            if (e.NewValue == CheckState.Checked)
                _model.SelectedFrameworks.Add(fw);
        }

        private void InitializeComponent()
        {
            _PrereqCB = new ComboBox { Name = "_PrereqCB", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            _FrameworkCLB = new CheckedListBox { Name = "_FrameworkCLB", Dock = DockStyle.Fill, CheckOnClick = true };
            Controls.Add(_FrameworkCLB);
            Controls.Add(new Label { Text = "Frameworks to copy into the workspace:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(_PrereqCB);
            Controls.Add(new Label { Text = "Prerequisite workspace:", Dock = DockStyle.Top, AutoSize = true });
        }
    }
}
