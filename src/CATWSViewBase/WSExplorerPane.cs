/*
 * Hosts the workspace tree and a bottom toolbar with an engine combo box and New/Open buttons.
 * Adaptors given to AddAdaptors fill the combo box, and the selected one becomes the static
 * current engine, which is shared by every pane and exposed through CurrentTreeView. The New and
 * Open buttons click the current engine's own tool strip buttons, so the engine does the real
 * work. Commands raised on the CatEventManager singleton are routed to command prompts, Explorer,
 * the queue window or engine switching. Clicking a node fills its context menu and pushes its
 * object into the selection container so the tracker can show it in the property pane.
 */
namespace QuavaNex.VisualStudio.CATWSViewBase
{
    using System;
    using System.Diagnostics;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;

    using CATSCMBase;
    using CATWSInterop;
    using CATWSDialog;
    using QuavaNex.VisualStudio.CATWSViewBase.Model;

    /// <summary>
    /// WorkSpace tree view in a dedicated pane 
    /// in version <= 2011 GA SP3 the toolbar's buttons are inside a toolwindow which should be a toolstrip
    /// since version 2012 this socket has been removed and the toolbar is now directly inside the pane view.
    /// Since we have a pane view now based on the UserControl class there is no need to override QueryStatus
    /// and exec the event (like in prior version). so the changes will be the same for F1 etc...
    /// </summary>
    public class WSExplorerPane : UserControl
    {
        #region Private Member
        /// <summary>
        /// Created with the control and never reassigned; its two object lists are emptied when
        /// TrackSelection is set and replaced on each node click.
        /// </summary>
        readonly SelectionContainer _selectionContainer = new SelectionContainer();
        #endregion
        /// <summary>
        /// Return the current tree from current engine
        /// </summary>
        public static CatTreeView CurrentTreeView
        {
            // usefull to update node such as adding feature or data, adding framerwork
            get { return _curEngine != null ? _curEngine.WorkspaceTree : null; }
        }

        /// <summary>
        /// Set from outside through TrackSelection; while it is null, node clicks update the
        /// container but nobody is told.
        /// </summary>
        private ITrackSelection _trackSelection;

        /// <summary>
        /// 
        /// </summary>
        public WSExplorerPane()
        {
            // Must run before the subscription below, because the command handlers use _WSTreeView
            // and _EngineTSCBx, which are created here.
            InitializeComponent();

            // The event manager is a singleton, so this handler stays attached until Dispose
            // removes it.
            CatEventManager.Instance().CmdRequested += OnCatEventRequest;
        }

        /// <summary>
        /// Fill the toolbar combobox with engines
        /// </summary>
        /// <param name="adaptors"></param>
        public void AddAdaptors(IEnumerable<CATWSViewToolBarAdaptor> adaptors)
        {
            // A null list throws, but a missing combo box returns quietly without initializing any
            // adaptor.
            if(adaptors == null) throw new ArgumentNullException("adaptors");
            if(_EngineTSCBx == null) 
                return;
            // The list is rebuilt from scratch; an adaptor already present (by Contains, so by its
            // Equals) is skipped and not initialized twice. Every adaptor added is bound to the
            // same tree view.
            _EngineTSCBx.Items.Clear();
           
            foreach (var ad in adaptors)
            {
                if (_EngineTSCBx.Items.Contains(ad)) continue;
                ad.Initialize(_WSTreeView);
                _EngineTSCBx.Items.Add(ad);
            }
            // Selecting the first item raises SelectedIndexChanged, which makes that adaptor the
            // current engine and enables the buttons it supports.
            if (_EngineTSCBx.Items.Count > 0)
                _EngineTSCBx.SelectedIndex = 0;
        }


        #region RClic menu & command manager

        /// <summary>
        /// Escape the characters interpreted by cmd so that a text can be passed as a plain argument
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string EscapeCmdText(string text)
        {
            // Null and empty text come back unchanged.
            if (string.IsNullOrEmpty(text))
                return text;
            var sb = new System.Text.StringBuilder(text.Length);
            foreach (char c in text)
            {
                // Each cmd metacharacter gets a caret in front, e.g. "a&b(1)" becomes "a^&b^(1^)",
                // so a node name cannot chain a second command onto the title.
                if ("&|<>^()".IndexOf(c) >= 0)
                    sb.Append('^');
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A context of "0" means the call came from the toolbar, so the selected node is ignored
        /// and the workspace node of the current engine is used instead.
        /// </summary>
        private void CommandPromptBt(string context)
        {
            if (_WSTreeView == null)
                return;
            Cursor.Current = Cursors.WaitCursor;
            CatwsViewTreeNode node = null;
            // Need to have subelement selcted and a contextual menu call not by the toolbar
            if (context != "0")
                node = _WSTreeView.CurSelectedNode as CatwsViewTreeNode;
            if (node == null && _curEngine != null)
                node = _curEngine.WorkspaceNode as CatwsViewTreeNode;
            // UseShellExecute must be false for the EnvironmentVariables set below to reach the
            // child process.
            var process = new Process { StartInfo = { FileName = "cmd", UseShellExecute = false } };

            //specific we need to clear all environment variables and add those known to CNEXT
            process.StartInfo.EnvironmentVariables.Clear();
            // The child starts with an empty environment and receives only the entries from
            // afterChangeDictionary.
            foreach (string key in CatToolServices.Instance.afterChangeDictionary.Keys)
            {
                process.StartInfo.EnvironmentVariables[key] = CatToolServices.Instance.afterChangeDictionary[key];
            }

            // /k keeps the window open after the command; with a node named "Fw" the arguments
            // become " /k  cls && Title Build_Fw".
            process.StartInfo.Arguments = " /k  cls";
            if (node != null)
            {
                CatWsViewObject catObject = node.AssocObject;;
                string wd = "";
                string txt = "";
                // With no object or no path, the window opens in the current workspace path and
                // the title is just "Build_".
                if (catObject == null || string.IsNullOrEmpty(catObject.FullPath))
                    wd = CatToolServices.Instance.CurrentWorkspacePath;
                    else
                {
                    wd = catObject.FullPath;
                    txt = catObject.Name;
                }
                process.StartInfo.WorkingDirectory = wd;
                process.StartInfo.Arguments += string.Format(" && Title Build_{0}", EscapeCmdText(txt));
            }    
            process.Start();
            // This releases only the Process object; the cmd window keeps running on its own.
            process.Dispose();
            Cursor.Current = Cursors.Default;
        }

        private void Explore(string context)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (_WSTreeView == null)
            {
                MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceBefore, CATWSViewBase_nls.Explore,
                               MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            IList<TreeNode> nodes;
            // From the toolbar only the workspace node is explored, and only if the tree has
            // nodes; from a context menu every selected node is explored.
            if (context == "0")
            {
                //Explore is called from the toolbar
                nodes = new List<TreeNode>();
                if (_WSTreeView.Nodes.Count > 0)
                    nodes.Add(_curEngine.WorkspaceNode);
            }
            else
                nodes = _WSTreeView.SelectedNodes;
            // An empty tree shows the message and stops, whatever the context.
            if (_WSTreeView.Nodes.Count == 0)
            {
                MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceBefore, CATWSViewBase_nls.Explore,
                               MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            foreach (var n in nodes)
            {
                // Each selected node gives one "Explorer <path>" command; nodes of other types are
                // skipped, and a node with no object runs "Explorer " with no path.
                var node = n as CatwsViewTreeNode;
                if (node == null) continue;
                string command = "Explorer ";
                CatWsViewObject catObject = node.AssocObject;
                if (catObject != null)
                    command += catObject.FullPath;
                
                // The resource manager supplies the localized "Other" string passed as the first
                // argument of the DOS command.
                var m = new System.ComponentModel.ComponentResourceManager(typeof(WSExplorerPane));
                var doscommand = new CatDosCommand(m.GetString("Other"), command, CATWSViewBase_nls.Explore)
                    {
                        RegisterTrace = false, ExecEnvironment = cmdEnvironment.DOS
                    };

                CatToolServices.Instance.ExecuteDosCommand(doscommand);
            }//end for
            Cursor.Current = Cursors.Default;
        }
                
        /// <summary>
        /// Unlike CommandPromptBt, the child inherits the current environment and its title starts
        /// with "Run_".
        /// </summary>
        private void CommandPromptRt(string context)
        {
            if (_WSTreeView == null)
                return;
            Cursor.Current = Cursors.WaitCursor;
            CatwsViewTreeNode node = null;
            // Need to have subelement selcted and a contextual menu call not by the toolbar
            if (context != "0")
                node = _WSTreeView.CurSelectedNode as CatwsViewTreeNode;
            if (node == null && _curEngine != null)
                node = _curEngine.WorkspaceNode as CatwsViewTreeNode;
            var process = new Process {StartInfo = {FileName = "cmd"}};
            // If the node has no object, Arguments stay unset and cmd starts with no /k; only a
            // missing node gets " /k ".
            if (node != null)
            {
                CatWsViewObject catObject = node.AssocObject;
                if (catObject != null)
                {
                    process.StartInfo.WorkingDirectory = catObject.FullPath;
                    process.StartInfo.Arguments = string.Format(" /k Title Run_{0}", EscapeCmdText(catObject.Name));
                }
            }
            else
                process.StartInfo.Arguments = " /k ";
            process.StartInfo.UseShellExecute = false;
            process.Start();
            process.Dispose();
            Cursor.Current = Cursors.Default;
        }
        #endregion

        /// <summary>
        /// Process mnemonics, the space character excepted
        /// </summary>
        /// <param name="charCode"></param>
        /// <returns></returns>
        protected override bool ProcessDialogChar(char charCode)
        {
            // The space character always goes to the base processing, so it is never consumed as a
            // mnemonic.
            if (charCode != ' ' && ProcessMnemonic(charCode))
                return true;
            return base.ProcessDialogChar(charCode);
        }

        /// <summary>
        /// 
        /// </summary>
        public SelectionContainer SelectionContainer
        {
            get
            {
                return _selectionContainer;
            }
        }
        
        /// <summary>
        /// 
        /// </summary>
        public ITrackSelection TrackSelection
        {
            get
            {
                return _trackSelection;
            }
            set
            {
                // Setting a new tracker empties both lists and tells it about the empty selection,
                // so the property pane starts blank.
                _trackSelection = value;
                if (_selectionContainer == null)
                    return;
                _selectionContainer.SelectableObjects = null;
                _selectionContainer.SelectedObjects = null;
                if (_trackSelection != null)
                    _trackSelection.OnSelectChange(_selectionContainer);
            }
        }

        #region Override
        /// <summary>
        /// Call by the control alorm when all are initialized but TCK not initialized
        /// Call the TCK init if TCK_NAME env var doesn't exist. Since PE 2012 the TCK
        /// is not initialized by default (perfo reasons).
        /// Note: TCKinit( "", true ) - #1st argument is now obsolete - keeping it for backward compatibility.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // call CATSCmtool
            try
            {
                // TCK initialization runs only when TCK_NAME has no value; any exception is
                // swallowed so that loading goes on.
                if (string.IsNullOrEmpty(CatToolServices.Instance.GetEnvValue("TCK_NAME")))
                    CatToolServices.Instance.TckInit("", true);
            }
            catch (Exception)
            {
            }
            // to be called after engine has been loaded and enginelist is fill    
            if (_EngineTSCBx != null)
            {
                // With exactly one engine the combo box is hidden, since there is nothing to
                // choose.
                if (_EngineTSCBx.Items.Count > 0)
                    _EngineTSCBx.SelectedIndex = 0;
                if (_EngineTSCBx.Items.Count == 1)
                    _EngineTSCBx.Visible = false;
            }

            Cursor.Current = Cursors.Default;
            base.OnLoad(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewTS_Click(object sender, EventArgs e)
        {  // current engin might have been changed
            // The selected engine is read again here; its New button is then clicked in code so
            // its own handler runs. An engine without a New button makes this click do nothing.
            Debug.Assert(_EngineTSCBx != null, "No engine associated to the toolbar");
            if (_EngineTSCBx != null)
                _curEngine = _EngineTSCBx.SelectedItem as CATWSViewToolBarAdaptor;
            ToolStripButton btn = null;
            if (_curEngine != null)
                btn = _curEngine.NewToolStrip();
            if (btn != null)
                btn.PerformClick();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenTS_Click(object sender, EventArgs e)
        { // current engin might have been changed
            // Same steps as NewTS_Click, using the engine's Open button instead.
            Debug.WriteLine("OpenTS_Click");
            Debug.Assert(_EngineTSCBx != null, "No engine associated to the toolbar");
            if (_EngineTSCBx != null)
                _curEngine = _EngineTSCBx.SelectedItem as CATWSViewToolBarAdaptor;
            ToolStripButton btn = null;
            if (_curEngine != null)
                btn = _curEngine.OpenToolStrip();
            if (btn != null)
                btn.PerformClick();
        }

        /// <summary>
        /// An item that is not an adaptor sets the current engine to null and returns, leaving the
        /// buttons as they were.
        /// </summary>
        private void EngineDDTS_SelectedIndexChanged(object sender, EventArgs e)
        {
            Debug.Assert(_EngineTSCBx != null, "No engine associated to the toolbar");
            if (_EngineTSCBx != null)
                _curEngine = _EngineTSCBx.SelectedItem as CATWSViewToolBarAdaptor;
            if (_curEngine == null) 
                return;
            if (_EngineTSCBx != null)
                _EngineTSCBx.Text = _curEngine.ToString();
            // Each button is enabled only if the engine supplies the matching tool strip button,
            // so the click handlers have something to forward to.
            if (_NewTSBtn != null)
                _NewTSBtn.Enabled = (_curEngine.NewToolStrip() != null);
            if (_OpenTSBtn != null)
                _OpenTSBtn.Enabled = (_curEngine.OpenToolStrip() != null);
        }

        // Build a rclic when asking for contextual menu over object 
        //
        // NT S BD : New Workspace > New Framework > New Extension ?? >Open Workspace
        // NT   BD
        /// <summary>
        /// right mouse click on tree node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _WStreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Runs for any mouse button on a node; nodes of another type, or without an associated
            // object, are ignored.
            var node = e.Node as CatwsViewTreeNode;
            if (node == null) return;

            var scmMNode = node.AssocObject;
            if (scmMNode == null) return;

            // Fill the context menu
            ContextMenuStrip rclic = node.ContextMenuStrip;
            // The object fills the node's own context menu and refreshes the property pane before
            // the selection is published.
            scmMNode.FillContextualMenu(ref rclic);
            scmMNode.RefreshPropertyPane();

            // Based on OnEdit in  ktsContainerBroker.cs

            var latestSelections = new ArrayList { scmMNode };
            var selectableObjects = new ArrayList { scmMNode };
            if (SelectionContainer == null) return;
           
            if(SelectionContainer != null)
                SelectionContainer.SelectedObjects = latestSelections;
            if(SelectionContainer != null)
                SelectionContainer.SelectableObjects = selectableObjects; 
            if (TrackSelection != null)
                TrackSelection.OnSelectChange(SelectionContainer);
        }
        #endregion

        /// <summary>
        /// Management of universal execution command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnCatEventRequest(object sender, CatEventArgs args)
        {
            // ScmElementPath is passed on as the context argument, where "0" marks a call from the
            // toolbar.
            if (args == null) throw new ArgumentNullException("args");
            switch (args.CmdId)
            {
                case CATCommands.CATCmdIDBuildSelection:
                    CommandPromptBt(args.ScmElementPath);
                    break;
                case CATCommands.CATCmdIDExplore:
                    Explore(args.ScmElementPath);
                    break;
                case CATCommands.CATCMDIDCommandPromptRT:
                    CommandPromptRt(args.ScmElementPath);
                    break;
                case CATCommands.CATCMDIDActiveQueue:
                    // event raises by Csclient when it picks an installed exe 
                    if (CatToolServices.Instance.QueueCmdWnd != null)
                        CatToolServices.Instance.QueueCmdWnd.Activate();
                    break;
                case CATCommands.CatcmdIDActivateEngine:
                    // Selecting the adaptor in the combo box raises SelectedIndexChanged, which
                    // switches the current engine; an adaptor not in the list (index -1) is
                    // ignored and exceptions are swallowed.
                    var eventArgs = args as CatActivateEventArgs;
                    if (eventArgs != null)
                    {
                        var adaptor = eventArgs.Adaptor as CATWSViewToolBarAdaptor;
                        if (_EngineTSCBx != null && adaptor != null)
                        {
                            try
                            {
                                var index = _EngineTSCBx.Items.IndexOf(adaptor);
                                if(index >= 0)
                                    _EngineTSCBx.SelectedIndex = index;
                            }catch (Exception)
                            {
                            }
                        }
                    }
                    break;
                default:
                    // do nothing ....
                    break;
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">if disposing == true, Managed and unmanaged resources are disposed.
        /// if false, only unmanaged resources are released.</param>
        protected override void Dispose(bool disposing)
        {
            // Removed whatever the value of disposing, because the singleton event would otherwise
            // keep this pane reachable.
            CatEventManager.Instance().CmdRequested -= OnCatEventRequest;
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WSExplorerPane));
            this._WSTreeView = new CATWSDialog.CatTreeView();
            this._NodeImageList = new System.Windows.Forms.ImageList(this.components);
            this._BottomTSContainer = new System.Windows.Forms.ToolStripContainer();
            this._EngineTS = new System.Windows.Forms.ToolStrip();
            this._EngineTSCBx = new System.Windows.Forms.ToolStripComboBox();
            this._NewTSBtn = new System.Windows.Forms.ToolStripButton();
            this._OpenTSBtn = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._BottomTSContainer.TopToolStripPanel.SuspendLayout();
            this._BottomTSContainer.SuspendLayout();
            this._EngineTS.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _WSTreeView
            // 
            this._WSTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._WSTreeView.BackColor = System.Drawing.SystemColors.Window;
            this._WSTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._WSTreeView.CausesValidation = false;
            this._WSTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this._WSTreeView.FullRowSelect = true;
            this._WSTreeView.ImageIndex = 0;
            this._WSTreeView.ImageList = this._NodeImageList;
            this._WSTreeView.ItemHeight = 18;
            this._WSTreeView.Location = new System.Drawing.Point(0, 0);
            this._WSTreeView.Margin = new System.Windows.Forms.Padding(0);
            this._WSTreeView.Name = "_WStreeView";
            this._WSTreeView.SelectedImageIndex = 0;
            this._WSTreeView.SelectedNodes = new System.Collections.Generic.List<System.Windows.Forms.TreeNode>();
            this._WSTreeView.ShowNodeToolTips = true;
            this._WSTreeView.Size = new System.Drawing.Size(1236, 234);
            this._WSTreeView.TabIndex = 0;
            this._WSTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this._WStreeView_NodeMouseClick);
            // 
            // _NodeImageList
            // 
            this._NodeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_NodeImageList.ImageStream")));
            this._NodeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this._NodeImageList.Images.SetKeyName(0, "scm_workspace.gif");
            this._NodeImageList.Images.SetKeyName(1, "scm_framework.gif");
            this._NodeImageList.Images.SetKeyName(2, "scm_module.gif");
            this._NodeImageList.Images.SetKeyName(3, "scm_data.gif");
            this._NodeImageList.Images.SetKeyName(4, "scm_adlworkspace.gif");
            this._NodeImageList.Images.SetKeyName(5, "scm_adlframework.gif");
            this._NodeImageList.Images.SetKeyName(6, "scm_adlmodule.gif");
            this._NodeImageList.Images.SetKeyName(7, "scm_adldata.gif");
            this._NodeImageList.Images.SetKeyName(8, "CommentHS.png");
            // 
            // _BottomTSContainer
            // 
            // 
            // _BottomTSContainer.BottomToolStripPanel
            // 
            this._BottomTSContainer.BottomToolStripPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.MenuBar;
            this._BottomTSContainer.BottomToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            this._BottomTSContainer.BottomToolStripPanelVisible = false;
            // 
            // _BottomTSContainer.ContentPanel
            // 
            this._BottomTSContainer.ContentPanel.BackColor = System.Drawing.SystemColors.Control;
            this._BottomTSContainer.ContentPanel.Size = new System.Drawing.Size(1239, 5);
            this._BottomTSContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // _BottomTSContainer.LeftToolStripPanel
            // 
            this._BottomTSContainer.LeftToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            this._BottomTSContainer.LeftToolStripPanelVisible = false;
            this._BottomTSContainer.Location = new System.Drawing.Point(0, 237);
            this._BottomTSContainer.Name = "_BottomTSContainer";
            // 
            // _BottomTSContainer.RightToolStripPanel
            // 
            this._BottomTSContainer.RightToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            this._BottomTSContainer.RightToolStripPanelVisible = false;
            this._BottomTSContainer.Size = new System.Drawing.Size(1239, 30);
            this._BottomTSContainer.TabIndex = 2;
            // 
            // _BottomTSContainer.TopToolStripPanel
            // 
            this._BottomTSContainer.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            this._BottomTSContainer.TopToolStripPanel.Controls.Add(this._EngineTS);
            // 
            // _EngineTS
            // 
            this._EngineTS.AllowMerge = false;
            this._EngineTS.BackColor = System.Drawing.SystemColors.Control;
            this._EngineTS.Dock = System.Windows.Forms.DockStyle.None;
            this._EngineTS.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._EngineTS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._EngineTSCBx,
            this._NewTSBtn,
            this._OpenTSBtn,
});
            this._EngineTS.Location = new System.Drawing.Point(3, 0);
            this._EngineTS.Name = "_EngineTS";
            this._EngineTS.Size = new System.Drawing.Size(182, 25);
            this._EngineTS.TabIndex = 0;
            // 
            // _EngineTSCBx
            // 
            this._EngineTSCBx.AutoToolTip = true;
            this._EngineTSCBx.MaxDropDownItems = 5;
            this._EngineTSCBx.MaxLength = 30;
            this._EngineTSCBx.Name = "_EngineTSCBx";
            this._EngineTSCBx.Size = new System.Drawing.Size(100, 25);
            this._EngineTSCBx.Text = CATWSViewBase_nls.NoEngineFound;
            this._EngineTSCBx.SelectedIndexChanged += new System.EventHandler(this.EngineDDTS_SelectedIndexChanged);
            // 
            // _NewTSBtn
            // 
            this._NewTSBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._NewTSBtn.Image = ((System.Drawing.Image)(resources.GetObject("_NewTSBtn.Image")));
            this._NewTSBtn.ImageTransparentColor = System.Drawing.Color.Transparent;
            this._NewTSBtn.Name = "_NewTSBtn";
            this._NewTSBtn.Size = new System.Drawing.Size(23, 22);
            this._NewTSBtn.Click += new System.EventHandler(this.NewTS_Click);
            // 
            // _OpenTSBtn
            // 
            this._OpenTSBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._OpenTSBtn.Image = ((System.Drawing.Image)(resources.GetObject("_OpenTSBtn.Image")));
            this._OpenTSBtn.ImageTransparentColor = System.Drawing.Color.Transparent;
            this._OpenTSBtn.Name = "_OpenTSBtn";
            this._OpenTSBtn.Size = new System.Drawing.Size(23, 22);
            this._OpenTSBtn.Click += new System.EventHandler(this.OpenTS_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this._WSTreeView, 0, 0);
            this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1236, 234);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // WSExplorerPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this._BottomTSContainer);
            this.Name = "WSExplorerPane";
            this.Size = new System.Drawing.Size(1239, 267);
            this._BottomTSContainer.TopToolStripPanel.ResumeLayout(false);
            this._BottomTSContainer.TopToolStripPanel.PerformLayout();
            this._BottomTSContainer.ResumeLayout(false);
            this._BottomTSContainer.PerformLayout();
            this._EngineTS.ResumeLayout(false);
            this._EngineTS.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Data members

        /// <summary>
        /// Static, so it is shared by every pane instance; it is set from the combo box selection
        /// and from the toolbar clicks, and read by CurrentTreeView and the command handlers.
        /// </summary>
        private static CATWSViewToolBarAdaptor _curEngine;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Public tree view passed to each adaptor in AddAdaptors; its SelectedNodes and
        /// CurSelectedNode drive Explore and the command prompts.
        /// </summary>
        public QuavaNex.VisualStudio.CATWSDialog.CatTreeView _WSTreeView;
        private System.Windows.Forms.ImageList _NodeImageList;
        private System.Windows.Forms.ToolStripContainer _BottomTSContainer;
        private System.Windows.Forms.ToolStrip _EngineTS;
        /// <summary>
        /// Items are CATWSViewToolBarAdaptor objects, and the text shown for each comes from its
        /// ToString.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox _EngineTSCBx;
        private System.Windows.Forms.ToolStripButton _NewTSBtn,
                                                     _OpenTSBtn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        #endregion

    }


}
