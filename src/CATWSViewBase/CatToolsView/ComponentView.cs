using System;
using System.Collections;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// Component finder: the files of the workspace, filtered by name or path
    /// </summary>
    public class ComponentView : UserControl
    {
        public delegate void FillComponentList(string rootPath, Hashtable list);

        public void FillComponentListUi(string rootPath, Hashtable list)
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }
    }
}
