/*
 * Hosts a list of UserControl pages in one panel and steps between them with Back and Next. Finish
 * closes the form with OK and Cancel closes it with Cancel. Pages are added with AddTab before
 * StartDialog shows the first one. _current records which page is shown, so the button handlers
 * can move one step either way.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Wizard over tabs: Back, Next, Finish
    /// </summary>
    public class CatWizardForm : Form
    {
        private readonly List<UserControl> _tabs = new List<UserControl>();
        private int _current;
        private Panel _PagePanel;
        private Button _BackBtn;
        private Button _NextBtn;
        private Button _FinishBtn;
        private Button _CancelBtn;

        public CatWizardForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a page after the others
        /// </summary>
        public void AddTab(UserControl tab)
        {
            if (tab == null) throw new ArgumentNullException("tab");
            tab.Dock = DockStyle.Fill;
            _tabs.Add(tab);
        }

        /// <summary>
        /// Shows the first page; ShowDialog then gives OK when Finish is pressed
        /// </summary>
        public void StartDialog()
        {
            ShowTab(0);
        }

        private void ShowTab(int index)
        {
            _current = index;
            _PagePanel.Controls.Clear();
            if (_tabs.Count > 0)
                _PagePanel.Controls.Add(_tabs[index]);
            // With no pages, index 0 counts as the last page (0 >= -1), so only Finish and Cancel
            // are enabled.
            bool last = index >= _tabs.Count - 1;
            _BackBtn.Enabled = index > 0;
            _NextBtn.Enabled = !last;
            _FinishBtn.Enabled = last;
            AcceptButton = last ? _FinishBtn : _NextBtn;
        }

        private void InitializeComponent()
        {
            _PagePanel = new Panel { Name = "_PagePanel", Dock = DockStyle.Fill, Padding = new Padding(8) };
            _BackBtn = new Button { Name = "_BackBtn", Text = "< Back" };
            _NextBtn = new Button { Name = "_NextBtn", Text = "Next >" };
            _FinishBtn = new Button { Name = "_FinishBtn", Text = "Finish", DialogResult = DialogResult.OK };
            _CancelBtn = new Button { Name = "_CancelBtn", Text = "Cancel", DialogResult = DialogResult.Cancel };
            _BackBtn.Click += (sender, e) => ShowTab(_current - 1);
            _NextBtn.Click += (sender, e) => ShowTab(_current + 1);

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _CancelBtn, _FinishBtn, _NextBtn, _BackBtn });

            ClientSize = new System.Drawing.Size(560, 420);
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = _CancelBtn;
            Controls.Add(_PagePanel);
            Controls.Add(buttons);
        }
    }
}
