using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATWSDialog.model
{
    /// <summary>
    /// Frameworks of a prerequisite workspace to copy into the current workspace
    /// </summary>
    public class CopyFrameworkModel
    {
        private string _selectedPrerequisite;

        /// <summary>
        /// pathList: the prerequisite workspaces (MkmkEngine.MkGetPreq); fwName: the framework to propose
        /// (the one selected in the explorer, "" when none): the first prerequisite holding it is selected
        /// </summary>
        public CopyFrameworkModel(List<string> pathList, string fwName)
        {
            Prerequisites = pathList;
            Frameworks = new ObservableCollection<string>();
            SelectedFrameworks = new List<string>();
            string preq = null;
            if (!string.IsNullOrEmpty(fwName))
                preq = pathList.FirstOrDefault(p => Directory.Exists(Path.Combine(p, fwName)));
            SelectedPrerequisite = preq ?? pathList.FirstOrDefault();
            if (Frameworks.Contains(fwName))
                SelectedFrameworks.Add(fwName);
        }

        /// <summary>
        /// The prerequisite workspaces to copy from
        /// </summary>
        public List<string> Prerequisites { get; private set; }

        /// <summary>
        /// The prerequisite to copy from; setting it lists its frameworks and clears the selection
        /// </summary>
        public string SelectedPrerequisite
        {
            get { return _selectedPrerequisite; }
            set
            {
                _selectedPrerequisite = value;
                Frameworks.Clear();
                SelectedFrameworks.Clear();
                if (string.IsNullOrEmpty(value) || !Directory.Exists(value))
                    return;
                foreach (string dir in Directory.GetDirectories(value).OrderBy(d => d))
                    if (Directory.Exists(Path.Combine(dir, "IdentityCard")))
                        Frameworks.Add(Path.GetFileName(dir));
            }
        }

        /// <summary>
        /// The frameworks of the selected prerequisite (folders with an IdentityCard)
        /// </summary>
        public ObservableCollection<string> Frameworks { get; private set; }

        /// <summary>
        /// The frameworks to copy
        /// </summary>
        public List<string> SelectedFrameworks { get; private set; }

        /// <summary>
        /// One command a framework to copy: xcopy of the framework folder into the current workspace
        /// </summary>
        public IEnumerable<string> CommandLine
        {
            get
            {
                string workspace = CatToolServices.Instance.CurrentWorkspacePath;
                return SelectedFrameworks.Select(fw => "xcopy \"" + Path.Combine(SelectedPrerequisite, fw) + "\" \""
                                                       + Path.Combine(workspace, fw) + "\\\" /E /I /Y /Q").ToList();
            }
        }
    }
}
