/*
 * Windows Forms dialog that hosts a WPF server list in an ElementHost filling the window above a
 * right-to-left OK/Cancel row, with Enter and Escape mapped to those buttons; after it closes,
 * getSelection reads the picked server from the hosted control.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Choice of the 3DEXPERIENCE server to debug with
    /// </summary>
    public class SetDebugPropertiesForm : Form
    {
        public ElementHost elementHostControl;
        private Button _OKBtn;
        private Button _CancelBtn;

        /// <summary>
        /// The caller puts the server list (SetDebugPropertiesWPFUserControl) in elementHostControl
        /// </summary>
        public SetDebugPropertiesForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The server picked in the list
        /// </summary>
        public RemoteSite getSelection()
        {
            // A child of any other type, or no child, gives null rather than an exception.
            var sites = elementHostControl.Child as SetDebugPropertiesWPFUserControl;
            return sites != null ? sites.SelectedSite : null;
        }

        private void InitializeComponent()
        {
            elementHostControl = new ElementHost { Name = "elementHostControl", Dock = DockStyle.Fill };
            _OKBtn = new Button { Name = "_OKBtn", Text = "OK", DialogResult = DialogResult.OK };
            _CancelBtn = new Button { Name = "_CancelBtn", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _CancelBtn, _OKBtn });

            Text = "3DEXPERIENCE platform";
            ClientSize = new System.Drawing.Size(420, 300);
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = _OKBtn;
            CancelButton = _CancelBtn;
            Controls.Add(elementHostControl);
            Controls.Add(buttons);
        }
    }
}
