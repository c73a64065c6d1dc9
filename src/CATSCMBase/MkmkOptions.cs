using System;

namespace QuavaNex.VisualStudio.CATSCMBase
{
    /// <summary>
    /// mkmk options of the workspace (ToolsData/VisualStudio/mkmkOptions.xml)
    /// </summary>
    public class MkmkOptions
    {
        public static bool SavedOnDisk()
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }

        public static MkmkOptions Get()
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }

        public bool Warning { get; set; }

        public bool Edit { get; set; }

        public bool Debug { get; set; }

        public bool Force { get; set; }

        public string ExtraOption { get; set; }

        public string Options
        {
            get { throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine"); }
        }

        public void Write()
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }
    }
}
