/*
 * Fixed dialog that asks for one text value. Callers set the prompt in the public label and read
 * the answer from the public edit box. Enter and Escape act as OK and Cancel, each closing with
 * its DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Asks one value: a label, an edit box, OK and Cancel
    /// </summary>
    public class CatInputBox : Form
    {
        public Label _Label;
        public TextBox _TBEdit;
        private Button _OKBtn;
        private Button _CancelBtn;

        public CatInputBox()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _Label = new Label();
            _TBEdit = new TextBox();
            _OKBtn = new Button();
            _CancelBtn = new Button();
            SuspendLayout();

            _Label.AutoSize = true;
            _Label.Location = new Point(12, 12);
            _Label.Name = "_Label";

            _TBEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _TBEdit.Location = new Point(12, 34);
            _TBEdit.Name = "_TBEdit";
            _TBEdit.Size = new Size(336, 20);
            _TBEdit.TabIndex = 0;

            _OKBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _OKBtn.DialogResult = DialogResult.OK;
            _OKBtn.Location = new Point(192, 68);
            _OKBtn.Name = "_OKBtn";
            _OKBtn.Size = new Size(75, 23);
            _OKBtn.TabIndex = 1;
            _OKBtn.Text = "OK";

            _CancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _CancelBtn.DialogResult = DialogResult.Cancel;
            _CancelBtn.Location = new Point(273, 68);
            _CancelBtn.Name = "_CancelBtn";
            _CancelBtn.Size = new Size(75, 23);
            _CancelBtn.TabIndex = 2;
            _CancelBtn.Text = "Cancel";

            AcceptButton = _OKBtn;
            CancelButton = _CancelBtn;
            ClientSize = new Size(360, 103);
            Controls.Add(_Label);
            Controls.Add(_TBEdit);
            Controls.Add(_OKBtn);
            Controls.Add(_CancelBtn);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CatInputBox";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
