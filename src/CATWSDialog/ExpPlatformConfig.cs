using System.IO;
using System.Xml.Serialization;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// 3DEXPERIENCE platform the mweb server works with, kept in the workspace's ToolsData/VisualStudio/ExpPlatformConfig.xml
    /// </summary>
    public class ExpPlatformConfig
    {
        private static string FilePath
        {
            get { return Path.Combine(CatToolServices.Instance.CurrentWorkspacePath ?? "", "ToolsData", "VisualStudio", "ExpPlatformConfig.xml"); }
        }

        /// <summary>
        /// The platform saved for the current workspace, an empty one when none was
        /// </summary>
        public static ExpPlatformConfig Get()
        {
            if (!File.Exists(FilePath))
                return new ExpPlatformConfig();
            using (var stream = File.OpenRead(FilePath))
                return (ExpPlatformConfig)new XmlSerializer(typeof(ExpPlatformConfig)).Deserialize(stream);
        }

        public string Server { get; set; }

        public string Space { get; set; }

        public string Dashboard { get; set; }

        public void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
                new XmlSerializer(typeof(ExpPlatformConfig)).Serialize(stream, this);
        }
    }
}
