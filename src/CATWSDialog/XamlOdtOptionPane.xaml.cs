using System.Windows.Controls;
using QuavaNex.VisualStudio.CATWSDialog.model;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Interaction logic for XamlOdtOptionPane.xaml: wizard page of the mkodt options of OdtOptionPaneModel
    /// </summary>
    public partial class XamlOdtOptionPane : UserControl
    {
        private readonly OdtOptionPaneModel _model;

        /// <summary>
        /// Shows the options the model read from the workspace
        /// </summary>
        public XamlOdtOptionPane(OdtOptionPaneModel model)
        {
            InitializeComponent();
            _model = model;
            _othersTB.Text = model.OthersOptions.Trim();
        }

        private void _othersTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            _model.OthersOptions = _othersTB.Text;
        }
    }
}
