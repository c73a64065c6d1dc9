using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// mkodt options (ToolsData/VisualStudio/ODTOptions.xml)
    /// </summary>
    public class CatodtOptionPane : UserControl
    {
        private OdtOptionPaneModel _model;
        private TextBox _OthersTB;

        public CatodtOptionPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the options saved in the current workspace
        /// </summary>
        public void ReadOptions()
        {
            _model = new OdtOptionPaneModel();
            _OthersTB.Text = _model.OthersOptions.Trim();
        }

        /// <summary>
        /// The options to add to the mkodt command line (leading blank)
        /// </summary>
        public string GetOptions()
        {
            UpdateModel();
            return _model.OthersOptions;
        }

        /// <summary>
        /// Saves the options in the current workspace
        /// </summary>
        public void SaveOptions()
        {
            UpdateModel();
            _model.SaveOptions();
        }

        private void UpdateModel()
        {
            if (_model == null)
                _model = new OdtOptionPaneModel();
            _model.OthersOptions = _OthersTB.Text;
        }

        private void InitializeComponent()
        {
            _OthersTB = new TextBox { Name = "_OthersTB", Width = 400 };
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill };
            layout.Controls.AddRange(new Control[]
                {
                    new Label { Text = "mkodt options:", AutoSize = true }, _OthersTB,
                    new Label { Text = "e.g. -NOMaxTime, -NoPert, -k (keep ADL_ODT_TMP), -html", AutoSize = true }
                });
            Text = "Options";
            Controls.Add(layout);
        }
    }
}
