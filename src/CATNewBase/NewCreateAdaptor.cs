using System.IO;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATNewBase
{
    /// <summary>
    /// Creation of a new element of the workspace
    /// </summary>
    public abstract class NewCreateAdaptor
    {
        public abstract void Execute();

        /// <summary>
        /// Asks the name of the new element; empty when the user cancels
        /// </summary>
        protected static string AskName(string title)
        {
            using (CatInputBox iBox = new CatInputBox())
            {
                iBox.Text = title;
                iBox._Label.Text = CATWSViewBase_nls.Name;
                if (iBox.ShowDialog() == DialogResult.OK)
                    return iBox._TBEdit.Text.Trim();
            }
            return "";
        }

        /// <summary>
        /// Tells the user and returns true when the directory to create already exists
        /// </summary>
        protected static bool AlreadyExists(string dirPath, string title)
        {
            if (!Directory.Exists(dirPath) && !File.Exists(dirPath))
                return false;

            MessageBox.Show(string.Format(CATWSViewBase_nls.Directory_already_exists__Operation_cancelled_, dirPath), title,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return true;
        }
    }
}
