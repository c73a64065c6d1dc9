using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

namespace QuavaNex.VisualStudio.CATWSViewBase.Model
{
    /// <summary>
    /// An element of the workspace on disk: the workspace, a framework, a module or a data folder
    /// </summary>
    public abstract class CatWsViewObject
    {
        protected CatWsViewObject(string path, string name, CatWsViewObject parent)
        {
            Name = name;
            Parent = parent;
            if (path != null && name != null)
                FullPath = Path.Combine(path, name);
        }

        public string FullPath { get; protected set; }

        public string Name { get; private set; }

        public CatWsViewObject Parent { get; private set; }

        /// <summary>
        /// Framework name given to mkice -F for the identity card; empty where there is none
        /// </summary>
        public string LsFwId
        {
            get { return FullPath != null && CatFramework.IsAFramework(FullPath) ? Name : ""; }
        }

        /// <summary>
        /// Removes the folder of the object from disk
        /// </summary>
        public void Delete()
        {
            if (Directory.Exists(FullPath))
                Directory.Delete(FullPath, true);
        }

        /// <summary>
        /// Asks the Properties window to show the current values of the object
        /// </summary>
        public void RefreshPropertyPane()
        {
            var shell = CatToolServices.Instance.ServiceProvider?.GetService(typeof(SVsUIShell)) as IVsUIShell;
            shell?.RefreshPropertyBrowser(0);
        }

        public abstract bool GetTreeNode(int expandLevel, out CatwsViewTreeNode wsNode);

        public abstract void FillContextualMenu(ref ContextMenuStrip ctxtMenu);

        public override string ToString()
        {
            return Name;
        }
    }
}
