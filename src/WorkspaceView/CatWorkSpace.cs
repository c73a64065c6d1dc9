/*
 * Models the root of the workspace tree view and finds its frameworks on disk. The constructor
 * stores the workspace directory in FullPath, which both the framework scan and the node building
 * read. GetTreeNode calls GetListOfFrameworks to list the subdirectories that CatFramework
 * accepts, then builds a CatFramework node for each one under a fixed 'Source Code' node.
 * FillContextualMenu clears a supplied menu and fills it from the shared MkMenus instance, with
 * some items added only under an internal license.
 */
using System;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;
using System.IO;
using QuavaNex.VisualStudio.IDE.Application;

namespace QuavaNex.VisualStudio.CATWSViewBase.Model
{
    public class CatWorkSpace : CatWsViewObject
    {
        /// <summary>
        /// The workspace has no parent, so it is the root of the object hierarchy. A null path or
        /// name throws, while empty strings are accepted.
        /// </summary>
        public CatWorkSpace(string path,string name) : base(path,name,null)
        { 
            if (path == null) throw new ArgumentNullException("path");
            if (name == null) throw new ArgumentNullException("name");
            FullPath = path;
        }

        //--------------------------------------------------------------------------	
        public bool GetListOfFrameworks(out string[] subDirListFiltered, out int count)
        {
            // returns false if the workspace directory does not exist
            count = 0;
            // A missing directory returns false with count 0 and a one-element array holding null,
            // so callers must loop on count and not on the array length.
            if (!Directory.Exists(FullPath))
            {
                subDirListFiltered = new string[1];
                count = 0;
                return false;
            }

            // gets the list of all the subdirectories contained in the workspace directory
            string[] subDirList = Directory.GetDirectories(FullPath);
            // keeps only the directories that are frameworks
            string[] subDirListUnfiltered = new string[subDirList.Length];
            // Matches are packed at the front of a buffer sized for every subdirectory. For
            // example, 5 subdirectories of which 2 are frameworks give count 2 and a copied array
            // of length 2.
            foreach (string dirName in subDirList)
            {
                if (string.IsNullOrEmpty(dirName))
                {
                    continue;
                }
                if (CatFramework.IsAFramework(dirName))
                {
                    subDirListUnfiltered[count++] = dirName;
                }
            }

            // Even with no frameworks the method returns true and a one-element array. An existing
            // but empty workspace is therefore told apart from a missing one only by the return
            // value.
            if (0 == count)
            {
                subDirListFiltered = new string[1];
            }
            else
            {
                subDirListFiltered = new string[count];
                for (int i = 0; i < count; i++)
                    subDirListFiltered[i] = subDirListUnfiltered[i];
            }

            return true;
        }
        //--------------------------------------------------------------------------	
        public override bool GetTreeNode(int expandLevel, out CatwsViewTreeNode wsNode)
        {
            wsNode = new CatwsViewTreeNode(this, 0, 0);

            // Adds a first level 'source code' subnode
            System.Windows.Forms.TreeNode sourceNode = new System.Windows.Forms.TreeNode("Source Code");
            // The 'Source Code' node is added before any scan, so it is present even when
            // expandLevel is 0 or the directory does not exist.
            wsNode.Nodes.Add(sourceNode);

            // Computes the subnodes of this node
            if (expandLevel > 0)
            {
                expandLevel--;

                if (FullPath != null)
                {
                    int nbOfSubDir = 0;
                    int idFullPathLength = FullPath.Length;

                    string[] subDirList;
                    // The return value is not needed here, because a missing directory gives count
                    // 0 and the loop adds nothing.
                    GetListOfFrameworks(out subDirList, out nbOfSubDir);
                    for (int i = 0; i < nbOfSubDir; i++)
                    {
                        CatwsViewTreeNode subNode;
                        // GetDirectories returns paths that begin with FullPath, so skipping its
                        // length plus one separator leaves the bare name. For example, FullPath
                        // "/ws" and entry "/ws/Base" give "Base".
                        string str = subDirList[i].Substring(idFullPathLength + 1);

                        CatFramework csdir = new CatFramework(FullPath, str, this);
                        // Each framework node is built one level deep, whatever expandLevel
                        // remains.
                        csdir.GetTreeNode(1, out subNode);

                        // Inserts the node in the tree
                        if (subNode != null)
                            sourceNode.Nodes.Add(subNode);
                    }
                }
            }

            sourceNode.Expand(); // set the node expanded by default
            return true;
        }

        /// <summary>
        /// Adds menus items to the contextual items list
        /// </summary>
        public override void FillContextualMenu(ref ContextMenuStrip ctxtMenu)
        {
            if (ctxtMenu == null)
                throw new ArgumentNullException("ctxtMenu", CATWSViewBase_nls.is_null);

            MkMenus menus = MkMenus.Instance();
            // Unlike the module menu, a missing menu instance is an error here, and it is thrown
            // before the supplied menu is cleared.
            if (menus == null)
                throw new ArgumentException("Menu instance null");

            ctxtMenu.Items.Clear();

            // Extract & Search
            ctxtMenu.Items.Add(menus.Extract_Item);
            ctxtMenu.Items.Add(menus.WsSearchItem);
            ctxtMenu.Items.Add(new ToolStripSeparator());

            // Mk
            ToolStripMenuItem buildstoolStripMenuItem = new ToolStripMenuItem(CATWSViewBase_nls.Build);
            // Build commands are grouped in a submenu, and its drop-down is attached only after
            // its five items are added.
            ctxtMenu.Items.Add(buildstoolStripMenuItem);
            ToolStripDropDownMenu buildstoolStripDropDownMenu = new ToolStripDropDownMenu();
            buildstoolStripDropDownMenu.Items.Add(menus.GetMkMk_Item(1));
            buildstoolStripDropDownMenu.Items.Add(menus.GetMkMkAll_Item(1));
            buildstoolStripDropDownMenu.Items.Add(menus.GetMkLnkAll_Item(1));
            buildstoolStripDropDownMenu.Items.Add(menus.MkMkCiItem);
            buildstoolStripDropDownMenu.Items.Add(menus.MkremoveDoItem);
            buildstoolStripMenuItem.DropDown = buildstoolStripDropDownMenu;

            // PreRequisite
            ctxtMenu.Items.Add(menus.PreRequisiteItem);

            // Remote View
            ctxtMenu.Items.Add(menus.MkRtvItem);

            ctxtMenu.Items.Add(new ToolStripSeparator());

            // Refresh...
            ctxtMenu.Items.Add(menus.RefreshItem);

            // Internal licenses get an extra separator and export item here, and an extra impact
            // item in the Test submenu below.
            if (CatLicenseManager.IsInternal())
            {
                // Export ctrl data to remote view
                ctxtMenu.Items.Add(new ToolStripSeparator());
                ctxtMenu.Items.Add(menus.E4All);
            }

            ctxtMenu.Items.Add(new ToolStripSeparator());

            ctxtMenu.Items.Add(menus.NewFrameworkItem);

            //Attach framework
            ctxtMenu.Items.Add(menus.MkAttachItem);

            ctxtMenu.Items.Add(new ToolStripSeparator());

            // Delete...
            ctxtMenu.Items.Add(menus.DeleteItem);
            ctxtMenu.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem TestStripMenuItem = new ToolStripMenuItem(CATWSViewBase_nls.Test);
            ctxtMenu.Items.Add(TestStripMenuItem);
            ToolStripDropDownMenu TestStripDropDownMenu = new ToolStripDropDownMenu();
            TestStripDropDownMenu.Items.Add(MkMenus.Instance().OdtItemItem);
            if (CatLicenseManager.IsInternal())
                TestStripDropDownMenu.Items.Add(MkMenus.Instance().OdtImpactItem);
            TestStripMenuItem.DropDown = TestStripDropDownMenu;

            ctxtMenu.Items.Add(MkMenus.Instance().CheckSourceItem);
            ctxtMenu.Items.Add(menus.IntellisenseItem);

            ctxtMenu.Items.Add(new ToolStripSeparator());

            // Menu equivalents to Business Resources explorer buttons
            ctxtMenu.Items.Add(MkMenus.Instance().ExploreFromObjectItem);
        }
    }
}
