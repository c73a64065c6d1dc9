using QuavaNex.VisualStudio.IDE.Business.Local.Model;

namespace QuavaNex.VisualStudio.IDE.Application.Local.Services
{
    /// <summary>
    /// Sets the workspace opened in the explorer
    /// </summary>
    public interface IWorkspaceUIService
    {
        void SetWorkspace(Workspace workspace);
        void SetBuildTime(string buildTime);
        void SetRunTime(string runTime);
    }
}
