/*
 * Keeps the list of recently used workspaces as XML in the user's roaming application data folder.
 * The single instance is built on first access to Instance: it loads the file when one exists and
 * otherwise starts empty. Save writes the whole list back and creates the folder when needed.
 * CurrentWorkspaceInfo is a separate static value and is not saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace QuavaNex.VisualStudio.CATSCMBase
{
    /// <summary>
    /// Recently used workspaces, kept in the user's settings folder
    /// </summary>
    public class WsMRU
    {
        private static WsMRU _instance;

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<WsOpenInfo>));

        private WsMRU()
        {
            NonScmWsRU = new List<WsOpenInfo>();
        }

        private static string FilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                    "QuavaNex", "CATWSViewBase", "WsMRU.xml");
            }
        }

        /// <summary>
        /// The list, read from the user's settings folder on first use
        /// </summary>
        public static WsMRU Instance
        {
            get
            {
                if (_instance == null)
                {
                    var mru = new WsMRU();
                    if (File.Exists(FilePath))
                    {
                        using (var stream = File.OpenRead(FilePath))
                            mru.NonScmWsRU = (List<WsOpenInfo>)Serializer.Deserialize(stream);
                    }
                    // _instance is set only after the read succeeds, so an exception while loading
                    // leaves it null and the next access tries again.
                    _instance = mru;
                }
                return _instance;
            }
        }

        /// <summary>
        /// The workspace opened last
        /// </summary>
        public static WsOpenInfo CurrentWorkspaceInfo { get; set; }

        public List<WsOpenInfo> NonScmWsRU { get; set; }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // File.Create truncates any existing file, so the list on disk is replaced whole.
            using (var stream = File.Create(FilePath))
                Serializer.Serialize(stream, NonScmWsRU);
        }
    }
}
