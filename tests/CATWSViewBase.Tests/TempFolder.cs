using System;
using System.IO;
using System.Reflection;
using QuavaNex.VisualStudio.CATWSViewBase;
using VisualStudioStandIn;

namespace CATWSViewBase.Tests
{
    /// <summary>
    /// A workspace folder made for one test and removed after it, and the VS host of the test
    /// </summary>
    public abstract class TempFolder : IDisposable
    {
        protected TempFolder()
        {
            // A new GUID for each test keeps tests from seeing each other's folders.
            Root = Path.Combine(Path.GetTempPath(), "catws_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);

            // CatwsViewTools keeps the provider it found when first created: it is given this test's host too
            Host = new VsHost();
            CatToolServices.Instance.ServiceProvider = Host;
            // Cleared so that a value left by an earlier test is not kept.
            CatToolServices.Instance.afterChangeDictionary = null;
            // The private field name must match exactly, or GetField returns null and the
            // constructor throws.
            typeof(CatwsViewTools).GetField("_serviceProvider", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(CatwsViewTools.Instance(), Host);
        }

        protected string Root { get; private set; }

        protected VsHost Host { get; private set; }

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
            // Deletes recursively with all the test made. The check keeps Dispose from throwing
            // when the folder is already gone.
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }
    }
}
