/*
 * Asks the user for a data folder name and creates that folder in the framework folder given to
 * the constructor. Cancelling, giving an empty name or naming an existing path stops before
 * anything is created.
 */
using System.IO;
using QuavaNex.VisualStudio.CATWSViewBase;
using QuavaNex.VisualStudio.CATWSViewBase.Model;

namespace QuavaNex.VisualStudio.CATNewBase
{
    /// <summary>
    /// Creates a data folder in a framework: CNext, or name.d
    /// </summary>
    public class NewDataCreate : NewCreateAdaptor
    {
        private readonly string _frameworkPath;

        public NewDataCreate(string fullPath)
        {
            _frameworkPath = fullPath;
        }

        public override void Execute()
        {
            string name = AskName(CATWSViewBase_nls.NewData);
            if (name.Length == 0)
                return;
            // A name that CatData.IsAData does not accept gets ".d" appended, so "Images" becomes
            // "Images.d".
            if (!CatData.IsAData(name))
                name += ".d";

            string dataPath = Path.Combine(_frameworkPath, name);
            if (AlreadyExists(dataPath, CATWSViewBase_nls.NewData))
                return;

            Directory.CreateDirectory(dataPath);
        }
    }
}
