using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// Open / new workspace dialog: a combo of the providers (hidden when there is one), the page of the chosen
    /// provider, OK and Cancel. The open and new forms give the calls of their provider interface.
    /// </summary>
    public abstract class CatProviderForm : Form
    {
        private readonly List<CATWSViewToolBarAdaptor> _providerList = new List<CATWSViewToolBarAdaptor>();
        private string _wsName;

        private Label label1;
        private ComboBox _provCB;
        private Panel panel1;
        private Button OKBtn;
        private Button CancelBtn;

        protected CatProviderForm(List<CATWSViewToolBarAdaptor> listbar, string workspaceName, string title)
        {
            InitializeComponent();
            Text = title;
            _wsName = workspaceName;
            // The list and the combo are filled together, so a combo index is also an index into
            // _providerList.
            foreach (CATWSViewToolBarAdaptor bar in listbar)
            {
                string name = ProviderName(bar);
                if (name == null)
                    continue;
                _providerList.Add(bar);
                _provCB.Items.Add(name);
            }
            // Setting the index raises SelectedIndexChanged, so the first provider's page is
            // activated here in the constructor. With no providers, no page is shown and OK does
            // nothing.
            if (_provCB.Items.Count > 0)
                _provCB.SelectedIndex = 0;
            if (_provCB.Items.Count == 1)
            {
                _provCB.Visible = false;
                label1.Visible = false;
            }
        }

        /// <summary>
        /// Workspace chosen
        /// </summary>
        public string WsName
        {
            get { return _wsName; }
        }

        /// <summary>
        /// Name of the provider in the combo, null when the adaptor does not provide this dialog
        /// </summary>
        protected abstract string ProviderName(CATWSViewToolBarAdaptor bar);

        /// <summary>
        /// Page of the provider, told the workspace name
        /// </summary>
        protected abstract Control ActivatePage(CATWSViewToolBarAdaptor bar, string wsName);

        protected abstract bool Validation(CATWSViewToolBarAdaptor bar);

        protected abstract int Finish(CATWSViewToolBarAdaptor bar, ref string wsName);

        protected abstract int Cancel(CATWSViewToolBarAdaptor bar);

        private void OK_Click(object sender, EventArgs e)
        {
            int index = _provCB.SelectedIndex;
            if (index < 0)
                return;
            CATWSViewToolBarAdaptor bar = _providerList[index];
            if (!Validation(bar))
                return;

            // Both buttons stay disabled while the provider finishes. They come back only on
            // failure, because success closes the dialog.
            OKBtn.Enabled = false;
            CancelBtn.Enabled = false;

            // The provider always gets a non-null name through ref.
            if (_wsName == null)
                _wsName = "";

            // A non-zero result keeps the dialog open. The other providers are then not cancelled.
            if (Finish(bar, ref _wsName) != 0)
            {
                OKBtn.Enabled = true;
                CancelBtn.Enabled = true;
                return;
            }

            // On success, every provider except the chosen one is told to cancel its task.
            for (int i = 0; i < _providerList.Count; i++)
            {
                if (i != index)
                    Cancel(_providerList[i]);
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// CancelBtn carries DialogResult.Cancel, so the form closes after this handler. Only the
        /// chosen provider is cancelled.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            int index = _provCB.SelectedIndex;
            if (index >= 0)
                Cancel(_providerList[index]);
        }

        private void ProvCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            CATWSViewToolBarAdaptor bar = _providerList[_provCB.SelectedIndex];
            // A null page leaves the previous page in the panel, but the Activate event is still
            // sent.
            Control page = ActivatePage(bar, _wsName);
            if (page != null)
            {
                page.Dock = DockStyle.Fill;
                page.Visible = true;
                panel1.Controls.Clear();
                panel1.Controls.Add(page);
            }
            CatEventManager.Instance().SendRequestEvent(new CatActivateEventArgs(CATCommands.Activate, bar));
        }

        private void InitializeComponent()
        {
            var topPanel = new TableLayoutPanel();
            var buttonPanel = new FlowLayoutPanel();
            label1 = new Label();
            _provCB = new ComboBox();
            panel1 = new Panel();
            OKBtn = new Button();
            CancelBtn = new Button();
            topPanel.SuspendLayout();
            buttonPanel.SuspendLayout();
            SuspendLayout();
            //
            // topPanel
            //
            topPanel.AutoSize = true;
            topPanel.ColumnCount = 2;
            topPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            topPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            topPanel.Controls.Add(label1, 0, 0);
            topPanel.Controls.Add(_provCB, 1, 0);
            topPanel.Dock = DockStyle.Top;
            topPanel.Name = "topPanel";
            topPanel.RowCount = 1;
            //
            // label1
            //
            label1.Anchor = AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Name = "label1";
            label1.Text = "Provider:";
            //
            // _provCB
            //
            _provCB.Dock = DockStyle.Fill;
            _provCB.DropDownStyle = ComboBoxStyle.DropDownList;
            _provCB.Name = "_provCB";
            _provCB.TabIndex = 0;
            _provCB.SelectedIndexChanged += ProvCB_SelectedIndexChanged;
            //
            // panel1
            //
            panel1.Dock = DockStyle.Fill;
            panel1.Name = "panel1";
            panel1.Padding = new Padding(5);
            panel1.TabIndex = 1;
            //
            // buttonPanel
            //
            buttonPanel.AutoSize = true;
            buttonPanel.Controls.Add(CancelBtn);
            buttonPanel.Controls.Add(OKBtn);
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Name = "buttonPanel";
            //
            // OKBtn
            //
            OKBtn.Name = "OKBtn";
            OKBtn.Size = new Size(75, 23);
            OKBtn.TabIndex = 2;
            OKBtn.Text = "OK";
            OKBtn.Click += OK_Click;
            //
            // CancelBtn
            //
            CancelBtn.DialogResult = DialogResult.Cancel;
            CancelBtn.Name = "CancelBtn";
            CancelBtn.Size = new Size(75, 23);
            CancelBtn.TabIndex = 3;
            CancelBtn.Text = "Cancel";
            CancelBtn.Click += Cancel_Click;
            //
            // CatProviderForm
            //
            AcceptButton = OKBtn;
            CancelButton = CancelBtn;
            ClientSize = new Size(600, 420);
            Controls.Add(panel1);
            Controls.Add(topPanel);
            Controls.Add(buttonPanel);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
