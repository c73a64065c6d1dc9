using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using EnvDTE;
using EnvDTE80;
using QuavaNex.VisualStudio.CATSCMBase;
using Solution = EnvDTE._Solution;
using System.Diagnostics;

namespace QuavaNex.VisualStudio.CATWSViewBase
{

	public class CATWSViewToolBarAdaptor
	{
		private ToolStripButton _newButton;
		private ToolStripButton _openButton;
		private CATWSDialog.CatTreeView _workspaceTree;

		#region Properties

		/// <summary>
		/// new button
		/// </summary>
		protected ToolStripButton NewButton
		{
			get { return _newButton; }
			set { _newButton = value; }
		}
		/// <summary>
		/// open button
		/// </summary>
		protected ToolStripButton OpenButton
		{
			get { return _openButton; }
			set { _openButton = value; }
		}

		/// <summary>
		/// Gets or sets the workspace tree.
		/// </summary>
		/// <value>The workspace tree.</value>
		public CatTreeView WorkspaceTree
		{
			get { return _workspaceTree; }
			set { _workspaceTree = value; }
		}

		/// <summary>
		/// view workspace node
		/// </summary>
		public TreeNode WorkspaceNode
		{
			get { return _workspaceTree != null && _workspaceTree.Nodes.Count > 0 ? _workspaceTree.Nodes[0] : null; }
		}

		#endregion

		#region Initializer

		/// <summary>
		/// Initializes the specified view.
		/// </summary>
		/// <param name="newTree">The new tree.</param>
		public virtual void Initialize(CatTreeView newTree)
		{
			_workspaceTree = newTree;

			_newButton = NewToolStrip();
			_openButton = OpenToolStrip();
		}

		/// <summary>
		/// model of the WPF explorer for this engine
		/// </summary>
		public WsExplorer.WsExplorerPaneModel _Xmodel;

		/// <summary>
		/// Initializes the engine for the WPF explorer.
		/// </summary>
		public virtual void Initialize()
		{
			_Xmodel = new WsExplorer.WsExplorerPaneModel();
		}

		/// <summary>
		/// Called when the engine is chosen in the WPF explorer.
		/// </summary>
		public virtual void Activate()
		{
			_Xmodel?.Activate();
		}

		/// <summary>
		/// Called when another engine is chosen in the WPF explorer.
		/// </summary>
		public virtual void DeActivate()
		{
			_Xmodel?.DeActivate();
		}

		protected virtual ToolStrip FullToolBar()
		{
			var toolbar = new ToolStrip();

			toolbar.SuspendLayout();
			toolbar.Dock = DockStyle.None;

			if (_newButton != null) toolbar.Items.Add(_newButton);
			if (_openButton != null) toolbar.Items.Add(_openButton);

			toolbar.Name = "myToolBar";
			toolbar.AutoSize = true;
			toolbar.TabIndex = 1;
			toolbar.ResumeLayout(false);
			toolbar.PerformLayout();
			return toolbar;
		}

		/// <summary>
		/// Buttons for the toolbar
		/// </summary>
		public virtual ToolStripButton NewToolStrip()
		{
			ToolStripButton button = null;
			if (_newButton == null && CATWSViewBase.ResourceManager != null)
			{
				var img = (Image)CATWSViewBase.ResourceManager.GetObject("new.bmp");
				button = new ToolStripButton(CATWSViewBase_nls.Load, img, NewWS_Click, "SCMNew")
				{
					DisplayStyle = ToolStripItemDisplayStyle.Image,
					ToolTipText = CATWSViewBase_nls.New,
					Size = new Size(37, 22)
				};
			}
			else
				button = _newButton;

			return button;
		}
		/// <summary>
		/// Creates the Open button
		/// </summary>
		public ToolStripButton OpenToolStrip()
		{
			ToolStripButton button = null;
			if (_openButton == null && CATWSViewBase.ResourceManager != null)
			{
				var img = (Image)CATWSViewBase.ResourceManager.GetObject("Open.bmp");
				button = new ToolStripButton(CATWSViewBase_nls.Open, img, OpenWS_Click, "SCMOpen")
				{
					DisplayStyle = ToolStripItemDisplayStyle.Image,
					ToolTipText = CATWSViewBase_nls.Open,
					Size = new Size(37, 22)
				};
			}
			else
				button = _openButton;

			return button;
		}

		#endregion

		#region event handling

		/// <summary>
		/// new ws event handler
		/// </summary>
		void NewWS_Click(object sender, EventArgs e)
		{
			var catViewSingleToUpdate = new List<CATWSViewToolBarAdaptor> { this };
			// call the command
			CatGenericCommands.NewWorkspace(catViewSingleToUpdate, string.Empty);
		}
		/// <summary>
		/// open ws event handler
		/// </summary>
		void OpenWS_Click(object sender, EventArgs e)
		{
			var catViewSingleToUpdate = new List<CATWSViewToolBarAdaptor> { this };
			// call the command
			CatGenericCommands.OpenWorkspace(catViewSingleToUpdate, string.Empty);
		}

		/// <summary>
		/// Closes the previous solution.
		/// </summary>
		protected static bool ClosePreviousSolution()
		{
			var dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
			if (dte == null)
				return false;

			if (dte.Solution.IsOpen == false)
				return true;

			var save = false;
			if (dte.Solution.IsDirty)
			{
				var result = MessageBox.Show(CATWSViewBase_nls.SaveChangesToTheCurrentSolution, CATWSViewBase_nls.Open, MessageBoxButtons.YesNoCancel,
											 MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (result == DialogResult.Cancel) return false;
				else if (result == DialogResult.Yes) save = true;
			}
			try
			{
				dte.Solution.Close(save);
			}
			catch (ArgumentException)
			{
			}
			return true;
		}

		/// <summary>
		/// Refreshes the specified root.
		/// </summary>
		public virtual int RefreshTreeView()
		{
			if (_workspaceTree == null)
				return -2;

			Cursor.Current = Cursors.WaitCursor;
			try
			{

				//Save the extend state 
				var extendState = _workspaceTree.SaveExtendState();
				_workspaceTree.BeginUpdate();

				if (_workspaceTree.Nodes.Count > 0)
				{
					var newNode = WorkspaceNode as CatwsViewTreeNode;
					if (newNode != null)
					{
						// compute the fullName of component
						FillComponentView(newNode);

						// get the reference object
						var objRef = newNode.AssocObject;
						// suppress existing node
						_workspaceTree.Nodes.Clear();
						// get the node fom newly cataloged object
						if (objRef != null)
							objRef.GetTreeNode(1, out newNode);
					}
					// add the node to the tree
					if (newNode != null)
						_workspaceTree.Nodes.Add(newNode);

					// expand the root node
					WorkspaceNode.Expand();

					// send event to refresh selection.
					CatEventManager.Instance().SendRequestEvent(new CatRefreshTreeEventArgs(CATCommands.RefreshTree, newNode, _workspaceTree));

					//Restore the extend state.
					_workspaceTree.RestoreExtendState(extendState);
				}
			}
			catch (Exception ex)
			{

				CatLogManager.SendMail(ex);
			}
			finally
			{
				_workspaceTree.EndUpdate();
			}

			Cursor.Current = Cursors.Default;
			return 0;
		}

		/// <summary>
		/// Finds the component associated with a specified register ref
		/// </summary>
		/// <param name="rootTreeNode"></param>
		protected static void FillComponentView(CatwsViewTreeNode rootTreeNode)
		{
			var t = new System.Threading.Thread(FillViewunderThread) { Name = "Fill_ComponentView" };
			t.Start(rootTreeNode);
		}

		private static void FillViewunderThread(object objNode)
		{
			var curNode = objNode as CatwsViewTreeNode;
			if (curNode == null)
				return;

			var componentFiles = new Hashtable();
			if (curNode.Nodes.Count > 0)
			{
				foreach (TreeNode node in curNode.Nodes[0].Nodes)
				{
					var treeNode = node as CatwsViewTreeNode;
					if (treeNode == null) continue;

					CatwsViewTools.Instance().GetObjectList(curNode.AssocObject.FullPath, treeNode.AssocObject, ref componentFiles);

				}
			}

			var componentView = CatwsViewTools.Instance().ComponentViewer;

			if (componentView == null) return;

			try
			{
				componentView.Invoke(new ComponentView.FillComponentList(componentView.FillComponentListUi),
					                 curNode.AssocObject.FullPath, componentFiles);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--------------------------------------");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine(ex.StackTrace);
				Trace.WriteLine("--------------------------------------");
			}
		}



		#endregion

		#region Visual Studio Extract

		/// <summary>
		/// Loads all components recursively in the solution.
		/// </summary>
		public void ExtractSolution()
		{
			try
			{
				var curNode = WorkspaceNode as CatwsViewTreeNode;
				if (curNode == null) return;
				var curWorkspace = curNode.AssocObject as CatWorkSpace;
				if (curWorkspace != null)
				{
					CatwsViewTools.Instance().LoadSolution(curWorkspace);
				}
				var dte = (EnvDTE.DTE)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
				Debug.Assert(dte != null, "Environment not set");
			}
			catch (Exception ex)
			{
				CatLogManager.SendMail(ex);
			}
		}

		/// <summary>
		/// Adds a module/framework to the current solution
		/// </summary>
		/// <param name="recurs">0 to load only the product or module, 1 for all included frameworks</param>
		public void ExtractModuleOrFramework(int recurs, bool remove)
		{
			try
			{
				var dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
				if (dte == null || dte.Solution.IsOpen == false)
				{
					ExtractSolution();
				}
				if (WorkspaceTree == null) return;
				var selectedNodes = WorkspaceTree.SelectedNodes;

				if (dte != null)
				{
					dte.ToolWindows.SolutionExplorer.Parent.Activate();
					dte.ExecuteCommand("Window.Hide", "");

					// set status bar
					if (CatInfoDlgManager.StatusBar != null)
						CatInfoDlgManager.StatusBar.Animate(true, vsStatusAnimation.vsStatusAnimationDeploy);

					foreach (TreeNode node in selectedNodes)
					{
						var curNode = node as CatwsViewTreeNode;
						if (curNode == null) continue;
						var pCur = curNode.AssocObject;

						if (pCur == null) continue;

						var pathDur = pCur.FullPath;
						// remove 'fw id' at the and of url ;
						if (pathDur != null && pCur.LsFwId.Length > 0)
							pathDur = pathDur.Substring(0, pathDur.Length - pCur.LsFwId.Length);

						CatwsViewTools.Instance().AddToSolution2010(pCur, recurs, remove);
					}

					// reset status bar
					if (CatInfoDlgManager.StatusBar != null)
						CatInfoDlgManager.StatusBar.Animate(false, vsStatusAnimation.vsStatusAnimationDeploy);

					dte.ExecuteCommand("View.SolutionExplorer", "");
				}
				// clear solution state
				CatInfoDlgManager.ClearStatusBar();
			}
			catch (Exception ex)
			{

				CatLogManager.SendMail(ex);
			}
		}

		/// <summary>
		/// Gets the compilation options.
		/// </summary>
		/// <param name="options">The options.</param>
		public static bool GetCompilationOptions(out string options)
		{
			var returnValue = false;
			options = "";
			var mkmOptions = MkmkOptions.Get();
			using (var optionsDlg = new MkMkOptionDlg(mkmOptions))
			{

				if (optionsDlg.ShowDialog() == DialogResult.OK)
				{
					returnValue = true;
					options = optionsDlg.GetFullOptions();
					mkmOptions.Warning = optionsDlg._WarningChk.Checked;
					mkmOptions.Edit = optionsDlg._EditChk.Checked;
					mkmOptions.Debug = optionsDlg._debugChk.Checked;
					mkmOptions.Force = optionsDlg._forceChk.Checked;
					mkmOptions.ExtraOption = optionsDlg.ExtraOption;
					mkmOptions.Write();
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Adds a module/framework and all its frameworks to the current solution
		/// </summary>
		public void ExtractFw3()
		{
			ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.ADLOpenCommand));

			// We need to do this with the whole process below as we need to get the current selection within the tree.
			var selectedNodes = WorkspaceTree.SelectedNodes;

			var dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));

			System.Diagnostics.Trace.WriteLine("buffer de selection avant refresh = " + WorkspaceTree.SelectedNodes.Count);

			// we need to go from the end to the beginning
			for (var i = selectedNodes.Count - 1; i >= 0; i--)
			{
				var curNode = selectedNodes[i] as CatwsViewTreeNode;

				if (curNode == null) continue;

				var pCur = curNode.AssocObject;

				// secuity check
				if (pCur as CatFramework == null)
				{
					continue;
				}
				
				// We add the "FW_" because we are looking for frameworks
				var strSearch = "FW_" + pCur.Name;

				foreach (Project tmpProjects in dte.Solution.Projects)
				{
					if (string.Compare(tmpProjects.Name, strSearch, StringComparison.Ordinal) != 0) continue;
					// find the item directly under framework project
					foreach (ProjectItem tmp in tmpProjects.ProjectItems)
					{
						foreach (TreeNode treeNode in curNode.Nodes)
						{
							if (treeNode.Name != tmp.Name) continue;
							WorkspaceTree.SelectedNodes.Add(treeNode);
							break;
						}
					}
				}
			}

			System.Diagnostics.Trace.WriteLine("buffer de selection apres refresh= " + WorkspaceTree.SelectedNodes.Count);

			ExtractModuleOrFramework(0, true);

			ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.ADLCloseCommand));
		}


		/// <summary>
		/// Adds a module/framework to the current solution without adding its frameworks (but updates it if one is already in the solution explorer)
		/// </summary>
		public void ExtractFw4()
		{
			ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.ADLOpenCommand));

			ExtractModuleOrFramework(0, false);

			ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.ADLCloseCommand));
		}

		#endregion

	}
}
