/*
 * Tests the workspace explorer's Windows Forms controls, each in a fresh workspace folder under
 * Root. The controls covered are the explorer pane's resources, a tree refresh that keeps
 * expansion and selection, the Explore command, selection by mouse clicks, the component finder's
 * filters, and how the open and new workspace panes validate paths and rebuild the recent list.
 * Most tests build a workspace tree from folders made with MakeFramework and add its root node to
 * the pane's tree view. They then drive the controls by setting properties and read the state back
 * from controls found by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSViewBase;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using VisualStudioStandIn;
using Xunit;

namespace CATWSViewBase.Tests
{
    public class ExplorerFormsTests : TempFolder
    {
        /// <summary>
        /// Searches every descendant of parent for the name. Single throws when no control or more
        /// than one control matches, and the cast throws when the control has another type, so a
        /// renamed or duplicated control fails the test instead of yielding the wrong one.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ExplorerPaneOpensWithItsResources()
        {
            // The pane is created with no workspace loaded, so the engine combo box is expected to
            // show its no-engine text. The tree view's image list holds nine icons, and the one at
            // index 2 is keyed by the module icon file.
            using (var pane = new WSExplorerPane())
            {
                ToolStrip strip = Find<ToolStrip>(pane, "_EngineTS");
                Assert.StartsWith("No engine found !!!.", strip.Items["_EngineTSCBx"].Text);
                Assert.NotNull(strip.Items["_NewTSBtn"].Image);
                Assert.NotNull(strip.Items["_OpenTSBtn"].Image);
                Assert.Equal(9, pane._WSTreeView.ImageList.Images.Count);
                Assert.Equal("scm_module.gif", pane._WSTreeView.ImageList.Images.Keys[2]);
            }
        }

        [Fact]
        public void RefreshedTreeKeepsExpandedNodesAndSelection()
        {
            // Two frameworks give the tree children at two depths: FwA holds two modules and FwB
            // holds one.
            MakeFramework("FwA", "A.m", "B.m");
            MakeFramework("FwB", "C.m");
            using (var pane = new WSExplorerPane())
            {
                CatTreeView tree = pane._WSTreeView;
                // The adaptor is bound to the pane's tree before use; RefreshTreeView and
                // WorkspaceTree below act on that tree.
                var adaptor = new CATWSViewToolBarAdaptor();
                adaptor.Initialize(tree);
                Assert.NotNull(adaptor.NewToolStrip().Image);
                Assert.NotNull(adaptor.OpenToolStrip().Image);

                // GetTreeNode builds the workspace root node. Its first child is the source node,
                // whose children are keyed by framework name.
                new CatWorkSpace(Root, "ws").GetTreeNode(2, out CatwsViewTreeNode root);
                tree.Nodes.Add(root);
                TreeNode source = root.Nodes[0];
                TreeNode fwA = source.Nodes["FwA"], fwB = source.Nodes["FwB"];
                // FwA is expanded and FwB collapsed, and the selection spans a module inside FwA
                // and FwB itself, so the refresh has both states and two levels to restore.
                root.Expand();
                source.Expand();
                fwA.Expand();
                fwB.Collapse();
                tree.SelectedNodes = new List<TreeNode> { fwA.Nodes["B.m"], fwB };

                // The refresh is expected to replace the nodes rather than update them, so the
                // checks below look everything up again by name in the new root.
                adaptor.RefreshTreeView();

                TreeNode newRoot = tree.Nodes.Cast<TreeNode>().Single();
                Assert.NotSame(root, newRoot);
                TreeNode newFwA = newRoot.Nodes[0].Nodes["FwA"], newFwB = newRoot.Nodes[0].Nodes["FwB"];
                Assert.True(newFwA.IsExpanded);
                Assert.False(newFwB.IsExpanded);
                // The selection is compared against the new node objects, in the order it was set.
                // The first selected node carries the module B.m as a CatModule.
                Assert.Equal(new[] { newFwA.Nodes["B.m"], newFwB }, tree.SelectedNodes);
                Assert.IsType<CatModule>(((CatwsViewTreeNode)adaptor.WorkspaceTree.SelectedNodes[0]).AssocObject);
            }
        }

        [Fact]
        public void ExploreMenuOpensTheFolderOfTheSelectedNode()
        {
            MakeFramework("FwA", "A.m");
            // The workspace path is set so the Explore command can resolve the selected node's
            // folder inside the workspace.
            CatToolServices.Instance.CurrentWorkspacePath = Root;
            var explored = new List<IDosCommand>();
            // Records each command that the IDE trace reports as ended. The handler is removed
            // before the asserts so it does not stay attached to the process-wide event manager
            // for later tests.
            EventHandler<IDEEventArgs> ended = (sender, args) => { if (args.Status == cmdStatus.cmdEnded) explored.Add(args.Command); };
            IDEEventManager.Instance().CmdTrace += ended;
            using (var pane = new WSExplorerPane())
            {
                new CatWorkSpace(Root, "ws").GetTreeNode(2, out CatwsViewTreeNode root);
                pane._WSTreeView.Nodes.Add(root);
                TreeNode module = root.Nodes[0].Nodes["FwA"].Nodes["A.m"];
                pane._WSTreeView.SelectedNodes = new List<TreeNode> { module };

                // the event of the menu's Explore, as MkMenus.OnExploreDir sends it (MkMenus does not load under Mono)
                CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.CATCMD_EXPLORE, ""));

                IDEEventManager.Instance().CmdTrace -= ended;
                var explorer = (CatDosCommand)explored.Single();
                // Exactly one command ended, and its trace names the explorer together with the
                // full folder of A.m under FwA.
                Assert.Equal("Explorer: " + Path.Combine(Root, "FwA", "A.m"), explorer.Trace.ToString().Trim());
            }
        }

        /// <summary>
        /// Exposes the protected OnNodeMouseClick so a test can send clicks without a window or a
        /// real mouse.
        /// </summary>
        private sealed class ClickedTree : CatTreeView
        {
            public void Click(TreeNode node, MouseButtons button)
            {
                // A single click at point (0,0) on the given node with the given button.
                OnNodeMouseClick(new TreeNodeMouseClickEventArgs(node, button, 1, 0, 0));
            }
        }

        [Fact]
        public void RightClickKeepsTheSelectionOfTheMenuAndClickSelectsOne()
        {
            using (var tree = new ClickedTree())
            {
                TreeNode a = tree.Nodes.Add("a"), b = tree.Nodes.Add("b"), c = tree.Nodes.Add("c");
                tree.SelectedNodes = new List<TreeNode> { a, b };
                // Right-clicking a node that is already selected keeps the whole selection, so a
                // context menu acts on all of it, and only moves CurSelectedNode. A right click
                // outside the selection, or any left click, replaces the selection with the
                // clicked node alone.
                tree.Click(b, MouseButtons.Right);
                Assert.Equal(new[] { a, b }, tree.SelectedNodes);
                Assert.Same(b, tree.CurSelectedNode);
                tree.Click(c, MouseButtons.Right);
                Assert.Equal(new[] { c }, tree.SelectedNodes);
                tree.Click(a, MouseButtons.Left);
                Assert.Equal(new[] { a }, tree.SelectedNodes);
                Assert.Same(a, tree.CurSelectedNode);
            }
        }

        [Fact]
        public void ComponentFinderFiltersByNameAndByPath()
        {
            // No workspace path is set, so the view lists only what FillComponentListUi is given.
            CatToolServices.Instance.CurrentWorkspacePath = null;
            using (var view = new ComponentView())
            {
                // Keys are paths relative to Root and values are their framework. FwA has one file
                // in src and one in LocalInterfaces; FwB has one in src.
                var files = new Hashtable
                    {
                        { Path.Combine("FwA", "A.m", "src", "Alpha.cpp"), "FwA" },
                        { Path.Combine("FwA", "A.m", "LocalInterfaces", "Alpha.h"), "FwA" },
                        { Path.Combine("FwB", "B.m", "src", "Beta.cpp"), "FwB" },
                    };
                // The list is filled through the process-wide viewer, and the view created above
                // is expected to show all three files.
                CatwsViewTools.Instance().ComponentViewer.FillComponentListUi(Root, files);
                ListBox list = Find<ListBox>(view, "_componentLB");
                TextBox filter = Find<TextBox>(view, "_filterTB");
                Assert.Equal(3, list.Items.Count);

                // In the default mode "src" matches on the path, keeping the two files under a src
                // folder with Beta.cpp listed first. The ratio label then reads 2 shown of 3.
                filter.Text = "src";
                Assert.Equal(new[] { "Beta.cpp", "Alpha.cpp" }, list.Items.Cast<PathObject>().Select(p => p.fileName));
                Assert.Equal("(2/3)", Find<Label>(view, "_ratioLbl").Text);

                // With _localPathRB checked, "src" matches nothing, while alpha* keeps both Alpha
                // files despite their capital A. Checking _caseCB afterwards empties the list.
                Find<RadioButton>(view, "_localPathRB").Checked = true;
                Assert.Empty(list.Items);
                filter.Text = "alpha*";
                Assert.Equal(new[] { "Alpha.cpp", "Alpha.h" }, list.Items.Cast<PathObject>().Select(p => p.fileName));

                Find<CheckBox>(view, "_caseCB").Checked = true;
                Assert.Empty(list.Items);
            }
        }

        [Fact]
        public void OpenPaneAcceptsOnlyAnExistingWorkspace()
        {
            // Mode 2 with an empty recent list accepts an existing folder. It refuses a missing
            // folder and reports this in the message label.
            using (var pane = new OpenWsPane(new List<WsOpenInfo>(), "", 2))
            {
                ComboBox workspace = Find<ComboBox>(pane, "_workspaceCB");
                workspace.Text = Root;
                Assert.True(pane.IsValid());
                workspace.Text = Path.Combine(Root, "missing");
                Assert.False(pane.IsValid());
                Assert.Equal("Invalid workspace path", Find<Label>(pane, "_messageLbl").Text);
            }
        }

        [Fact]
        public void NewPaneAcceptsOnlyANewFolderInAnExistingOne()
        {
            // Mode 1 with a null recent list accepts only a folder that does not exist yet inside
            // one that does. An existing folder, a folder whose parent is missing, and empty text
            // are all refused.
            using (var pane = new OpenWsPane(null, "", 1))
            {
                ComboBox workspace = Find<ComboBox>(pane, "_workspaceCB");
                workspace.Text = Path.Combine(Root, "ws");
                Assert.True(pane.IsValid());
                workspace.Text = Root;
                Assert.False(pane.IsValid());
                Assert.StartsWith("Directory " + Root + " already exists", Find<Label>(pane, "_messageLbl").Text);
                workspace.Text = Path.Combine(Root, "missing", "ws");
                Assert.False(pane.IsValid());
                workspace.Text = "";
                Assert.False(pane.IsValid());
            }
        }

        [Fact]
        public void ChosenWorkspaceComesFirstInTheRecentList()
        {
            // The second entry carries an image, a solution, its first flag set and a start
            // program, so the test can check these survive the move to the front.
            var mru = new List<WsOpenInfo>
                {
                    new WsOpenInfo(@"C:\ws\A", "V5R20", "", "", false, false, ""),
                    new WsOpenInfo(@"C:\ws\B", "V5R21", "img", @"C:\B.sln", true, false, "CNEXT"),
                    new WsOpenInfo(@"C:\ws\C", "V5R20", "", "", false, false, ""),
                };
            // The tool text is expected to yield two tools, trimmed and with blank lines dropped,
            // as the last assertion checks. With nothing chosen yet, the pane starts on the first
            // recent workspace.
            using (var pane = new OpenWsPane(mru, " V5R20 \r\nV5R21\r\n\r\n", 2))
            {
                Assert.Equal(@"C:\ws\A", pane.CurrentWorkspace);
                // Selecting the second entry loads its tool and solution into the pane.
                Find<ComboBox>(pane, "_workspaceCB").SelectedIndex = 1;
                Assert.Equal("V5R21", pane.CurrentTool);
                Assert.Equal(@"C:\B.sln", pane._TESolution.Text);
                // The 32-bit box is ticked after selection, so the rebuilt list must carry that
                // change on the chosen entry.
                pane._32BitCB.Checked = true;

                List<WsOpenInfo> list = pane.GetNewMruList();

                // The chosen workspace moves to the front and the others keep their order. The
                // chosen entry keeps its runtime flag, image and start program and gains the
                // 32-bit flag.
                Assert.Equal(new[] { @"C:\ws\B", @"C:\ws\A", @"C:\ws\C" }, list.Select(i => i.Workspace));
                Assert.True(list[0].Is32Bit && list[0].DisableRuntime);
                Assert.Equal("img", list[0].Image);
                Assert.Equal("CNEXT", list[0].StartProgram);
                Assert.Equal(new[] { "V5R20", "V5R21" }, Find<ComboBox>(pane, "_toolCB").Items.Cast<string>());
            }
        }
    }
}
