using System;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;
using System.IO;
using QuavaNex.VisualStudio.IDE.Application;

namespace QuavaNex.VisualStudio.CATWSViewBase.Model
{
    /// <summary>
    /// A framework directory inside a workspace, shown as a tree node whose children are its
    /// modules and data folders.
    /// </summary>
    public class CatFramework : CatWsViewObject
    {
        public CatFramework(string path, string name, CatWsViewObject parent)
            : base(path, name, parent)
        {
            // A framework always hangs under a workspace; only the workspace node is built without
            // a parent.
            if (parent == null)
                throw new ArgumentNullException("parent");
        }

        //--------------------------------------------------------------------------

        /// <summary>
        /// Gets information about a given directory if this is a framework, that is if contains a subdirectory 'IdentityCard'
        /// </summary>
        /// <param name="dirName">Path of the directory to be checked</param>
        public static bool IsAFramework(string dirName)
        {
            if (null == dirName)
                throw new ArgumentNullException("dirName", CATWSViewBase_nls.is_null);

            // The argument must be a full directory path: "C:\ws\FwA" is checked as
            // "C:\ws\FwA\IdentityCard". A bare name would be resolved against the current
            // directory.
            dirName = dirName + Path.DirectorySeparatorChar + "IdentityCard";

            return Directory.Exists(dirName);
        }

        //--------------------------------------------------------------------------	
        public bool GetListOfModules(out string[] subDirListFiltered, out int count)
        {
            // returns false if the framework subdir does not exist
            count = 0;
            // When the directory is missing, the out array still holds one null slot. Callers must
            // loop on count, never on the array length.
            if (!Directory.Exists(FullPath))
            {
                subDirListFiltered = new string[1];
                count = 0;
                return false;
            }

            // gets the list of all the subdirectories contained in the framework directory
            string[] subDirList = Directory.GetDirectories(FullPath);
            // keeps only the directories that are modules
            string[] subDirListUnfiltered = new string[subDirList.Length];
            foreach (string dirName in subDirList)
            {
                if (dirName == null)
                    continue;

                // Only the leaf name is kept, because child nodes are built from the framework's
                // FullPath plus this name.
                string dirNameTo = Path.GetFileName(dirName);
                if (CatModule.IsAModule(dirNameTo))
                {
                    // count is the next free slot. The buffer is sized to every subdirectory, so
                    // it cannot overflow.
                    subDirListUnfiltered[count++] = dirNameTo;
                }
            }

            // An empty result is also a one-element array holding null, with count 0.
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
        public static bool GetListOfData(string fullPath, out string[] subDirListFiltered, out int count)
        {
            // returns false if the framework subdir does not exist
            count = 0;
            // Same contract as GetListOfModules: it returns false with a single null slot when the
            // directory is missing.
            if (!Directory.Exists(fullPath))
            {
                subDirListFiltered = new string[1];
                count = 0;
                return false;
            }

            // gets the list of all the subdirectories contained in the framework directory
            string[] subDirList = Directory.GetDirectories(fullPath);
            // keeps only the directories that are data folders
            string[] subDirListUnfiltered = new string[subDirList.Length];
            if (fullPath != null)
            {
                foreach (string dirName in subDirList)
                {
                    if (dirName == null)
                        continue;

                    string dirNameTo = Path.GetFileName(dirName);
                    // Data folders are recognised by their leaf name, the same way modules are.
                    if (CatData.IsAData(dirNameTo))
                    {
                        subDirListUnfiltered[count++] = dirNameTo;
                    }
                }
            }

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
            wsNode = new CatwsViewTreeNode(this, 1, 1);

            // Computes the subnodes of this node
            if (expandLevel > 0)
            {
                expandLevel--;

                string[] subDirList;
                int nbOfSubDir;
                // The return value is not checked. When the directory is missing, count stays 0
                // and the loop adds nothing.
                GetListOfModules(out subDirList, out nbOfSubDir);
                for (int i = 0; i < nbOfSubDir; i++)
                {
                    CatwsViewTreeNode subNode;
                    CatModule csdir = new CatModule(FullPath, subDirList[i], this);
                    // Children are built with level 1 whatever expandLevel holds, so the tree
                    // below a framework is always filled one level deep.
                    csdir.GetTreeNode(1, out subNode);

                    // Inserts the node in the tree
                    wsNode.Nodes.Add(subNode);
                }

                // Now we manage the data folders
                string[] subDirListData;
                int nbOfSubDirData;
                // Data folders are added after all modules, so they always follow them in the
                // tree.
                GetListOfData(FullPath, out subDirListData, out nbOfSubDirData);
                for (int i = 0; i < nbOfSubDirData; i++)
                {
                    CatwsViewTreeNode subNodeData;
                    CatData cData = new CatData(FullPath, subDirListData[i], this);
                    cData.GetTreeNode(1, out subNodeData);

                    // Inserts the node in the tree
                    wsNode.Nodes.Add(subNodeData);
                }
            }

            // The node is collapsed even when children were added, so the tree opens showing
            // frameworks only.
            wsNode.Collapse(); // set the node collapsed by default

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

            // The same strip is refilled for each node, so items from the previous fill must be
            // removed first.
            ctxtMenu.Items.Clear();

            ctxtMenu.Items.Add(menus.EditXmlIdItem);
            ctxtMenu.Items.Add(new ToolStripSeparator());

            // Mk
            ctxtMenu.Items.Add(menus.GetMkMk_Item(2));
            ctxtMenu.Items.Add(menus.GetMkMkAll_Item(2));
            ctxtMenu.Items.Add(menus.GetMkLnkAll_Item(2));
            ctxtMenu.Items.Add(menus.MkMkCiItem);
            ctxtMenu.Items.Add(menus.MkremoveDoItem);
            ctxtMenu.Items.Add(new ToolStripSeparator());

            //New module
            ctxtMenu.Items.Add(menus.NewModuleItem);
            // New data
            ctxtMenu.Items.Add(menus.NewDataItem);
            ctxtMenu.Items.Add(new ToolStripSeparator());

            // Delete...
            ctxtMenu.Items.Add(menus.DeleteItem);
            ctxtMenu.Items.Add(new ToolStripSeparator());

            // Exploration
            ctxtMenu.Items.Add(menus.ExploreFmdItem);
            ctxtMenu.Items.Add(menus.ExploreFwItem);
            ctxtMenu.Items.Add(menus.RefreshFwItem);
            ctxtMenu.Items.Add(new ToolStripSeparator());

            // Compliance
            ctxtMenu.Items.Add(menus.CheckSourceItem);
            // ArchiDMU is offered only under an internal license.
            if (CatLicenseManager.IsInternal())
                ctxtMenu.Items.Add(menus.ArchiDMU);
            ctxtMenu.Items.Add(new ToolStripSeparator());

            // Menu equivalents to Business Resources explorer buttons
            ctxtMenu.Items.Add(MkMenus.Instance().ExploreFromObjectItem);
            ctxtMenu.Items.Add(MkMenus.Instance().BtWndFromObjectItem);
        }
    }
}
