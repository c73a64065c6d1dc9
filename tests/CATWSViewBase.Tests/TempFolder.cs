using System;
using System.IO;

namespace CATWSViewBase.Tests
{
    /// <summary>
    /// A workspace folder made for one test and removed after it
    /// </summary>
    public abstract class TempFolder : IDisposable
    {
        protected TempFolder()
        {
            Root = Path.Combine(Path.GetTempPath(), "catws_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
        }

        protected string Root { get; private set; }

        /// <summary>
        /// A framework (a folder with an IdentityCard) holding the given sub-folders
        /// </summary>
        protected string MakeFramework(string name, params string[] children)
        {
            string fw = Path.Combine(Root, name);
            Directory.CreateDirectory(Path.Combine(fw, "IdentityCard"));
            foreach (string child in children)
                Directory.CreateDirectory(Path.Combine(fw, child));
            return fw;
        }

        public void Dispose()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }
    }
}
