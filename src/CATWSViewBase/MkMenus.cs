/*
 * Builds the context-menu items for a workspace tree view and runs the actions behind them. The
 * single instance is reached through Instance(), and Initialize must be given the engine UI before
 * the handlers can do anything. Most handlers read the selected tree nodes from that engine and
 * return early when it is null. Handlers turn the selection into workspace, framework or module
 * objects and pass their paths to MkmkEngine build, link, check and copy calls, to Visual Studio
 * solution operations, or to queued command-line jobs. A FileSystemWatcher catches the jobs' HTML
 * result files and opens them in the IDE browser. Shared state covers the dependency tool window
 * and its cancellation token source, the result watcher, the message service and the
 * command-prompt client factory created in Initialize.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EnvDTE;
using EnvDTE80;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using QuavaNex.VisualStudio.IDE.Business.Shell.Services;
using QuavaNex.VisualStudio.IDE.Application.Shell.Services;
using QuavaNex.VisualStudio.Common.Application.Services;
using QuavaNex.VisualStudio.Common.Package.Services;
using QuavaNex.VisualStudio.Common.Infrastructure.CommandLine;
using QuavaNex.VisualStudio.IDE.Application.Shell.ViewModels;
using QuavaNex.VisualStudio.IDE.Package.Shell.Windows;

using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSViewBase.Model;

using QuavaNex.VisualStudio.CATNewBase;

using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms.Integration;

#endregion

namespace QuavaNex.VisualStudio.CATWSViewBase
{
  public class MkMenus
  {
    /// <summary>
    /// Created once in Initialize. Each time its delegate runs, it resolves the workspace service
    /// again and builds a command-line client whose PATH lists the system directory followed by one
    /// bin folder per prerequisite.
    /// </summary>
    private CommandPromptClientFactory _factory;
    /// <summary>
    /// Set by Initialize. Handlers that test it for null do nothing until Initialize has run, so
    /// menu items built earlier are inert rather than failing.
    /// </summary>
    private MkMkEngineUI _mkEngineUI;
    /// <summary>
    /// Created on the first ShowDependencies call and then reused. Closing the window only hides
    /// it, so this reference stays valid for later requests.
    /// </summary>
    private DependencyToolWindow _dependencyToolWindow;
    /// <summary>
    /// Source for the dependency read that is still running, or null when none is. A new request
    /// cancels it before starting its own read.
    /// </summary>
    private CancellationTokenSource _tokenSource;
    /// <summary>
    /// Watcher for the latest test run's HTML output. Starting a new run disposes it and replaces
    /// it, and fsw_Created disposes a watcher after it opens the first matching file.
    /// </summary>
    private FileSystemWatcher _resultWatcher;
    private IMessageService _messageService;

    /// <summary>
    /// Private so that the only instance is the static one returned by Instance().
    /// </summary>
    private MkMenus()
    {
    }

    #region Singleton Management (Initialization)

    /// <summary>
    /// Each call adds OnAfterCatCommand to CmdExecuted again, so the handler runs once for every
    /// time Initialize was called. A null argument throws before any state is set.
    /// </summary>
    public void Initialize(MkMkEngineUI mkEngineUi)
    {
      if (mkEngineUi == null)
        throw new ArgumentNullException("mkEngineUi");

      _mkEngineUI = mkEngineUi;
      // Import notifications (CATCMD_IMPORTRT) reach OnAfterCatCommand through this subscription,
      // and that handler reselects the tree and extracts the matching nodes.
      CatEventManager.Instance().CmdExecuted += OnAfterCatCommand;
      _messageService = new MessageService();
      if(_messageService == null) { throw new Exception(string.Format(System.Globalization.CultureInfo.CurrentUICulture, "Cannot get service: {0}.", typeof(IMessageService))); }

      // Resolved once here and captured by the factory lambda below. If the shell is missing,
      // initialization stops with an exception before _factory is assigned.
      var workspaceShell = Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(IWorkspaceShell)) as IWorkspaceShell;
      if (workspaceShell == null) { throw new Exception(string.Format(System.Globalization.CultureInfo.CurrentUICulture, "Cannot get service: {0}.", typeof(IWorkspaceShell))); }

      // The lambda is not run here; it runs whenever the factory needs a client. The workspace
      // service and its prerequisites are therefore read at that moment, and a missing workspace
      // service throws from inside the factory call rather than from Initialize.
      _factory = new CommandPromptClientFactory(() =>
      {
        IWorkspaceService svc = workspaceShell.CurrentServiceProvider.GetService(typeof(IWorkspaceService)) as IWorkspaceService;
        if (svc == null)
        {
          throw new Exception(string.Format(System.Globalization.CultureInfo.CurrentUICulture, "Cannot get service: {0}.", typeof(IWorkspaceService)));
        }

        var commandLineInfoDispatcher = new CommandLineInfoHandler();

        var path = new List<string> { Environment.SystemDirectory };
        foreach (string prerequisite in svc.GetPrerequisites())
        {
          string relativePath = string.Format(@".\{0}\code\bin\", svc.BuildTimeArchitecture);
          var uri = new Uri(new Uri(prerequisite + "\\"), relativePath);
          path.Add(uri.LocalPath);
        }
        // Sets PATH only in the dispatcher's own variable set, for example
        // "C:\Windows\system32;C:\Pre\A\code\bin\", and replaces any PATH entry it already held.
        // The order is the system directory first, then the prerequisites in the order the service
        // returns them.
        commandLineInfoDispatcher.EnvironmentVariables["PATH"] = string.Join(";", path);

        var client = new CommandLineClient(commandLineInfoDispatcher);
        return new CommandPromptClient(client);
      });
    }

    #endregion Singleton Management (Initialization)

    #region Helpers
    /// <summary>
    /// Maps the view-side module to the workspace model's module. It matches the parent framework
    /// by name, then the module inside that framework by name, both ignoring case. Each failed
    /// lookup shows the same error and returns without opening the window. On success it shows the
    /// dependency window and waits for its view model to read the module's dependencies for the
    /// current build-time architecture.
    /// </summary>
    public async System.Threading.Tasks.Task  ShowDependencies(CatModule moduleViewObj)
    {
        var frameworkViewObj = moduleViewObj.Parent as CatFramework;

        if (frameworkViewObj == null)
        {
            _messageService.ShowError("Cannot show dependencies for this module.");
            return ;
        }

        var workspaceShell = Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(IWorkspaceShell)) as IWorkspaceShell;

        if (workspaceShell == null)
        {
            _messageService.ShowError("Cannot show dependencies for this module.");
            return ;
        }

        var workspaceSvc = workspaceShell.CurrentServiceProvider.GetService(typeof(IWorkspaceService)) as IWorkspaceService;

        if (workspaceSvc == null)
        {
            _messageService.ShowError("Cannot show dependencies for this module.");
            return ;
        }

        var workspace = workspaceSvc.CurrentWorkspace;

        if (workspace == null)
        {
            _messageService.ShowError("Cannot show dependencies for this module.");
            return ;
        }

        // FirstOrDefault means that if two frameworks differ only in letter case, the first one
        // enumerated is used.
        var framework = workspace.EnumerateFrameworks().FirstOrDefault(fw => frameworkViewObj.Name.Equals(fw.Name, StringComparison.OrdinalIgnoreCase));

        if (framework == null)
        {
            _messageService.ShowError("Cannot show dependencies for this module.");
            return ;
        }

        var module = framework.EnumerateModules().FirstOrDefault(m => moduleViewObj.Name.Equals(m.Name, StringComparison.OrdinalIgnoreCase));

        if (module == null)
        {
            _messageService.ShowError("Cannot show dependencies for this module.");
            return ;
        }

        var arch = workspaceSvc.BuildTimeArchitecture;

        if (_dependencyToolWindow == null)
        {
            // The view model shares _factory, so its command-line clients get the PATH built in
            // Initialize.
            _dependencyToolWindow = new DependencyToolWindow{DependencyTool = new DependencyToolViewModel(_factory)};
            // Cancelling the close and hiding instead keeps this single window and its view model
            // alive, which the null test above depends on for reuse.
            _dependencyToolWindow.Closing += (sender, e) =>
            {
                e.Cancel = true;
                _dependencyToolWindow.Hide();
            };
        }

        // A hidden window is shown again; an already visible one is only brought to the front.
        if (!_dependencyToolWindow.IsVisible)
        {
            _dependencyToolWindow.Show();
        }
        else
        {
            _dependencyToolWindow.Activate();
        }

        // Cancels the token source handed to any earlier read that is still awaiting. Only the
        // newest request keeps a live token.
        if (_tokenSource != null)
        {
            _tokenSource.Cancel();
        }

        // Kept in a local variable so that, after the await, this call can tell whether a newer
        // call has already replaced _tokenSource.
        var tokenSource = new CancellationTokenSource();
        _tokenSource = tokenSource;

        await _dependencyToolWindow.DependencyTool.ReadDependenciesAsync(module, arch, tokenSource);
        // The field is cleared only if it still holds this call's source. Otherwise a newer
        // request's source would be dropped and could no longer be cancelled. Each call disposes
        // only the source it created.
        if (_tokenSource == tokenSource)
            _tokenSource = null;
        tokenSource.Dispose();
    }
    #endregion

    #region Accessors
    /// <summary>
    /// An iconType of 1 picks the alternate gear image; any other value uses the default one. Each
    /// call returns a new item wired to OnMkMk2.
    /// </summary>
    public ToolStripMenuItem GetMkMk_Item(int iconType)
    {
      System.Drawing.Image img = iconType == 1 ? CATWSViewBase.gear_11 : CATWSViewBase.gear_1;
      return new ToolStripMenuItem(CATWSViewBase_nls.BuildWithMkmk, img, OnMkMk2);
    }

    /// <summary>
    /// Same icon rule as GetMkMk_Item; the item starts OnMkMkAll on the current selection.
    /// </summary>
    public ToolStripMenuItem GetMkMkAll_Item(int iconType)
    {
      System.Drawing.Image img = iconType == 1 ? CATWSViewBase.gear_31 : CATWSViewBase.gear_3;
      return new ToolStripMenuItem(CATWSViewBase_nls.BuildAllWithMkmk, img, OnMkMkAll);
    }

    /// <summary>
    /// Same icon rule; the item starts OnLinkAll, which links every selected workspace, framework
    /// or module with " -a".
    /// </summary>
    public ToolStripMenuItem GetMkLnkAll_Item(int iconType)
    {
      System.Drawing.Image img = iconType == 1 ? CATWSViewBase.gear_21 : CATWSViewBase.gear_2;
      return new ToolStripMenuItem(CATWSViewBase_nls.LinkAll, img, OnLinkAll);
    }

    /// <summary>
    /// This getter and the ones below build a new ToolStripMenuItem on every access, so each menu
    /// gets its own item bound to the matching handler.
    /// </summary>
    public ToolStripMenuItem Extract_Item
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.OpenSolution, CATWSViewBase.openHS, OnExtractSolution);
      }
    }

    public ToolStripMenuItem MkLnkItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.LinkModule, CATWSViewBase.gear_2, OnLink);
      }
    }

    public ToolStripMenuItem MkMkCiItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.BuildIDCard, CATWSViewBase.gearID, OnMkCI);
      }
    }

    public ToolStripMenuItem OdtItemItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.RunTests, CATWSViewBase.ReplayOdt, OnReplayODT);
      }
    }

    public ToolStripMenuItem OdtImpactItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.RunImpactedODTs, CATWSViewBase.ReplayImpact, OnReplayODTImpact);
      }
    }

    public ToolStripMenuItem EditXmlIdItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.EditIdCard, CATWSViewBase.I_PLMEmpty, OnEditXmlId);
      }
    }

    public ToolStripMenuItem PreRequisiteItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.Prerequisites, CATWSViewBase.I_PLMEmpty, OnPreq);

      }
    }

    public ToolStripMenuItem ExploreFwItem
    {
      get
      {
        // Shares OnExtractFw3 with RefreshFwItem; the two items differ only in text and icon.
        return new ToolStripMenuItem(CATWSViewBase_nls.AddToSolution, CATWSViewBase.I_PLMEmpty, OnExtractFw3);
      }
    }

    public ToolStripMenuItem RefreshFwItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.RefreshSolution, CATWSViewBase.Refresh, OnExtractFw3);
      }

    }

    public ToolStripMenuItem ArchiDMU
    {
        get
        {
            return new ToolStripMenuItem("Achitecture DMU", CATWSViewBase.I_PLMEmpty, OnArchiDMU);
        }
    }

    public ToolStripMenuItem ExploreFmdItem
    {
      get
      {
        // Bound to OnExtractFw2, which extracts through the engine between solution-open begin and
        // end events.
        return new ToolStripMenuItem(CATWSViewBase_nls.AddAllToSolution, CATWSViewBase.I_PLMEmpty, OnExtractFw2);
      }

    }

    public ToolStripMenuItem MkRtvItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.RefreshRuntimeview, CATWSViewBase.I_PLMEmpty, OnMkrtv);
      }

    }

    public ToolStripMenuItem MkAttachItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.CopyFramework, CATWSViewBase.I_PLMEmpty, OnAttach);
      }
    }

    public ToolStripMenuItem MkremoveDoItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.CleanBuild, CATWSViewBase.gearclean, OnMkremoveDo);
      }
    }

    public ToolStripMenuItem DeleteItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.Delete, CATWSViewBase.delete_16x, OnDelete);
      }
    }

    public ToolStripMenuItem IntellisenseItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.GenerateIntellisense, CATWSViewBase.CheckSpellingHS, OnIntellisense);
      }
    }

    public ToolStripMenuItem RefreshItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.Refresh, CATWSViewBase.Refresh, OnRefresh);
      }
    }

    public ToolStripMenuItem CheckSourceItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.CheckSources, CATWSViewBase.I_PLMEmpty, OnMkCheck);
      }
    }

    public ToolStripMenuItem NewFrameworkItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.NewFramework, CATWSViewBase.I_PLMEmpty, OnNewFramework);
      }
    }

    public ToolStripMenuItem NewModuleItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.NewModule, CATWSViewBase.I_PLMEmpty, OnNewModule);
      }
    }

    public ToolStripMenuItem NewDataItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.NewData, CATWSViewBase.I_PLMEmpty, OnNewData);
      }
    }

    public ToolStripMenuItem ExploreFromObjectItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.Explore, CATWSViewBase.I_PLMEmpty, OnExploreDir);
      }
    }

    public ToolStripMenuItem BtWndFromObjectItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.CommandPrompt, CATWSViewBase.I_PLMEmpty, OnBTWndDir);
      }
    }

    public ToolStripMenuItem WsSearchItem
    {
      get
      {
        return new ToolStripMenuItem(CATWSViewBase_nls.Search_file, CATWSViewBase.I_PLMEmpty, OnWSSearch);
      }
    }

    public ToolStripMenuItem ShowDependenciesItem
    {
      get
      {
        // Bound to OnShowDependencies, which accepts only a single selected module node.
        return new ToolStripMenuItem(CATWSViewBase_nls.ShowDependencies, CATWSViewBase.I_PLMEmpty, OnShowDependencies);
      }
    }

    public ToolStripMenuItem mWebProjectItem
    {
      get
      {
        return new ToolStripMenuItem("Create mweb project", CATWSViewBase.I_PLMEmpty, OnCreateMWebProject);
      }
    }
    public ToolStripMenuItem E4All
    {
        get
        {
            return new ToolStripMenuItem("Define ENOVIA Server", CATWSViewBase.I_PLMEmpty, OnE4All);
        }
    }


    #endregion Accessors
    #region Handlers
    /// <summary>
    /// Activates the window held by CatwsViewTools as CompoWindow, if one exists; otherwise nothing
    /// happens.
    /// </summary>
    private void OnWSSearch(object sender, EventArgs e)
    {
      Window win = CatwsViewTools.Instance().CompoWindow;
      if (win != null) win.Activate();
    }
    /// <summary>
    /// Loads the solution for the workspace attached to the root node. A missing engine, a root
    /// node of another type or a non-workspace object makes it return quietly or skip the load.
    /// Exceptions are reported through CatLogManager.SendMail and not rethrown.
    /// </summary>
    private void OnExtractSolution(object sender, EventArgs e)
    {
      try
      {
        if (_mkEngineUI == null)
          return;

        CatwsViewTreeNode wsNode = _mkEngineUI.WorkspaceNode as CatwsViewTreeNode;
        if (wsNode == null)
          return;

        CatWorkSpace workSpace = wsNode.AssocObject as CatWorkSpace;
        if (workSpace != null)
          CatwsViewTools.Instance().LoadSolution(workSpace);

        DTE vs = (DTE)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
        // Debug.Assert is checked only in builds that define DEBUG and has no effect on release
        // behaviour.
        System.Diagnostics.Debug.Assert(vs != null, "Environment not set");
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    /// <summary>
    /// Passes the request straight to the engine UI, which works from its own selection.
    /// </summary>
    private void OnExtractFw3(object sender, EventArgs e)
    {
      _mkEngineUI.ExtractFw3();
    }
    /// <summary>
    /// Walks the selection from last to first. Frameworks are passed to WebArchitectureDmu with 1
    /// and modules with 2. Nodes of another type, or with other attached objects, are skipped.
    /// </summary>
    private void OnArchiDMU(object sender, EventArgs e)
    {
        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        for (int n = nodeList.Count - 1; n >= 0; n--)
        {
            CatwsViewTreeNode node = nodeList[n] as CatwsViewTreeNode;
            if (node == null)
                continue;

            CatWsViewObject obj = node.AssocObject;

            if (obj is CatFramework)
                CatNavig.WebArchitectureDmu(obj,1);
                
            else if (obj is CatModule)
                CatNavig.WebArchitectureDmu(obj,2);
        }
    }

    /// <summary>
    /// Called by OnAfterCatCommand after it has replaced the tree selection with the imported
    /// nodes.
    /// </summary>
    private void OnExtractFw4(object sender, EventArgs e)
    {
      _mkEngineUI.ExtractFw4();
    }

    /// <summary>
    /// Brackets the removals with SolutionOpenBegin and SolutionOpenEnd events. For each selected
    /// framework it removes the solution project named "FW_" plus the framework name. The
    /// comparison is ordinal and case-sensitive, and it stops after the first match. Selected nodes
    /// that are not frameworks are skipped.
    /// </summary>
    private void OnDeleteSolContainer(object sender, EventArgs e)
    {
      //CATIA SOLUTION Automation
      ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.SolutionOpenBegin));
      List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
      DTE2 vs = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
      Trace.WriteLine("buffer de selection avant refresh = " + _mkEngineUI.WorkspaceTree.SelectedNodes.Count);
      for (int n = nodeList.Count - 1; n >= 0; n--)
      {
        CatwsViewTreeNode node = nodeList[n] as CatwsViewTreeNode;
        if (node == null)
          continue;

        CatWsViewObject obj = node.AssocObject;
        if (!(obj is CatFramework))
        {
          continue;
        }

        string projname = "FW_" + obj.Name;
        foreach (Project proj in vs.Solution.Projects)
        {
          if (String.Compare(proj.Name, projname, StringComparison.Ordinal) != 0)
            continue;
          vs.Solution.Remove(proj);
          break;
        }//end for

      }

      //CATIA SOLUTION Automation
      ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.SolutionOpenEnd));
    }


    /// <summary>
    /// The begin and end events bracket the engine extraction in the same way as the other
    /// solution-changing handlers.
    /// </summary>
    private void OnExtractFw2(object sender, EventArgs e)
    {
      //CATIA SOLUTION Automation
      ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.SolutionOpenBegin));
      _mkEngineUI.ExtractModuleOrFramework(1, true);
      //CATIA SOLUTION Automation
      ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.SolutionOpenEnd));
    }

    private void OnE4All(object sender, EventArgs e)
    {
        MWebEngine.Set3DExpPlatform();
    }

    /// <summary>
    /// Removes from the open solution every project that belongs to the selected nodes. If Visual
    /// Studio or an open solution is missing, it first loads the workspace solution through
    /// OnExtractSolution. Solution Explorer is hidden during the removals and shown again
    /// afterwards. Exceptions are mailed, and the status bar is reset and cleared on success.
    /// </summary>
    private void OnRemoveAllFw(object sender, EventArgs e)
    {
      try
      {
        DTE2 DteIde = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
        // If DTE itself is null, the block below is skipped entirely, so no projects are removed
        // and only the end event and status-bar reset run.
        if (DteIde == null || DteIde.Solution.IsOpen == false) {OnExtractSolution(null, null);}
        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        if (DteIde != null)
        {
          DteIde.ToolWindows.SolutionExplorer.Parent.Activate();
          DteIde.ExecuteCommand("Window.Hide");
          //CATIA SOLUTION Automation
          ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.SolutionOpenBegin));
          for (int n = nodeList.Count - 1; n >= 0; n--)
          {
            CatwsViewTreeNode node = nodeList[n] as CatwsViewTreeNode;
            if (node == null)
              continue;

            string ModDir = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", CatToolServices.VisualVersion);
            // Worked example: for node "FwA" whose folder ToolsData\<VisualVersion>\FwA holds ModB
            // plus ProjectExtension, the candidate names are FwA and ModB. For each candidate, the
            // first project named either the candidate itself or "FW_" plus the candidate is
            // removed, so FwA, FW_FwA, ModB or FW_ModB would match.
            List<string> projList = new List<string>
                        {
                                node.Text
                        };

            string fwPath = Path.Combine(ModDir, node.Text);
            if (Directory.Exists(fwPath))
            {
              string[] proj = Directory.GetFiles(fwPath, "*" + CatwsViewTools.ProjectExtension);
              projList.AddRange(proj.Select(s => Path.GetFileNameWithoutExtension(s)));
            }

            Solution sol = DteIde.Solution;
            if (sol != null)
            {
              foreach (string projname in projList)
              {
                string csprojsname = "FW_" + projname;
                Projects projs = sol.Projects;
                foreach (Project proj in projs)
                {
                  string name = proj.Name;
                  // The comparison is ordinal and case-sensitive; a project differing only in case
                  // is kept.
                  if (name != projname && name != csprojsname)
                    continue;
                  sol.Remove(proj);
                  break;
                }
              }
            }
          }
          DteIde.ExecuteCommand("View.SolutionExplorer");
        }

        //CATIA SOLUTION Automation
        ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.SolutionOpenEnd));
        // Sets the progress to 100 of 100 before clearing, so a running progress display ends full
        // rather than part-way.
        if (CatInfoDlgManager.StatusBar != null)
          CatInfoDlgManager.StatusBar.Progress(false, "", 100, 100);
        CatInfoDlgManager.ClearStatusBar();
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }

    }

    /// <summary>
    /// Builds every selected workspace, framework and module with " -a" added to the saved options.
    /// If no options are saved on disk, it falls back to OnMkMk2, which needs exactly one selected
    /// node. Items without a path, or of other types, are skipped.
    /// </summary>
    private void OnMkMkAll(object sender, EventArgs e)
    {
      try
      {
        if (_mkEngineUI == null) return;

        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;

        string options = " -a";

        if (!MkmkOptions.SavedOnDisk())
        {
          OnMkMk2(sender, e);
          return;
        }

        MkmkOptions settings = MkmkOptions.Get();
        // The dialog is never shown here; it only turns the saved settings into an option string.
        // For example, if GetFullOptions returns "-x", the options become " -a -x".
        using (var mkMkOptionDlg = new MkMkOptionDlg(settings))
        {
          options += " " + mkMkOptionDlg.GetFullOptions();
        }


        // The error list is emptied once before the loop, so it then holds the messages of this
        // whole build pass.
        CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
        foreach (TreeNode item in nodeList)
        {
          CatwsViewTreeNode node = item as CatwsViewTreeNode;
          if (node == null)
            continue;
          CatWsViewObject obj = node.AssocObject;
          if (!(obj is CatWorkSpace) && !(obj is CatFramework) && !(obj is CatModule))
            continue;
          if (obj.FullPath != null)
            MkmkEngine.Mkmk(obj.FullPath, options, CATSCMBase.Properties.Settings.Default.mkmkflag == 1);
        }

        // A build may set IntellisenseToBeUpdated. The flag is cleared before OnIntellisense runs,
        // so the refresh happens once per request even if it throws.
        if (CatwsViewTools.IntellisenseToBeUpdated)
        {
          CatwsViewTools.IntellisenseToBeUpdated = false;
          OnIntellisense(null, null);
        }
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }

    }

    /// <summary>
    /// Links each selected workspace, framework or module with " -a". It then refreshes the runtime
    /// view once, but only when mkmkflag is 1, and refreshes Intellisense if a build marked it as
    /// stale.
    /// </summary>
    private void OnLinkAll(object sender, EventArgs e)
    {
      try
      {
        if (_mkEngineUI == null) return;
        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
        foreach (TreeNode item in nodeList)
        {
          CatwsViewTreeNode node = item as CatwsViewTreeNode;
          if (node == null)
            continue;
          CatWsViewObject obj = node.AssocObject;
          if (!(obj is CatWorkSpace) && !(obj is CatFramework) && !(obj is CatModule))
            continue;

          if (obj.FullPath != null)
            MkmkEngine.Mklnk(obj.FullPath, " -a");
        }
        if (CATSCMBase.Properties.Settings.Default.mkmkflag == 1)
          MkmkEngine.MkRtv("");
        if (CatwsViewTools.IntellisenseToBeUpdated)
        {
          CatwsViewTools.IntellisenseToBeUpdated = false;
          OnIntellisense(null, null);
        }
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }



    }

    /// <summary>
    /// Same flow as OnLinkAll, but each item is linked with an empty option string instead of "
    /// -a".
    /// </summary>
    private void OnLink(object sender, EventArgs e)
    {
      try
      {
        if (_mkEngineUI == null) return;
        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
        foreach (TreeNode item in nodeList)
        {
          CatwsViewTreeNode node = item as CatwsViewTreeNode;
          if (node == null)
            continue;
          CatWsViewObject obj = node.AssocObject;
          if (!(obj is CatWorkSpace) && !(obj is CatFramework) && !(obj is CatModule))
            continue;
          if (obj.FullPath != null)
            MkmkEngine.Mklnk(obj.FullPath, "");
        }
        if (CATSCMBase.Properties.Settings.Default.mkmkflag == 1)
          MkmkEngine.MkRtv("");

        if (CatwsViewTools.IntellisenseToBeUpdated)
        {
          CatwsViewTools.IntellisenseToBeUpdated = false;
          OnIntellisense(null, null);
        }
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }

    }

    /// <summary>
    /// Builds identity cards with " -a" for selected workspaces and frameworks only; modules and
    /// other nodes are skipped, as are objects without a path.
    /// </summary>
    private void OnMkCI(object sender, EventArgs e)
    {
      try
      {
        if (_mkEngineUI == null) return;
        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
        foreach (TreeNode item in nodeList)
        {
          CatwsViewTreeNode node = item as CatwsViewTreeNode;
          if (node == null)
            continue;
          CatWsViewObject obj = node.AssocObject;
          if (!(obj is CatWorkSpace) && !(obj is CatFramework))
            continue;
          if (obj.FullPath == null)
          {
            continue;
          }
          MkmkEngine.MkCi(obj.FullPath, " -a");
        }
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    /// <summary>
    /// Saves all open documents first so the build sees unsaved edits, then requires exactly one
    /// selected node. Cancelling the compilation options returns without clearing the error list. A
    /// workspace gets " -a" added to the options; any other object type is built with the options
    /// as returned. InvalidOperationException is ignored silently, and other exceptions are mailed.
    /// </summary>
    private void OnMkMk2(object sender, EventArgs e)
    {
      if (_mkEngineUI == null)
        return;
      
      try
      {
        CatwsViewTools.SaveAllDocuments();

        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        if (nodeList.Count != 1)
        {
          MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceAndMakeOnlyOneSelection, CATWSViewBase_nls.Compile,
                          MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return;
        }

        CatwsViewTreeNode node = nodeList[0] as CatwsViewTreeNode;
        if (node != null)
        {
          CatWsViewObject obj = node.AssocObject;

          string options;
          if (!CATWSViewToolBarAdaptor.GetCompilationOptions(out options))
            return;

          CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
          if (obj is CatWorkSpace)
            options += " -a";
          MkmkEngine.Mkmk(obj.FullPath, options, CATSCMBase.Properties.Settings.Default.mkmkflag == 1);
          if (CatwsViewTools.IntellisenseToBeUpdated)
          {
            CatwsViewTools.IntellisenseToBeUpdated = false;
            OnIntellisense(null, null);
          }
        }
      }
      catch (InvalidOperationException)
      {
        ;
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }




    
    /// <summary>
    /// Saves all open documents and then refreshes the runtime view with an empty argument.
    /// InvalidOperationException is ignored silently.
    /// </summary>
    private void OnMkrtv(object sender, EventArgs e)
    {
      try
      {
        CatwsViewTools.SaveAllDocuments();

        MkmkEngine.MkRtv("");
      }
      catch (InvalidOperationException)
      {
        ;
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    /// <summary>
    /// Edits the prerequisite list of the active node's object through PrereqDlg and writes the
    /// result back with MkSetPreq. It then makes sure the start executable exists locally. If a
    /// target path was chosen, it copies the prerequisite directories there and puts that path at
    /// the head of the list. It finally recomputes the runtime environment.
    /// </summary>
    private void OnPreq(object sender, EventArgs e)
    {
      try
      {
        if (_mkEngineUI == null)
          return;
        CatwsViewTreeNode wsNode = _mkEngineUI.ActiveTreeNode;
        if (wsNode == null)
          return;

        CatWsViewObject wsObjActif = wsNode.AssocObject;
        List<string> plist = MkmkEngine.MkGetPreq(wsObjActif.FullPath);

        string path = null;
        string exe;
        using (PrereqDlg dd = new PrereqDlg(plist))
        {

          // The last copy target, kept in CatwsViewTools.CopyPreqPath, prefills the dialog; when
          // it is non-empty the checkbox gets focus.
          if (!string.IsNullOrEmpty(CatwsViewTools.CopyPreqPath))
            dd.checkBox1.Select();
          dd.targetPathEB.Text = CatwsViewTools.CopyPreqPath;

          // Cancelling returns before the action dialog has been shown, so nothing needs to be
          // hidden.
          if (dd.ShowDialog() != DialogResult.OK)
            return;

          CatwsViewTools.CopyPreqPath = dd.targetPathEB.Text;

          Cursor.Current = Cursors.WaitCursor;

          CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.PrerequisiteManagement);

          CatwsViewTools.CurActionDlg.MacroAction = CATWSViewBase_nls.PrerequisiteManagement;

          CatwsViewTools.CurActionDlg.Show();


          //get interactive info
          exe = dd.Executable;
          // GetPathList also fills path through ref. path stays null when the dialog gives no copy
          // target, and that is what skips the copy block below.
          plist = dd.GetPathList(ref path);

          MkmkEngine.MkSetPreq(wsObjActif.FullPath, plist);
        }


        //manage start program field
        string arch = CatToolServices.Instance.GetEnvValue("MkmkOS_VAR");
        char separator = Path.DirectorySeparatorChar;
        // Worked example: an empty name becomes the default executable, "tool" becomes "tool.exe",
        // and "Tool.EXE" is kept as it is because the suffix check ignores case.
        if (exe.Length < 1)
          exe = "3DExperience.exe";
        else if (!exe.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
          exe += ".exe";
        // The executable is recorded on the current workspace's MRU entry when there is one, and
        // the MRU list is saved in either case.
        WsOpenInfo wsPRD = WsMRU.CurrentWorkspaceInfo;
        if (wsPRD != null)
          wsPRD.StartProgram = exe;
        WsMRU.Instance.Save();

        //complete missing exe
        foreach (string preq in plist)
        {
          string d0 = Path.Combine(new string[] { preq, arch, "code", "bin", exe });
          if (!File.Exists(d0))
            continue;
          string exepath = Path.Combine(wsObjActif.FullPath, arch, "code", "bin");
          if (!Directory.Exists(exepath)) Directory.CreateDirectory(exepath);
          exepath = exepath + separator + exe;
          if (!File.Exists(exepath))
            File.Copy(d0, exepath);
          break;
        }

        //choose a target dir if needed (locally copy of dirs declared useful for build)
        if (!string.IsNullOrEmpty(path))
        {
          CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.CopyLocallyDirectoriesForBuildtime);
          CatwsViewTools.CurActionDlg.MacroAction = CATWSViewBase_nls.CopyLocallyDirectoriesForBuildtime;
          CatwsViewTools.CurActionDlg.Show();

          // If the user declines to create the target, the UI is reset and the method returns
          // without copying, without updating the list and without recomputing the runtime
          // environment.
          if (!Directory.Exists(path))
          {
            Cursor.Current = Cursors.WaitCursor;
            if (MessageBox.Show(CATWSViewBase_nls.TargetPathDoesnTExistDoYouWantToCreateIt, CATWSViewBase_nls.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
              Directory.CreateDirectory(path);
            else
            {
              Cursor.Current = Cursors.Default;
              CatInfoDlgManager.ClearStatusBar();
              CatwsViewTools.CurActionDlg.NoShow();
              return;
            }
          }
          // shortList is the same list object as plist, so these removals also change plist.
          // Worked example: plist [A, B, T] with path T gives [B] to MkCopyPreq. plist no longer
          // contains T, so T is inserted in front, and [T, B] is saved.
          List<string> shortList = plist;
          if (shortList.Count > 0) shortList.RemoveAt(0);
          int posElt = shortList.IndexOf(path);
          if (posElt >= 0) shortList.RemoveAt(posElt);

          MkmkEngine.MkCopyPreq(wsObjActif.FullPath, shortList, path);

          //here we manage if needed the path
          CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.UpgradingPrerequisiteList);
          CatwsViewTools.CurActionDlg.MacroAction = CATWSViewBase_nls.UpgradingPrerequisiteList;
          CatwsViewTools.CurActionDlg.Show();
          // Putting the copy target first in the saved list makes it the first prerequisite
          // searched. IntellisenseToBeUpdated is set so the next build refreshes Intellisense.
          if (!plist.Contains(path))
          {
            plist.Insert(0, path);
            MkmkEngine.MkSetPreq(wsObjActif.FullPath, plist);
            CatwsViewTools.IntellisenseToBeUpdated = true;
          }

          CatInfoDlgManager.ClearStatusBar();
          CatwsViewTools.CurActionDlg.NoShow();
          Cursor.Current = Cursors.Default;
        }
        
        CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.UpdatingEnvironment);
        CatwsViewTools.CurActionDlg.MacroAction = CATWSViewBase_nls.UpdatingEnvironment;
        // Runs after every completed prerequisite change, whether or not a copy took place.
        MkmkEngine.ComputeRuntimeEnv();
        CatInfoDlgManager.ClearStatusBar();
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex); 
      }
      // Reached after normal completion or a caught exception. Each early return skips it, and
      // each of those either happens before the dialog is shown or has already hidden it.
      CatwsViewTools.CurActionDlg.NoShow();
    }

    /// <summary>
    /// Shows a wizard for choosing tests and options, then queues test commands. Non-internal
    /// licences run a single mkodt command and watch the mkodt\&lt;arch&gt; folder. Internal
    /// licences run mkodtjobs, optionally with memory-check or coverage settings. Memory check and
    /// coverage each queue a second consolidation command and watch the WebInfo or WebInfoCov
    /// folder; with neither, the mkodt\&lt;arch&gt; folder is watched. Cancelling the wizard
    /// disposes it and returns without queueing anything.
    /// </summary>
    private void OnReplayODT(object sender, EventArgs e)
    {
      var analytics = Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(IAnalyticsService)) as IAnalyticsService;

      Trace.WriteLine("Create current thread: ", System.Threading.Thread.CurrentThread.ToString());
      Cursor.Current = Cursors.WaitCursor; 
      CatWizardForm wf = new CatWizardForm
      {
        Text = CATWSViewBase_nls.ODT_Replay_Selection
      };

      
      var odtselect = new CatodtSelectPane();
      wf.AddTab(odtselect);
      string cmdmk;

      if (!CatLicenseManager.IsInternal()) {
        var odtoptions = new CatodtOptionPane();
        odtoptions.ReadOptions();
        wf.AddTab(odtoptions);
        wf.StartDialog();
        if (wf.ShowDialog() != DialogResult.OK) { wf.Dispose(); return; }
        CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.ReplayingUnitTests);
        // Worked example: with workspace C:\WS and list file C:\L.txt the command starts ` mkodt
        // -d "C:\WS" -L "C:\L.txt"`, and the pane's options are appended directly after it.
        cmdmk = " mkodt " + @" -d """ + CatToolServices.Instance.CurrentWorkspacePath + @""" -L """ +
                odtselect.GetOdtListFile() + @"""";
        cmdmk += odtoptions.GetOptions();
        odtoptions.SaveOptions();
        wf.Dispose();
        string arch = CatToolServices.Instance.GetEnvValue("MkmkOS_VAR");

        string testresultpath = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", "TestAuto",
                                             "mkodt", arch);
        string resfilename = Path.Combine(testresultpath, "mkodt_result.html");
        if(!Directory.Exists(testresultpath))
          Directory.CreateDirectory(testresultpath);
        // The old result is deleted and the watcher started before the command is queued. A new
        // mkodt_result.html therefore raises Created, and fsw_Created opens it.
        if (File.Exists(resfilename))
          File.Delete(resfilename);
        // Only one result watcher is kept; the previous one is disposed before it is replaced.
        if (_resultWatcher != null) _resultWatcher.Dispose();
        var fsw = _resultWatcher = new FileSystemWatcher(testresultpath, "*.html");
        // With only FileName notifications and the *.html filter, the first HTML file created in
        // the folder fires, not necessarily the named result file.
        fsw.NotifyFilter = NotifyFilters.FileName;
        fsw.Created += new FileSystemEventHandler(fsw_Created);
        fsw.EnableRaisingEvents = true;

        CatDosCommand cdc = new CatDosCommand("SCM", cmdmk, CATWSViewBase_nls.ReplayUnitTest)
        {
          OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Tests"),
          EnableRestart = true
        };
        CatToolServices.Instance.AddInQueueDosCmd(cdc);
        CatInfoDlgManager.ClearStatusBar();
      }
      else {
        var odtoptions = new CATIntODTOptionPanel();
        odtoptions.ReadOptions();
        wf.AddTab(odtoptions);
        wf.StartDialog();
        if (wf.ShowDialog() != DialogResult.OK) { wf.Dispose(); return; }
        CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.ReplayingUnitTests);
        cmdmk = "";

        // Memory check is tested first, so when both memory check and coverage are selected only
        // the memory-check command line and consolidation are used.
        if (odtoptions.ReplayMemoryCheck())
        {
          cmdmk += "set MlkTrackerDeactivateNew=1 & mkodtjobs " + @" -d """ + CatToolServices.Instance.CurrentWorkspacePath + @""" -L """ +
                    odtselect.GetOdtListFile() + @"""";
          cmdmk += odtoptions.GetOptions();
          cmdmk += " -B MemoryCheck";
        }
        else if (odtoptions.ActivateCoverage())
        {
          cmdmk += @" set MemoryCheckCoverage=1 & mkodtjobs " + @" -d """ + CatToolServices.Instance.CurrentWorkspacePath + @""" -L """ +
                   odtselect.GetOdtListFile() + @"""";
          cmdmk += odtoptions.GetOptions();
          cmdmk += @" -B MemoryCheck=NoCheck ";
        }
        else
        {
          cmdmk +=  " mkodtjobs " + @" -d """ + CatToolServices.Instance.CurrentWorkspacePath + @""" -L """ +
                    odtselect.GetOdtListFile() + @"""";
          cmdmk += odtoptions.GetOptions();
        }

        odtoptions.SaveOptions();
        wf.Dispose();
        string arch = CatToolServices.Instance.GetEnvValue("MkmkOS_VAR");

        string testresultpath = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", "TestAuto",
                                             "mkodt", arch);
        string resfilename = Path.Combine(testresultpath, "mkodt_result.html");
        CatDosCommand cdc = new CatDosCommand("SCM", cmdmk, CATWSViewBase_nls.ReplayUnitTest)
        {
          OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Tests"),
          EnableRestart = true
        };
        // The test command is queued before the consolidation command chosen below, so the
        // consolidation follows it in the queue.
        CatToolServices.Instance.AddInQueueDosCmd(cdc);

        // Reset so that cmdmk now holds only the consolidation command line.
        cmdmk = "";
        if (odtoptions.ReplayMemoryCheck())
        {
          testresultpath = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", "TestAuto",
                                               "WebInfo");
          resfilename = Path.Combine(testresultpath, "main.html");
          if (!Directory.Exists(testresultpath))
            Directory.CreateDirectory(testresultpath);
          if (File.Exists(resfilename))
            File.Delete(resfilename);
          if (_resultWatcher != null) _resultWatcher.Dispose();
          var fsw = _resultWatcher = new FileSystemWatcher(testresultpath, "*.html");
          fsw.NotifyFilter = NotifyFilters.FileName;
          fsw.Created += new FileSystemEventHandler(fsw_Created);
          fsw.EnableRaisingEvents = true;

          cmdmk += " TAConsolidateMemoryCheckResults -input \"" + CatToolServices.Instance.CurrentWorkspacePath +
                   "\" -WsOfRun \"" + CatToolServices.Instance.CurrentWorkspacePath + "\"";
          cdc = new CatDosCommand("SCM", cmdmk, "Compute memory check")
          {
            OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Tests"),
            EnableRestart = true
          };
          CatToolServices.Instance.AddInQueueDosCmd(cdc);
        }
        else if (odtoptions.ActivateCoverage())
        {
          // wsPath is the current workspace path, so outputROOT and inputROOT below get the same
          // folder.
          string wsPath = CatToolServices.Instance.CurrentWorkspacePath;
          if (!Directory.Exists(wsPath))
            Directory.CreateDirectory(wsPath);
          testresultpath = Path.Combine(wsPath, "ToolsData", "TestAuto",
                                                      "WebInfoCov");
          resfilename = Path.Combine(testresultpath, "main.html");
          if (!Directory.Exists(testresultpath))
            Directory.CreateDirectory(testresultpath);
          if (File.Exists(resfilename))
            File.Delete(resfilename);
          if (_resultWatcher != null) _resultWatcher.Dispose();
          var fsw = _resultWatcher = new FileSystemWatcher(testresultpath, "*.html");
          fsw.NotifyFilter = NotifyFilters.FileName;
          fsw.Created += new FileSystemEventHandler(fsw_Created);
          fsw.EnableRaisingEvents = true;

          //second part to compute coverage
          cmdmk += " TAConsolidateCoverageResults -outputROOT \"" + wsPath + "\" -inputROOT \"" + CatToolServices.Instance.CurrentWorkspacePath +
                   "\"";
          cdc = new CatDosCommand("SCM", cmdmk, "Compute coverage")
          {
            OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Tests"),
            EnableRestart = true
          };
          CatToolServices.Instance.AddInQueueDosCmd(cdc);
        }
        else
        {
          // Without memory check or coverage, the mkodt\<arch> result folder computed above is the
          // one watched.
          if (!Directory.Exists(testresultpath))
            Directory.CreateDirectory(testresultpath);
          if (File.Exists(resfilename))
            File.Delete(resfilename);
          if (_resultWatcher != null) _resultWatcher.Dispose();
          var fsw = _resultWatcher = new FileSystemWatcher(testresultpath, "*.html");
          fsw.NotifyFilter = NotifyFilters.FileName;
          fsw.Created += new FileSystemEventHandler(fsw_Created);
          fsw.EnableRaisingEvents = true;
        }
        CatInfoDlgManager.ClearStatusBar();
      }

      // Sent once the commands have been queued, not when the tests finish. A cancelled wizard
      // returns before this point, and a missing analytics service skips the call.
      analytics?.SendEventAsync("usage.rdTools.ideExtension.VisualStudio.playTestsCompletedEvent");
    }

    /// <summary>
    /// Runs the impact replay synchronously with ExecuteDosCommand instead of queueing it. A
    /// non-zero result shows the command's error trace, and the status bar is cleared in either
    /// case.
    /// </summary>
    private void OnReplayODTImpact(object sender, EventArgs e)
    {
      CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.ReplayingImpactedTests);
      
      var cmd = new CatDosCommand("Mkmk", "mkodtconfig -r MethodImpactPromotion", CATWSViewBase_nls.ReplayImpactedTests)
          {
            EnableRestart = true,
            OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk")
          };
      var execRes = CatToolServices.Instance.ExecuteDosCommand(cmd);
      if(execRes !=0) MessageBox.Show(cmd.Errtrace, CATWSViewBase_nls.ReplayImpactedTests, MessageBoxButtons.OK);

      CatInfoDlgManager.ClearStatusBar();
      
    }


    /// <summary>
    /// Copies frameworks into the workspace attached to the root node. The framework name is
    /// prefilled from the current selection when that selection is a framework, and is empty
    /// otherwise. Each command the wizard pane returns is run synchronously. A failing command
    /// shows its error trace, and the loop continues with the remaining commands.
    /// </summary>
    private void OnAttach(object sender, EventArgs e)
    {      
      if (_mkEngineUI == null) return;
      if (_mkEngineUI.WorkspaceTree == null) return;

      CatwsViewTreeNode wsNode = _mkEngineUI.WorkspaceNode as CatwsViewTreeNode;
      if (wsNode == null)
        return;
      string fullPath = wsNode.AssocObject.FullPath;



      CatwsViewTreeNode node = _mkEngineUI.WorkspaceTree.CurSelectedNode as CatwsViewTreeNode;
      string fwname = "";
      if (node != null)
      {
        CatFramework fw = node.AssocObject as CatFramework;
        if (fw != null) fwname = fw.Name;
      }

      Cursor.Current = Cursors.WaitCursor;
      CatWizardForm wf = new CatWizardForm();
      MkAttachP1 pane = new MkAttachP1(fullPath, fwname);
      wf.AddTab(pane);
      wf.Text = pane.TitleName;
      wf.StartDialog();
      DialogResult answer = wf.ShowDialog();
      wf.Dispose();
      // The wizard is disposed before the answer is tested, so it is disposed whether or not the
      // user confirmed.
      if (answer != DialogResult.OK) return;
      CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.CopyFramework);
      CatwsViewTools.CurActionDlg.MacroAction = CATWSViewBase_nls.CopyFramework;
      CatwsViewTools.CurActionDlg.Show();
      IEnumerable<string> liste = pane.Result;
      foreach (string cmdmk in liste)
      {
        CatDosCommand cdc = new CatDosCommand("Mkmk", cmdmk, CATWSViewBase_nls.AttachSomeFrameworks)
        {
          OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk")
        };
        if(CatToolServices.Instance.ExecuteDosCommand(cdc) != 0)
          MessageBox.Show(cdc.Errtrace, CATWSViewBase_nls.CopyFramework, MessageBoxButtons.OK);
      }
      
      CatInfoDlgManager.ClearStatusBar();
      // The tree is refreshed after all commands have run, so copied frameworks appear even if
      // some commands failed.
      _mkEngineUI.RefreshTreeView();
      CatwsViewTools.CurActionDlg.NoShow();

      // The runtime environment is recomputed only when the runtime is not disabled and the
      // CATICPath environment variable is unset or empty.
      if (!CatToolServices.Instance.DisableRuntime && String.IsNullOrEmpty(Environment.GetEnvironmentVariable("CATICPath")))
          MkmkEngine.ComputeRuntimeEnv();
    }

    private void OnMkremoveDo(object sender, EventArgs e)
    {
      try
      {
        if (_mkEngineUI == null)
          return;
        CatwsViewTreeNode wsNode = _mkEngineUI.ActiveTreeNode;
        if (wsNode == null) return;
        CatWsViewObject obj = wsNode.AssocObject;
        Cursor.Current = Cursors.WaitCursor;
        if (obj == null) return;
        // A workspace is cleaned with "-a"; any other object is cleaned by its name within the
        // current workspace path.
        string objectName = obj is CatWorkSpace ? "-a" : obj.Name;

        CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.RemovingCompiledObjects);
        CatwsViewTools.CurActionDlg.MacroAction = CATWSViewBase_nls.RemovingCompiledObjects;
        CatwsViewTools.CurActionDlg.Show();

        MkmkEngine.CleanBuild(CatToolServices.Instance.CurrentWorkspacePath, objectName);

        CatwsViewTools.CurActionDlg.NoShow();

        CatInfoDlgManager.ClearStatusBar();
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    /// <summary>
    /// First removes the selected items' projects from the solution through OnRemoveAllFw, then
    /// deletes each selected object. The tree is refreshed in the finally block even when a step
    /// throws. A failure during deletion is mailed, and any objects not yet reached are not
    /// deleted.
    /// </summary>
    private void OnDelete(object sender, EventArgs e)
    {
      if (_mkEngineUI == null)
        return;

      try
      {
        OnRemoveAllFw(sender, e);

        try
        {
          // Works on a copy of the selection, so changes to SelectedNodes while objects are
          // deleted do not alter the list being enumerated.
          ArrayList nodeList = new ArrayList(_mkEngineUI.WorkspaceTree.SelectedNodes);
          foreach (TreeNode item in nodeList)
          {
            CatwsViewTreeNode node = item as CatwsViewTreeNode;
            if (node == null)
              continue;

            CatWsViewObject obj = node.AssocObject;
            obj.Delete();
          }
        }
        catch (Exception ex)
        {
          CatLogManager.SendMail(ex);
        }

      }
      finally
      {
        _mkEngineUI.RefreshTreeView();
      }
    }

    /// <summary>
    /// Asks the user to open a workspace when there is no active node. Only a workspace node
    /// triggers AddIntellisense; other node types are ignored without a message.
    /// </summary>
    private void OnIntellisense(object sender, EventArgs e)
    {
      try
      {
        if (_mkEngineUI == null) return;
        CatwsViewTreeNode wsNode = _mkEngineUI.ActiveTreeNode;
        if (wsNode == null)
        {
          MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceFirst, CATWSViewBase_nls.Intellisense, MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return;
        }
        CatWsViewObject wsObjActif = wsNode.AssocObject;

        if (wsObjActif is CatWorkSpace)
          CatwsViewTools.AddIntellisense(wsObjActif.FullPath, false);

      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    private void OnMkCheck(object sender, EventArgs e)
    {
      if (_mkEngineUI == null)
        return;
      
      try
      {
        CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();

        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        if (nodeList.Count != 1)
        {
          MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceAndMakeOnlyOneSelection, CATWSViewBase_nls.Compile,
                          MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return;
        }

        CatwsViewTreeNode node = nodeList[0] as CatwsViewTreeNode;
        if (node != null)
        {
          CatWsViewObject obj = node.AssocObject;

          // The mkmkbuild value selects between the two check commands by ordinal string
          // comparison. For example, "621600000" starts with "6" and compares greater than
          // "621512344", so it uses MkCheckSource2. A value starting with any other digit always
          // takes the older command.
          string arch = CatToolServices.Instance.GetEnvValue("mkmkbuild");
          if ((arch.StartsWith("6") && string.Compare(arch, "621512344", StringComparison.Ordinal) > 0) ||
              (arch.StartsWith("5") && string.Compare(arch, "502400000", StringComparison.Ordinal) > 0))
          {
            // In the newer form a workspace is checked with " -a ". A framework or any other
            // object is checked from its parent directory with its name as the argument.
            if (obj is CatWorkSpace)
              MkmkEngine.MkCheckSource2(obj.FullPath, " -a ");
            else if (obj is CatFramework)
              MkmkEngine.MkCheckSource2(Path.GetDirectoryName(obj.FullPath), " " + obj.Name);
            else
              MkmkEngine.MkCheckSource2(Path.GetDirectoryName(obj.FullPath), " " + obj.Name);
          }
          else
          {
            // In the older form a workspace uses "-f *", a framework uses "-f" plus its name, and
            // any other object checks its src and LocalInterfaces contents in place.
            if (obj is CatWorkSpace)
              MkmkEngine.MkCheckSource(obj.FullPath, "-f *");
            else if (obj is CatFramework)
              MkmkEngine.MkCheckSource(obj.FullPath, "-f " + obj.Name);
            else
              MkmkEngine.MkCheckSource(obj.FullPath, "-s src\\* LocalInterfaces\\*");
          }

        }
      }
      catch (InvalidOperationException)
      {
        ;
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    private void OnRefresh(object sender, EventArgs e)
    {
      // This handler and the two below only send a request event to CatEventManager with the
      // matching command ID; other subscribers do the work.
      CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.CATCMD_REFRESH, ""));
    }

    private void OnExploreDir(object sender, EventArgs e)
    {
      CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.CATCMD_EXPLORE, ""));
    }

    private void OnBTWndDir(object sender, EventArgs e)
    {
      CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.CATCMD_CMDPROMPT, ""));
    }
    /// <summary>
    /// Requires exactly one selected node and creates a new framework under that object's path,
    /// then refreshes the tree. A null attached object does nothing. OnNewModule and OnNewData
    /// below follow the same steps with their own creation classes.
    /// </summary>
    private void OnNewFramework(object sender, EventArgs e)
    {
      if (_mkEngineUI == null)
        return;

      try
      {


        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        if (nodeList.Count != 1)
        {
          MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceAndMakeOnlyOneSelection, CATWSViewBase_nls.Compile,
                          MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return;
        }

        CatwsViewTreeNode node = nodeList[0] as CatwsViewTreeNode;
        if (node != null)
        {
          CatWsViewObject obj = node.AssocObject;
          if (obj != null)
          {
            NewFwCreate nfc = new NewFwCreate(obj.FullPath);
            nfc.Execute();
            _mkEngineUI.RefreshTreeView();
          }
        }
      }
      catch (InvalidOperationException)
      {
        ;
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    private void OnNewModule(object sender, EventArgs e)
    {
      if (_mkEngineUI == null)
        return;

      try
      {


        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        if (nodeList.Count != 1)
        {
          MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceAndMakeOnlyOneSelection, CATWSViewBase_nls.Compile,
                          MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return;
        }

        CatwsViewTreeNode node = nodeList[0] as CatwsViewTreeNode;
        if (node != null)
        {
          CatWsViewObject obj = node.AssocObject;
          if (obj != null)
          {
            NewModCreate nmc = new NewModCreate(obj.FullPath);
            nmc.Execute();
            _mkEngineUI.RefreshTreeView();
          }
        }
      }
      catch (InvalidOperationException)
      {
        ;
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    private void OnNewData(object sender, EventArgs e)
    {
      if (_mkEngineUI == null)
        return;

      try
      {


        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        if (nodeList.Count != 1)
        {
          MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceAndMakeOnlyOneSelection, CATWSViewBase_nls.Compile,
                          MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return;
        }

        CatwsViewTreeNode node = nodeList[0] as CatwsViewTreeNode;
        if (node != null)
        {
          CatWsViewObject obj = node.AssocObject;
          if (obj != null)
          {
            NewDataCreate ndc = new NewDataCreate(obj.FullPath);
            ndc.Execute();
            _mkEngineUI.RefreshTreeView();
          }
        }
      }
      catch (InvalidOperationException)
      {
        ;
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    /// <summary>
    /// Handles only CATCMD_IMPORTRT; other command IDs pass through with no effect. WorkspaceName
    /// holds paths separated by ';'. Each existing file is mapped to its module or framework node,
    /// the selection is replaced with those nodes, and they are extracted through OnExtractFw4. A
    /// null args throws ArgumentNullException.
    /// </summary>
    private void OnAfterCatCommand(object sender, CatAfterEventArgs args)
    {
      if (args == null)
        throw new ArgumentNullException("args");

      switch (args.CmdId)
      {
        case CATCommands.CATCMD_IMPORTRT:


          List<TreeNode> nodeList = new List<TreeNode>();

          foreach (string excelfilename in args.WorkspaceName.Split(';'))
          {
            string excelfile = excelfilename;
            if (!File.Exists(excelfile))
            {
              continue;
            }
            bool isModule = CatModule.IsAModule(excelfile);
            bool isFw = CatFramework.IsAFramework(excelfile);
            // Walks upward from the file until a module or framework directory is found. It also
            // stops when GetDirectoryName returns null or the path is three characters or fewer,
            // such as "C:\", and then neither flag is set.
            while (excelfile != null && excelfile.Length > 3 && !isModule && !isFw)
            {
              excelfile = Path.GetDirectoryName(excelfile);
              isModule = CatModule.IsAModule(excelfile);
              isFw = CatFramework.IsAFramework(excelfile);
            }

            // Worked example: if the relative form is FwA\ModB for a module, the framework is
            // found as "FwA" under the workspace node's first child and "ModB" is found below it.
            // A framework path yields just the "FwA" node.
            string headPath = CatToolServices.FromFullPathToRelative(excelfile);

            string[] path = headPath.Split(Path.DirectorySeparatorChar);
            TreeNode wsTreeNode = _mkEngineUI.WorkspaceNode;
            TreeNode[] foundNodes = wsTreeNode.Nodes[0].Nodes.Find(path[0], false);
            if (foundNodes.Length > 0)
            {
              TreeNode fwTreeNode = foundNodes[0];
              if (isModule && path.Length > 1)
              {
                foundNodes = fwTreeNode.Nodes.Find(path[1], false);
                if (foundNodes.Length > 0)
                {
                  TreeNode modTreeNode = foundNodes[0];
                  // Contains prevents duplicates when several imported files belong to the same
                  // module or framework.
                  if (!nodeList.Contains(modTreeNode))
                  {
                    nodeList.Add(modTreeNode);
                  }
                }
              }
              else if (isFw)
              {
                if (!nodeList.Contains(fwTreeNode)) nodeList.Add(fwTreeNode);
              }
            }

          }
          // The selection is changed, and extraction started, only when at least one node was
          // matched.
          if (nodeList.Count > 0)
          {
            _mkEngineUI.WorkspaceTree.SelectedNodes = nodeList;
            OnExtractFw4(null, null);
          }
          break;
      }
    }

    /// <summary>
    /// Uses the first selected node. If &lt;path&gt;\IdentityCard\IdentityCard.xml exists, it is
    /// edited through EditXmlId using the object's LsFwId. Otherwise IdentityCard.h is opened as a
    /// document if it exists. When neither file exists nothing happens.
    /// </summary>
    private void OnEditXmlId(object sender, EventArgs e)
    {
      if (_mkEngineUI == null)
        return;

      try
      {
        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;
        CatwsViewTreeNode node = nodeList[0] as CatwsViewTreeNode;
        if (node != null)
        {
          CatWsViewObject obj = node.AssocObject;
          if (obj != null)
          {
            string idCard = Path.Combine(obj.FullPath, "IdentityCard", "IdentityCard");
            if (File.Exists(idCard + ".xml"))
              MkmkEngine.EditXmlId(obj.LsFwId);
            else
            {
              idCard += ".h";
              if (File.Exists(idCard))
                CatNavig.OpenDoc(idCard);
            }
          }
        }
      }
      catch (InvalidOperationException)
      {
        ;
      }
      catch (Exception ex)
      {
        CatLogManager.SendMail(ex);
      }
    }

    /// <summary>
    /// For each selected node, adds a project from the JavaScript "ProjectTemplateRoot.zip"
    /// template into ToolsData\&lt;VisualVersion&gt;\&lt;framework&gt;\&lt;module&gt;, named after
    /// the module with ".csproj". Unlike the other handlers, missing services or an empty selection
    /// throw exceptions instead of showing a message.
    /// </summary>
    private void OnCreateMWebProject(object sender, EventArgs e)
    {
      if(_mkEngineUI == null || _mkEngineUI.WorkspaceTree == null)
        throw new Exception("Cannot get mkmk engine.");
      var vs = (EnvDTE80.DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
      if (vs == null || vs.ItemOperations == null) { throw new Exception("Cannot get Visual Environment."); }

      var path = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", CatToolServices.VisualVersion);
      string templatepath = Assembly.GetExecutingAssembly().Location;
      // Takes the assembly location up to the first ordinal occurrence of "intel_a".
      string templateroot = templatepath.Substring(0, templatepath.IndexOf("intel_a", StringComparison.Ordinal));

      var selection = _mkEngineUI.WorkspaceTree.SelectedNodes;
      if(selection.Count == 0) throw new ArgumentNullException("Empty Selection");

      foreach (var item in selection)
      {
        var node = item as CatwsViewTreeNode;
        var module = node.AssocObject as Model.CatModule;
        var framework = module.Parent as Model.CatFramework;

        var templatefile = ((Solution2)vs.Solution).GetProjectTemplate("ProjectTemplateRoot.zip", "JavaScript");
        vs.Solution.AddFromTemplate(templatefile, Path.Combine(path, framework.Name, module.Name), module.Name + ".csproj", false);


      }     
    }

    /// <summary>
    /// Accepts exactly one selected node and acts only when it is a module; other node types return
    /// without a message. Any exception from ShowDependencies is caught and shown, so none escapes
    /// this async void handler.
    /// </summary>
    private async void OnShowDependencies(object sender, EventArgs e)
    {
        List<TreeNode> nodeList = _mkEngineUI.WorkspaceTree.SelectedNodes;

        if (nodeList.Count != 1)
        {
            MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceAndMakeOnlyOneSelection, CATWSViewBase_nls.Compile,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }

        var node = nodeList[0] as CatwsViewTreeNode;
        if (node == null)
        {
            return;
        }

        var moduleViewObj = node.AssocObject as CatModule;
        if (moduleViewObj == null)
        {
            return;
        }

        try
        {
            await ShowDependencies(moduleViewObj);
        }
        catch (Exception ex)
        {
            _messageService.ShowError(ex.Message);
        }
    }
    #endregion Handlers

    /// <summary>
    /// Opens in the IDE web browser only files created under the current workspace path. The
    /// watcher that raised the event is then disabled and disposed, so each run opens at most one
    /// result file. Files created elsewhere leave the watcher running.
    /// </summary>
    private void fsw_Created(object sender, FileSystemEventArgs e)
    {
      if (e.FullPath.StartsWith(CatToolServices.Instance.CurrentWorkspacePath))
      {
        var vs = (EnvDTE80.DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
        if (vs != null && vs.ItemOperations != null)
          vs.ExecuteCommand("View.WebBrowser", e.FullPath);
        FileSystemWatcher fsw = sender as FileSystemWatcher;
        if (fsw != null)
        {
          fsw.EnableRaisingEvents = false;
          fsw.Dispose();
        }
      }
    }
    #region Singleton Management (Requesting)
    /// <summary>
    /// Created eagerly when the class is first used; Instance() always returns this same object.
    /// </summary>
    private static readonly MkMenus _menusEngine = new MkMenus();

    [DebuggerStepThrough]
    public static MkMenus Instance()
    {
      return _menusEngine;
    }

    #endregion Singleton Management (Requesting)
  } //end MkMenus
}//end namespace
