using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Small window telling the action in progress
    /// </summary>
    public class CatCurrentAction : Form
    {
        private readonly Label _actionLbl;

        public CatCurrentAction()
        {
            _actionLbl = new Label
                {
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Name = "_actionLbl"
                };
            Controls.Add(_actionLbl);
            ClientSize = new Size(360, 60);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "CatCurrentAction";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
        }

        /// <summary>
        /// Text of the action in progress; shown at once, the caller keeping the UI thread busy
        /// </summary>
        public string MacroAction
        {
            get { return _actionLbl.Text; }
            set
            {
                _actionLbl.Text = value;
                if (Visible)
                    _actionLbl.Refresh();
            }
        }

        /// <summary>
        /// Painted as soon as shown: the action runs on the UI thread
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                Refresh();
        }

        /// <summary>
        /// Hides the window at the end of the action
        /// </summary>
        public void NoShow()
        {
            Hide();
        }
    }
}
