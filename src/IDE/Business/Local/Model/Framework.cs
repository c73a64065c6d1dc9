/*
 * Represents a framework folder and lists the module folders under it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuavaNex.VisualStudio.CATWSViewBase.Model;

namespace QuavaNex.VisualStudio.IDE.Business.Local.Model
{
    /// <summary>
    /// A framework of a workspace
    /// </summary>
    public class Framework
    {
        public Framework(string path)
        {
            Path = path;
            // Name is the last path segment: "ws\FW" gives "FW", but a path ending with a
            // separator gives "".
            Name = System.IO.Path.GetFileName(path);
        }

        public string Path { get; private set; }

        public string Name { get; private set; }

        public IEnumerable<Module> EnumerateModules()
        {
            // GetDirectories runs at the call; a Module is built for each folder whose bare name
            // IsAModule accepts, only as the result is enumerated.
            return Directory.GetDirectories(Path).Where(dir => CatModule.IsAModule(System.IO.Path.GetFileName(dir))).Select(dir => new Module(dir));
        }
    }
}
