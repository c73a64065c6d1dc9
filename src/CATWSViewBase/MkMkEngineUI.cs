/*
 * Workspace view adaptor that plugs the non-SCM workspace type into the open and new workspace
 * wizards and into the shared command event bus. The wizard first asks for a pane
 * (GetWizardOpenCont or GetWizardNewCont), which is kept in a field. Validation and the finish
 * step then read the user's choices from that same pane, so they must come after it. Finishing
 * closes the current solution, records the workspace in the recent list, builds the workspace tree
 * through OpenTree, publishes the workspace and its build and runtime values to the UI service,
 * rewrites the environment and opens a solution. Initialize subscribes to command events, and
 * Dispose unsubscribes and releases both panes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using QuavaNex.VisualStudio.Common.Application.Services;
using QuavaNex.VisualStudio.IDE.Application.Local.Services;
using QuavaNex.VisualStudio.IDE.Application.Shell.Services;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;
using QuavaNex.VisualStudio.IDE.Package;
using Microsoft.VisualStudio.Shell;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    public class MkMkEngineUI : CATWSViewToolBarAdaptor, IOpenWorkspace, INewWorkspace, IDisposable
    {
        /// <summary>
        /// Required service, resolved once in the constructor and never null after construction.
        /// </summary>
        private readonly IWorkspaceShell _workspaceShell;
        protected IWorkspaceShell WorkspaceShell
        {
            get { return _workspaceShell; }
        }

        private OpenWsPane _myOpenPane;
        private OpenWsPane _newPane;
        /// <summary>
        /// Tool list shared by both wizard panes; it is fetched on first use and fetched again only
        /// while it is still empty.
        /// </summary>
        private string _tckList = "";

        /// <summary>
        /// Constructor. -
        /// Initalize the Global service for the Workspace Shell.
        /// </summary>
        public MkMkEngineUI()
        {
            var ws = Package.GetGlobalService(typeof(IWorkspaceShell)) as IWorkspaceShell;
            // Construction fails outright if the workspace shell service is not registered.
            if (ws == null) throw new ArgumentNullException("workspaceShell");
            _workspaceShell = ws;
        }

        /// <summary>
        /// The currently selected tree node, or the workspace root node when the selection is not a
        /// CatwsViewTreeNode.
        /// </summary>
        public CatwsViewTreeNode ActiveTreeNode
        {
            get
            {
                return WorkspaceTree.CurSelectedNode as CatwsViewTreeNode ??
                       (WorkspaceNode as CatwsViewTreeNode);
            }
        }

        /// <summary>
        /// Loads the tool profile, sets the global workspace path and name for the pane's folder
        /// and builds its tree node; returns null when the folder does not exist.
        /// </summary>
        private static CatwsViewTreeNode OpenTree(OpenWsPane wsdlg)
        {
            CatwsViewTreeNode tmpobj = null;
            string wspPath = wsdlg.CurrentWorkspace;
            if (Directory.Exists(wspPath))
            {
                CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.InitializingProfile);
                CatwsViewTools.CurActionDlg.MacroAction = CATWSViewBase_nls.InitializingProfile;
                CatwsViewTools.CurActionDlg.Show();
                // The profile for the selected tool is loaded before the workspace is scanned.
                CatToolServices.Instance.TckProfile(wsdlg.CurrentTool);
                CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.BuildingTree);
                CatwsViewTools.CurActionDlg.MacroAction = CATWSViewBase_nls.BuildingTree;
                // The finish steps read these globals later; for example, the folder C:\ws\Demo
                // gives the workspace name Demo.
                CatToolServices.Instance.CurrentWorkspacePath = wspPath;
                CatToolServices.Instance.WorkspaceName = Path.GetFileName(wspPath);
                if (wspPath != null)
                {
                    var wsp = new CatWorkSpace(wspPath, Path.GetFileName(wspPath));
                    CatInfoDlgManager.ClearStatusBar();
                    // The progress dialog is hidden before the tree node is built.
                    CatwsViewTools.CurActionDlg.NoShow();
                    wsp.GetTreeNode(2, out tmpobj);
                }
            }
            else
            {
                MessageBox.Show(CATWSViewBase_nls.InvalidWorkspacePath, CATWSViewBase_nls.Error, MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
            // Hides the progress dialog again on every path, including the invalid-folder one.
            CatwsViewTools.CurActionDlg.NoShow();
            return tmpobj;
        }

        /// <summary>
        /// Handles commands broadcast by the event manager once Initialize has subscribed this
        /// instance.
        /// </summary>
        private void OnCatEventRequest(object sender, CatEventArgs args)
        {
            if (args == null) throw new ArgumentNullException("args");
            switch (args.CmdId)
            {
                case CATCommands.NewWorkspace:
                    {
                        // Announces this view as the active one, then runs the generic
                        // new-workspace command with only this adaptor as its target.
                        CatEventManager.Instance().SendRequestEvent(
                            new CatActivateEventArgs(CATCommands.CATWSViewChanged, this));
                        var wsContLst = new System.Collections.Generic.List<CATWSViewToolBarAdaptor>
                                            {this};
                        string wsName = args.WorkspaceName;
                        CatGenericCommands.NewWorkspace(wsContLst, wsName);
                        break;
                    }
                case CATCommands.OpenWorkspace:
                    {
                        // Same pattern as the new-workspace case, used for opening.
                        CatEventManager.Instance().SendRequestEvent(
                            new CatActivateEventArgs(CATCommands.CATWSViewChanged, this));
                        var wsContLst = new System.Collections.Generic.List<CATWSViewToolBarAdaptor>
                                            {this};
                        string wsName = args.WorkspaceName;
                        CatGenericCommands.OpenWorkspace(wsContLst, wsName);
                        break;
                    }
                case CATCommands.RefreshToolBar:
                    {
                        RefreshTreeView();
                        break;
                    }
                case CATCommands.OnCatEvent:
                    {
                        // The element path carries compiler output text; each line is parsed into
                        // the error list, and the error count accumulates across lines through the
                        // ref argument.
                        string elementpath = args.ScmElementPath;
                        if (elementpath != null)
                        {
                            // The command object exists to carry the Mkmk output pane and the
                            // error list to the parser; both are cleared first so that earlier
                            // results do not mix with the new ones.
                            var dos = new CatDosCommand("test"," ","") {OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk")};
                            dos.OutputPane.Clear();
                            dos.ErrorListPvd = CatwsViewTools.Instance().ErrorListPvd;
                            CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
                            int countErrors = 0;
                            using (var sr = new StringReader(elementpath))
                            {
                                // Peek returns -1 at the end of the text, which ends the loop.
                                while (sr.Peek() > 1)
                                {
                                    var s = sr.ReadLine();
                                    CatToolServices.ParseCompilLine(s, ref countErrors, dos);
                                }
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// With disposing true, unsubscribes from command events and disposes both panes, nulling
        /// the fields so that a second call releases nothing more.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CatEventManager.Instance().CmdRequested -= OnCatEventRequest;
                if (_myOpenPane != null)
                {
                    _myOpenPane.Dispose();
                    _myOpenPane = null;
                }
                if (_newPane != null)
                {
                    _newPane.Dispose();
                    _newPane = null;
                }
            }
        }

        public override void Initialize(CatTreeView newTree)
        {
            // Base setup has to run before the menus are attached to this adaptor and the event
            // handler is subscribed.
            base.Initialize(newTree);

            MkMenus.Instance().Initialize(this);
            CatEventManager.Instance().CmdRequested += OnCatEventRequest;
        }

        public override string ToString()
        {
            return CATWSViewBase_nls.WithoutSCM;
        }

        protected override ToolStrip FullToolBar()
        {
            // Only renames the toolbar the base class builds, and only if one exists.
            ToolStrip fullTb = base.FullToolBar();
            if (fullTb != null)
            {
                fullTb.Name = "MkMkToolBar";
                fullTb.Text = CATWSViewBase_nls.MkMkToolbar;
            }
            return fullTb;
        }

        #region IOpenWorkspace Members

        public string GetOpenName()
        {
            return "FENDELOR workspace";
        }
                
        /// <summary>
        /// Récupère la fenetre d'ouverture de tache
        /// </summary>
        /// <returns>le composant d'ihm d'ouverture de tache</returns>
        public Control GetWizardOpenCont()
        {
            // The tool list query runs once and is then reused by both wizards.
            if (string.IsNullOrEmpty(_tckList))
                _tckList = CatToolServices.Instance.TckList(" -tool mkmk");
            // Every call creates a new pane holding the recent non-SCM workspaces; validation and
            // the finish step use whichever pane was created last.
            _myOpenPane = new OpenWsPane(WsMRU.Instance.NonScmWsRU, _tckList, 2);
            return _myOpenPane;
        }

        public System.Windows.UIElement GetWizardOpenUIElement()
        {
            // Hosts the WinForms pane in a WPF element for wizards that expect WPF content.
            return new System.Windows.Forms.Integration.WindowsFormsHost { Child = GetWizardOpenCont() };
        }

        public int OnActivateOpenTabs(string workspaceName)
        {
            return 0; // means that everything is OK	
        }

	    public bool OpenValidation()
	    {
		    // Requires GetWizardOpenCont to have run first.
		    return _myOpenPane.IsValid();
	    }

	    /// <summary>
	    /// Finish step of the open wizard; returns -1 when the previous solution could not be
	    /// closed, otherwise 0.
	    /// </summary>
	    public int OnFinishOpenTask(ref string wsName)
        {
            if (wsName == null) throw new ArgumentNullException("wsName");
            var analyticsService = Package.GetGlobalService(typeof(IAnalyticsService)) as IAnalyticsService;
            if (WorkspaceTree != null)
                WorkspaceTree.Nodes.Clear();
            // Stops before any state changes if closing the current solution is refused.
            bool ret = ClosePreviousSolution();
            if (ret == false)
                return -1;
            CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.CATWSViewChanged, "MkMkEngineUI"));
            // Takes the pane's updated recent list and treats its first entry as the current
            // workspace before saving.
            WsMRU.Instance.NonScmWsRU = _myOpenPane.GetNewMruList();
            WsMRU.CurrentWorkspaceInfo = WsMRU.Instance.NonScmWsRU[0];
            WsMRU.Instance.Save();
            // Must run before wsPath is read below, because it sets the current workspace path; if
            // the folder is missing it returns null and the earlier path stays in place.
            CatwsViewTreeNode obj = OpenTree(_myOpenPane);
            CatToolServices.Instance.CustomSolution = _myOpenPane._TESolution.Text;
            CatToolServices.Instance.DisableRuntime = _myOpenPane._CBDisableRT.Checked;
            string wsPath = CatToolServices.Instance.CurrentWorkspacePath;
            var workspaceUIService =
                (IWorkspaceUIService)Package.GetGlobalService(typeof(IWorkspaceUIService));
            // The workspace and its build and runtime values from the environment are published to
            // the UI service whether or not a tree was built.
            Workspace ws = new Workspace(wsPath) { IsInternal = CatLicenseManager.IsInternal()};
            workspaceUIService.SetWorkspace(ws);
            string buildtime = CatToolServices.Instance.GetEnvValue("MkmkOS_Buildtime");
            workspaceUIService.SetBuildTime(buildtime);
            string runTime = CatToolServices.Instance.GetEnvValue("MkmkOS_Runtime");
            workspaceUIService.SetRunTime(runTime);
            // Switches the shell to this package's service provider, keyed by the package GUID
            // string.
            WorkspaceShell.CurrentServiceProvider =
                    WorkspaceShell.GetServiceProvider(typeof(IDEPackage).GUID.ToString());
            // The tree, the environment and the solution are set up only when OpenTree returned a
            // node.
            if (obj != null)
            {
                FillComponentView(obj);
                WorkspaceTree.BeginUpdate();
                WorkspaceTree.Nodes.Clear();
                WorkspaceTree.Nodes.Add(obj);
                WorkspaceNode.Expand();
                WorkspaceTree.EndUpdate();

                // The environment is rebuilt from the build environment plus the dialog's variable
                // list. The returned changes are kept for later process launches, such as the
                // preview server, before the runtime environment is derived.
                string newEnv = CatToolServices.Instance.BuildEnv +
                    EnvVarDlg.CompleteVarList();
                CatToolServices.Instance.afterChangeDictionary = CatToolServices.Instance.OverWriteEnvironment(newEnv);
                MkmkEngine.ComputeRuntimeEnv();

                // A custom solution entered in the pane takes precedence over the solution tied to
                // the workspace node.
                if (!string.IsNullOrEmpty(CatToolServices.Instance.CustomSolution))
                    CatwsViewTools.Instance().OpenSolution(CatToolServices.Instance.CustomSolution);
                else
                    CatwsViewTools.Instance().LoadSolution(obj.AssocObject);

            }
            analyticsService.SendEventAsync("usage.rdTools.ideExtension.VisualStudio.openWorkspaceCompletedEvent");
            return 0; // means that everything is OK
        }

        public int OnCancelOpenTask()
        {
            return 0; // means that everything is OK
        }

        #endregion
        #region INewWorkspace Members

        public string GetNewName()
        {
            return Properties.CATWSViewBase_Resources._FENDELOR_workspace;
        }

        public Control GetWizardNewCont()
        {
            if (String.IsNullOrEmpty(_tckList))
                _tckList = CatToolServices.Instance.TckList(" -tool mkmk");
            _newPane = new OpenWsPane(null, _tckList, 1) { Text = CATWSViewBase_nls.NewWorkspace, HelpIndex = "FENDELORNewWorkspace" };
            return _newPane;
        }

        public System.Windows.UIElement GetWizardNewUIElement()
        {
            return new System.Windows.Forms.Integration.WindowsFormsHost { Child = GetWizardNewCont() };
        }

        public int OnActivateNewTabs(string workspaceName)
        {
            return 0; // means that everything is OK
        }
        public bool NewValidation()
	    {
	        return _newPane.IsValid();
	    }

        /// <summary>
        /// Finish step of the new wizard; returns -1 if the previous solution stays open, 1 if the
        /// target folder already exists, otherwise 0.
        /// </summary>
        public int OnFinishNewTask(ref string workspaceName)
	    {
            if (workspaceName == null) throw new ArgumentNullException("workspaceName");
	        var analyticsService = Package.GetGlobalService(typeof (IAnalyticsService)) as IAnalyticsService;
			if (WorkspaceTree != null)
                WorkspaceTree.Nodes.Clear();
                bool ret = ClosePreviousSolution();
                if (ret == false)
                    return -1;
                CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.CATWSViewChanged, "MkMkEngineUI"));
                CatToolServices.Instance.CustomSolution = _newPane._TESolution.Text;
                CatToolServices.Instance.DisableRuntime = _newPane._CBDisableRT.Checked;
                // Hands the chosen folder back to the caller through the ref parameter.
                workspaceName = _newPane.CurrentWorkspace;
                WorkspaceShell.CurrentServiceProvider =
                    WorkspaceShell.GetServiceProvider(typeof(IDEPackage).GUID.ToString());
                CatwsViewTreeNode obj = null;
                // An existing folder cancels the operation here, after the previous solution has
                // already been closed and the view-changed event sent.
                if (Directory.Exists(_newPane.CurrentWorkspace))
                {
                    MessageBox.Show(CATWSViewBase_nls.Directory_already_exists__Operation_cancelled_);
                    return 1;
                }
                // The folder is created before OpenTree, which builds nothing unless the folder
                // exists.
                DirectoryInfo dirw = Directory.CreateDirectory(_newPane.CurrentWorkspace);
                if (dirw.Exists)
                {
                    obj = OpenTree(_newPane);

                    // Only a workspace whose tree was built is recorded; its entry is appended to
                    // the end of the recent list and becomes the current one.
                    if (obj != null &&
                        CATSCMBase.Properties.Settings.Default != null)
                    {
                        // enregistrement en  MRU	
                        var info = new WsOpenInfo(workspaceName, _newPane.CurrentTool,
                                                  _newPane.CurrentImage, CatToolServices.Instance.CustomSolution, _newPane._CBDisableRT.Checked, _newPane._32BitCB.Checked, "");
                        WsMRU.Instance.NonScmWsRU.Add(info);
                        WsMRU.CurrentWorkspaceInfo = info;	
                        WsMRU.Instance.Save();
                        CatToolServices.Instance.DisableRuntime = _newPane._CBDisableRT.Checked;

                    }
                }
                // Same publishing as the open path; the path is the one OpenTree set if it ran.
                string wsPath = CatToolServices.Instance.CurrentWorkspacePath;
                var workspaceUIService =
                    (IWorkspaceUIService)Package.GetGlobalService(typeof(IWorkspaceUIService));
                var ws = new Workspace(wsPath) {IsInternal = CatLicenseManager.IsInternal()};
                workspaceUIService.SetWorkspace(ws);
                string buildtime = CatToolServices.Instance.GetEnvValue("MkmkOS_Buildtime");
                workspaceUIService.SetBuildTime(buildtime);
                string runTime = CatToolServices.Instance.GetEnvValue("MkmkOS_Runtime");
                workspaceUIService.SetRunTime(runTime);
                if (obj != null)
                {
                    // Same tree, environment and solution steps as the open path, apart from the
                    // runtime environment computation.
                    FillComponentView(obj);
                    WorkspaceTree.BeginUpdate();
                    WorkspaceTree.Nodes.Clear();
                    WorkspaceTree.Nodes.Add(obj);
                    WorkspaceNode.Expand();
                    WorkspaceTree.EndUpdate();

                    string newEnv = CatToolServices.Instance.BuildEnv + EnvVarDlg.CompleteVarList();
                    CatToolServices.Instance.afterChangeDictionary = CatToolServices.Instance.OverWriteEnvironment(newEnv);

                    if (CatToolServices.Instance.CustomSolution.Length > 0)
                        CatwsViewTools.Instance().OpenSolution(CatToolServices.Instance.CustomSolution);
                    else
                        CatwsViewTools.Instance().LoadSolution(obj.AssocObject);
                }
                // Reports completion to analytics, even when no tree was built.
                analyticsService.SendEventAsync("usage.rdTools.ideExtension.VisualStudio.createWorkspaceCompletedEvent");
                return 0; // means that everything is OK
            }

        public int OnCancelNewTask()
        {
            return 0; // means that everything is OK
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Releases managed resources and then skips finalization, since nothing is left for a
            // finalizer to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
