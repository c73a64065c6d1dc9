using System.Collections.Generic;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Services
{
    /// <summary>
    /// The workspace opened in the explorer
    /// </summary>
    public interface IWorkspaceService
    {
        Workspace CurrentWorkspace { get; }
        string BuildTimeArchitecture { get; }
        IEnumerable<string> GetPrerequisites();
    }
}
