/*
 * Asks the user for a framework name and creates it under the workspace folder given to the
 * constructor: the framework folder, an IdentityCard subfolder and IdentityCard.xml inside it.
 * Cancelling, giving an empty name or naming an existing path stops before anything is created.
 */
using System.IO;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATNewBase
{
    /// <summary>
    /// Creates a framework in a workspace: a folder with its IdentityCard
    /// </summary>
    public class NewFwCreate : NewCreateAdaptor
    {
        private readonly string _workspacePath;

        public NewFwCreate(string fullPath)
        {
            _workspacePath = fullPath;
        }

        public override void Execute()
        {
            string name = AskName(CATWSViewBase_nls.NewFramework);
            if (name.Length == 0)
                return;

            string fwPath = Path.Combine(_workspacePath, name);
            if (AlreadyExists(fwPath, CATWSViewBase_nls.NewFramework))
                return;

            string idCardDir = Path.Combine(fwPath, "IdentityCard");
            Directory.CreateDirectory(idCardDir);
            // SecurityElement.Escape turns characters such as & and quotes into entities, so any
            // typed name keeps the Name attribute well-formed XML.
            File.WriteAllText(Path.Combine(idCardDir, "IdentityCard.xml"),
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
                "<!DOCTYPE Framework SYSTEM \"Framework.dtd\">\r\n" +
                "<Framework Name=\"" + System.Security.SecurityElement.Escape(name) + "\">\r\n" +
                "</Framework>\r\n");
        }
    }
}
