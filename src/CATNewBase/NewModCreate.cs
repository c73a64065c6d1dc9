/*
 * Asks the user for a module name and creates it in the framework folder given to the constructor:
 * the module folder, empty src and LocalInterfaces subfolders, and an Imakefile.mk declaring a
 * shared library. Cancelling, giving an empty name or naming an existing path stops before
 * anything is created.
 */
using System.IO;
using QuavaNex.VisualStudio.CATWSViewBase;
using QuavaNex.VisualStudio.CATWSViewBase.Model;

namespace QuavaNex.VisualStudio.CATNewBase
{
    /// <summary>
    /// Creates a module in a framework: name.m with src, LocalInterfaces and its Imakefile.mk
    /// </summary>
    public class NewModCreate : NewCreateAdaptor
    {
        private readonly string _frameworkPath;

        public NewModCreate(string fullPath)
        {
            _frameworkPath = fullPath;
        }

        public override void Execute()
        {
            string name = AskName(CATWSViewBase_nls.NewModule);
            if (name.Length == 0)
                return;
            // A name that CatModule.IsAModule does not accept gets ".m" appended, so "MyMod"
            // becomes "MyMod.m".
            if (!CatModule.IsAModule(name))
                name += ".m";

            string modPath = Path.Combine(_frameworkPath, name);
            if (AlreadyExists(modPath, CATWSViewBase_nls.NewModule))
                return;

            Directory.CreateDirectory(Path.Combine(modPath, "src"));
            Directory.CreateDirectory(Path.Combine(modPath, "LocalInterfaces"));
            // The makefile header uses the name without its extension, so "MyMod.m" writes "SHARED
            // LIBRARY MyMod". LINK_WITH starts empty.
            File.WriteAllText(Path.Combine(modPath, "Imakefile.mk"),
                "#\r\n" +
                "# SHARED LIBRARY " + Path.GetFileNameWithoutExtension(name) + "\r\n" +
                "#\r\n" +
                "BUILT_OBJECT_TYPE=SHARED LIBRARY\r\n" +
                "\r\n" +
                "LINK_WITH=\r\n");
        }
    }
}
