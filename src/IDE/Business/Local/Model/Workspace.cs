/*
 * Represents a workspace folder and lists its framework folders.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuavaNex.VisualStudio.CATWSViewBase.Model;

namespace QuavaNex.VisualStudio.IDE.Business.Local.Model
{
    /// <summary>
    /// A workspace on disk
    /// </summary>
    public class Workspace
    {
        public Workspace(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public bool IsInternal { get; set; }

        public IEnumerable<Framework> EnumerateFrameworks()
        {
            // A missing workspace folder yields no frameworks instead of an exception from
            // GetDirectories.
            if (!Directory.Exists(Path))
                return Enumerable.Empty<Framework>();
            // IsAFramework receives each full directory path; Framework objects are built lazily
            // as the result is enumerated.
            return Directory.GetDirectories(Path).Where(CatFramework.IsAFramework).Select(dir => new Framework(dir));
        }
    }
}
