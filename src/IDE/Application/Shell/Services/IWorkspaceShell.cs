using System;

namespace QuavaNex.VisualStudio.IDE.Application.Shell.Services
{
    /// <summary>
    /// Service providers of the packages working on the workspace
    /// </summary>
    public interface IWorkspaceShell
    {
        IServiceProvider CurrentServiceProvider { get; set; }
        IServiceProvider GetServiceProvider(string packageGuid);
    }
}
