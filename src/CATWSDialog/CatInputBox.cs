using System;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Asks one value
    /// </summary>
    public class CatInputBox : Form
    {
        public Label _Label;
        public TextBox _TBEdit;

        public CatInputBox()
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }
    }
}
