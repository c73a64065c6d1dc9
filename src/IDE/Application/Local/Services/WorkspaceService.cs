using System.Collections.Generic;
using System.Linq;
using QuavaNex.VisualStudio.CATWSViewBase;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;
using QuavaNex.VisualStudio.IDE.Business.Shell.Services;

namespace QuavaNex.VisualStudio.IDE.Application.Local.Services
{
    /// <summary>
    /// The workspace opened in the explorer: set when a workspace is opened or created (IWorkspaceUIService),
    /// read by the tools working on it (IWorkspaceService)
    /// </summary>
    public class WorkspaceService : IWorkspaceUIService, IWorkspaceService
    {
        public Workspace CurrentWorkspace { get; private set; }

        /// <summary>
        /// Architecture the workspace is built for (MkmkOS_Buildtime of its profile, e.g. win_b64)
        /// </summary>
        public string BuildTimeArchitecture { get; private set; }

        /// <summary>
        /// Architecture the workspace runs on (MkmkOS_Runtime of its profile)
        /// </summary>
        public string RunTimeArchitecture { get; private set; }

        public void SetWorkspace(Workspace workspace)
        {
            CurrentWorkspace = workspace;
        }

        public void SetBuildTime(string buildTime)
        {
            BuildTimeArchitecture = buildTime;
        }

        public void SetRunTime(string runTime)
        {
            RunTimeArchitecture = runTime;
        }

        /// <summary>
        /// The prerequisite workspaces of the current workspace, as mkGetPreq records them
        /// </summary>
        public IEnumerable<string> GetPrerequisites()
        {
            if (CurrentWorkspace == null)
                return Enumerable.Empty<string>();
            return CatToolServices.ReadPrereqFile(CurrentWorkspace.Path);
        }
    }
}
