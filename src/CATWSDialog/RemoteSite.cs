using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// A 3DEXPERIENCE server
    /// </summary>
    public class RemoteSite
    {
        public string name;
        public string spaceUrl;
        public string dashBoardUrl;

        /// <summary>
        /// The servers of the file written by mkListEnoviaEnv -xml:
        /// &lt;RemoteSites&gt;&lt;RemoteSite name="..." spaceUrl="..." dashBoardUrl="..."/&gt;...&lt;/RemoteSites&gt;
        /// (an empty or missing file: no server)
        /// </summary>
        public static List<RemoteSite> ReadList(string listFile)
        {
            if (!File.Exists(listFile) || new FileInfo(listFile).Length == 0)
                return new List<RemoteSite>();
            return XDocument.Load(listFile).Descendants("RemoteSite")
                .Select(site => new RemoteSite
                    {
                        name = (string)site.Attribute("name"),
                        spaceUrl = (string)site.Attribute("spaceUrl"),
                        dashBoardUrl = (string)site.Attribute("dashBoardUrl")
                    })
                .ToList();
        }
    }
}
