using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using QuavaNex.VisualStudio.CATWSViewBase;
using QuavaNex.VisualStudio.CATWSViewBase.TaskView;
using QuavaNex.VisualStudio.Common.Application.Services;
using QuavaNex.VisualStudio.IDE.Application.Local.Services;
using QuavaNex.VisualStudio.IDE.Application.Shell.Services;
using QuavaNex.VisualStudio.IDE.Business.Shell.Services;
using Task = System.Threading.Tasks.Task;

// the image resources of the explorer are read through System.Resources.Extensions 8.0.0.0, which the VSIX holds
[assembly: ProvideBindingRedirection(AssemblyName = "System.Resources.Extensions", PublicKeyToken = "cc7b13ffcd2ddd51",
    OldVersionLowerBound = "0.0.0.0", OldVersionUpperBound = "8.0.0.0", NewVersion = "8.0.0.0",
    CodeBase = @"$PackageFolder$\System.Resources.Extensions.dll")]

namespace QuavaNex.VisualStudio.IDE.Package
{
    /// <summary>
    /// The package Visual Studio loads: the workspace explorer, the component finder and the task list tool windows,
    /// the commands View.WorkspaceExplorer3DS and 3DS Task List (IDEPackage.vsct) and the services of the workspace tools
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [ProvideToolWindow(typeof(CatWSExplorerPane))]
    [ProvideToolWindow(typeof(CatComponentPane))]
    [ProvideToolWindow(typeof(CatQueueCmdsPane))]
    [ProvideService(typeof(IWorkspaceShell), IsAsyncQueryable = true)]
    [ProvideService(typeof(IWorkspaceUIService), IsAsyncQueryable = true)]
    [ProvideService(typeof(IWorkspaceService), IsAsyncQueryable = true)]
    [ProvideService(typeof(IAnalyticsService), IsAsyncQueryable = true)]
    [Guid("5F1C5E2A-3B7D-4C8E-9A41-2D6B0E7F9C13")]
    public sealed class IDEPackage : AsyncPackage
    {
        /// <summary>
        /// Command set of IDEPackage.vsct (guidIDEPackageCmdSet)
        /// </summary>
        public static readonly Guid CommandSet = new Guid("F519A8D5-965C-461F-B99E-EE8E42205DA6");

        /// <summary>
        /// View.WorkspaceExplorer3DS (cmdidWorkspaceExplorer3DS of IDEPackage.vsct)
        /// </summary>
        public const int WorkspaceExplorer3DSId = 0x0100;

        /// <summary>
        /// 3DS Task List (cmdidTaskList3DS of IDEPackage.vsct)
        /// </summary>
        public const int TaskList3DSId = 0x0101;

        /// <summary>
        /// Sets the services of the workspace tools going and handles the commands that show the explorer and the task list
        /// </summary>
        protected override async Task InitializeAsync(CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            CatToolServices.Instance.ServiceProvider = this;

            // promoted, so that Package.GetGlobalService finds them; one workspace state behind both workspace services
            var workspace = new WorkspaceService();
            AddService(typeof(IWorkspaceShell), new WorkspaceShell(this));
            AddService(typeof(IWorkspaceUIService), workspace);
            AddService(typeof(IWorkspaceService), workspace);
            AddService(typeof(IAnalyticsService), new AnalyticsService());

            var commandService = await GetServiceAsync(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (commandService == null) return;
            commandService.AddCommand(new MenuCommand((sender, e) => ShowToolWindow(typeof(CatWSExplorerPane)), new CommandID(CommandSet, WorkspaceExplorer3DSId)));
            commandService.AddCommand(new MenuCommand((sender, e) => ShowToolWindow(typeof(CatQueueCmdsPane)), new CommandID(CommandSet, TaskList3DSId)));
        }

        private void AddService(Type serviceType, object service)
        {
            AddService(serviceType, (container, token, type) => Task.FromResult(service), true);
        }

        /// <summary>
        /// View.WorkspaceExplorer3DS, 3DS Task List: shows the tool window, creating it the first time
        /// </summary>
        private void ShowToolWindow(Type toolWindow)
        {
            ToolWindowPane window = FindToolWindow(toolWindow, 0, true);
            if (window == null || window.Frame == null)
                throw new NotSupportedException("Cannot create the tool window " + toolWindow.Name);
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)window.Frame).Show());
        }
    }
}
