/*
 * Holds the mkmk options of the current workspace and turns them into a command line. They are
 * read from and written to an XML file under the workspace's ToolsData/VisualStudio folder with
 * XmlSerializer. Get returns the defaults when no file exists; Write creates the folder and
 * replaces the file. The path is rebuilt on every use from CatToolServices, so the file follows
 * whichever workspace is current.
 */
using System.IO;
using System.Xml.Serialization;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATSCMBase
{
    /// <summary>
    /// mkmk options of the workspace, kept in ToolsData/VisualStudio/mkmkOptions.xml
    /// </summary>
    public class MkmkOptions
    {
        private static string FilePath
        {
            // A null workspace path becomes empty, which gives a relative path under the process's
            // current directory.
            get { return Path.Combine(CatToolServices.Instance.CurrentWorkspacePath ?? "", "ToolsData", "VisualStudio", "mkmkOptions.xml"); }
        }

        public static bool SavedOnDisk()
        {
            return File.Exists(FilePath);
        }

        /// <summary>
        /// The options saved for the current workspace, the defaults when none were
        /// </summary>
        public static MkmkOptions Get()
        {
            if (!SavedOnDisk())
                return new MkmkOptions();
            // A file that is not valid XML for this type makes Deserialize throw; the exception is
            // not caught here.
            using (var stream = File.OpenRead(FilePath))
                return (MkmkOptions)new XmlSerializer(typeof(MkmkOptions)).Deserialize(stream);
        }

        public bool Warning { get; set; }

        public bool Edit { get; set; }

        public bool Debug { get; set; }

        public bool Force { get; set; }

        public string ExtraOption { get; set; }

        /// <summary>
        /// The mkmk command-line options these settings make
        /// </summary>
        [XmlIgnore]
        public string Options
        {
            get
            {
                string options = "";
                if (Warning) options += " -W";
                if (Edit) options += " -E";
                if (Debug) options += " -g";
                if (Force) options += " -F";
                if (!string.IsNullOrEmpty(ExtraOption)) options += " " + ExtraOption.Trim();
                // Each flag adds a leading blank, and Trim drops the first one. Warning and Force
                // with ExtraOption " -j 4 " give "-W -F -j 4".
                return options.Trim();
            }
        }

        public void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
                new XmlSerializer(typeof(MkmkOptions)).Serialize(stream, this);
        }
    }
}
