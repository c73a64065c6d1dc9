using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// New workspace dialog: the page of the chosen provider
    /// </summary>
    public class CatNewForm : Form
    {
        public CatNewForm(List<CATWSViewToolBarAdaptor> adaptors, string workspaceName)
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }

        public string WsName { get; private set; }
    }
}
