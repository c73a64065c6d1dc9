using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATWSDialog.model
{
    /// <summary>
    /// ODT test cases of the current workspace to replay with mkodt -L
    /// </summary>
    public class OdtSelectPaneModel
    {
        private static readonly string[] TestTypes = { "TestCases", "SwitchTestCases" };

        /// <summary>
        /// Finds the test cases of the workspace (FW/FunctionTests/TestCases/*.sh and SwitchTestCases);
        /// those of the last replay are selected again
        /// </summary>
        public OdtSelectPaneModel()
        {
            TestCases = new List<string>();
            string workspace = CatToolServices.Instance.CurrentWorkspacePath;
            if (!string.IsNullOrEmpty(workspace) && Directory.Exists(workspace))
            {
                foreach (string framework in Directory.GetDirectories(workspace).OrderBy(d => d))
                    foreach (string type in TestTypes)
                    {
                        string dir = Path.Combine(framework, "FunctionTests", type);
                        if (!Directory.Exists(dir))
                            continue;
                        foreach (string script in Directory.GetFiles(dir, "*.sh").OrderBy(f => f))
                            TestCases.Add(Path.GetFileName(framework) + " " + type + " " + Path.GetFileNameWithoutExtension(script));
                    }
            }

            SelectedTestCases = new List<string>();
            if (File.Exists(ListFile))
                SelectedTestCases.AddRange(File.ReadAllLines(ListFile).Where(l => TestCases.Contains(l)));
        }

        /// <summary>
        /// The test cases, each as mkodt -L reads it: "framework type name"
        /// </summary>
        public List<string> TestCases { get; private set; }

        /// <summary>
        /// The test cases to replay
        /// </summary>
        public List<string> SelectedTestCases { get; private set; }

        /// <summary>
        /// Writes the selected test cases, in the workspace order, to the list file and returns its path
        /// </summary>
        public string OdtListFile
        {
            get
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ListFile));
                File.WriteAllLines(ListFile, TestCases.Where(t => SelectedTestCases.Contains(t)));
                return ListFile;
            }
        }

        private static string ListFile
        {
            get { return Path.Combine(CatToolServices.Instance.CurrentWorkspacePath ?? "", "ToolsData", "VisualStudio", "ODTList.txt"); }
        }
    }
}
