using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace QuavaNex.VisualStudio.IDE.Application.Shell.Services
{
    /// <summary>
    /// Service providers of the packages working on the workspace, found among the packages of the Visual Studio shell
    /// </summary>
    public class WorkspaceShell : IWorkspaceShell
    {
        private readonly IServiceProvider _serviceProvider;

        /// <param name="serviceProvider">provider of the Visual Studio shell (SVsShell)</param>
        public WorkspaceShell(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Provider of the package working on the current workspace
        /// </summary>
        public IServiceProvider CurrentServiceProvider { get; set; }

        /// <summary>
        /// The package of that GUID, loaded if it is not yet, as a service provider
        /// </summary>
        public IServiceProvider GetServiceProvider(string packageGuid)
        {
            var shell = (IVsShell)_serviceProvider.GetService(typeof(SVsShell));
            var guid = new Guid(packageGuid);
            IVsPackage package;
            if (shell.IsPackageLoaded(ref guid, out package) != VSConstants.S_OK || package == null)
                ErrorHandler.ThrowOnFailure(shell.LoadPackage(ref guid, out package));
            return package as IServiceProvider;
        }
    }
}
