/*
 * Represents a module folder, named after its last path segment.
 */
namespace QuavaNex.VisualStudio.IDE.Business.Local.Model
{
    /// <summary>
    /// A module of a framework
    /// </summary>
    public class Module
    {
        public Module(string path)
        {
            Path = path;
            // A path ending with a separator gives an empty Name.
            Name = System.IO.Path.GetFileName(path);
        }

        public string Path { get; private set; }

        public string Name { get; private set; }
    }
}
