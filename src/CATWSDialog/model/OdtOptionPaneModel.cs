using System.IO;
using System.Xml.Linq;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATWSDialog.model
{
    /// <summary>
    /// mkodt options of the workspace, kept in ToolsData/VisualStudio/ODTOptions.xml
    /// (the file MkmkEngine.ImportSettings copies from another workspace)
    /// </summary>
    public class OdtOptionPaneModel
    {
        private string _othersOptions = "";

        /// <summary>
        /// Reads the options saved in the current workspace (none: the defaults)
        /// </summary>
        public OdtOptionPaneModel()
        {
            XElement root = LoadFile();
            OthersOptions = (string)root.Element("OthersOptions");
            ReadOptions(root);
        }

        /// <summary>
        /// ToolsData/VisualStudio/ODTOptions.xml of the current workspace
        /// </summary>
        public static string OptionsFile
        {
            get { return Path.Combine(CatToolServices.Instance.CurrentWorkspacePath ?? "", "ToolsData", "VisualStudio", "ODTOptions.xml"); }
        }

        /// <summary>
        /// mkodt options typed by the user, as they are added to the command line:
        /// "" or a leading blank followed by the options
        /// </summary>
        public string OthersOptions
        {
            get { return _othersOptions; }
            set { _othersOptions = string.IsNullOrWhiteSpace(value) ? "" : " " + value.Trim(); }
        }

        /// <summary>
        /// Writes the options in ODTOptions.xml, keeping the values of the other panes
        /// </summary>
        public void SaveOptions()
        {
            XElement root = LoadFile();
            root.SetElementValue("OthersOptions", OthersOptions.Trim());
            WriteOptions(root);
            Directory.CreateDirectory(Path.GetDirectoryName(OptionsFile));
            root.Save(OptionsFile);
        }

        /// <summary>
        /// Reads the options of a derived pane
        /// </summary>
        protected virtual void ReadOptions(XElement root)
        {
        }

        /// <summary>
        /// Writes the options of a derived pane
        /// </summary>
        protected virtual void WriteOptions(XElement root)
        {
        }

        private static XElement LoadFile()
        {
            if (!File.Exists(OptionsFile))
                return new XElement("ODTOptions");
            return XElement.Load(OptionsFile);
        }
    }
}
