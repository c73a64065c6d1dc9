/*
 * Represents a module directory in the workspace tree view. A static suffix test decides whether a
 * directory name is a module. The tree-node method builds a leaf node with no children. The
 * context-menu method rebuilds a supplied menu from the shared MkMenus instance's items.
 */
using System;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.IDE.Application;

namespace QuavaNex.VisualStudio.CATWSViewBase.Model
{
    public class CatModule : CatWsViewObject
    {
        public CatModule(string path, string name, CatWsViewObject parent) : base(path, name, parent)
        {
        }

        //--------------------------------------------------------------------------

        public static bool IsAModule(string dirName)
        {
            // Null or empty names throw instead of returning false, so callers must filter them
            // out first.
            if (string.IsNullOrEmpty(dirName))
                throw new ArgumentNullException("dirName", CATWSViewBase_nls.is_null);

            dirName = dirName.ToLowerInvariant();

            // Only the end of the whole string is tested, so a full path works as well as a bare
            // name. For example, "src/Base.mj" and "Base.MJEXT" both return true, while "Base.mjx"
            // returns false.
            if (dirName.EndsWith(".m", StringComparison.OrdinalIgnoreCase)
                 || dirName.EndsWith(".doc", StringComparison.OrdinalIgnoreCase)
                 || dirName.EndsWith(".mj", StringComparison.OrdinalIgnoreCase)
                 || dirName.EndsWith(".mjext", StringComparison.OrdinalIgnoreCase)
                 || dirName.EndsWith(".mext", StringComparison.OrdinalIgnoreCase)
                 || dirName.EndsWith(".mweb", StringComparison.OrdinalIgnoreCase)
                 || dirName.EndsWith(".mwebext", StringComparison.OrdinalIgnoreCase)
                )
                return true;
            else
                return false;
        }

        //--------------------------------------------------------------------------

        public override bool GetTreeNode(int expandLevel, out CatwsViewTreeNode wsNode)
        {
            // The node gets no child nodes, so expandLevel has no effect and the method always
            // reports success.
            wsNode = new CatwsViewTreeNode(this, 2, 2);
           
            return true;
        }

        //--------------------------------------------------------------------

        /// <summary>
        /// Adds menus items to the contextual items list
        /// </summary>
        public override void FillContextualMenu(ref ContextMenuStrip ctxtMenu)
        {
            if (ctxtMenu == null)
                throw new ArgumentNullException("ctxtMenu", CATWSViewBase_nls.is_null);

            MkMenus menus = MkMenus.Instance();
			
			ctxtMenu.Items.Clear();
			
            // If no menu instance is available, the build and delete block is skipped and the menu
            // continues from the separator below.
            if (menus != null)
            {
                // Mk
				ctxtMenu.Items.Add(menus.GetMkMk_Item(2));
				ctxtMenu.Items.Add(menus.MkLnkItem);
				ctxtMenu.Items.Add(new ToolStripSeparator());

				// Delete...
				ctxtMenu.Items.Add(menus.DeleteItem);
			}
			ctxtMenu.Items.Add(new ToolStripSeparator());

            // Exploration
            ctxtMenu.Items.Add(MkMenus.Instance().ExploreFwItem);
			ctxtMenu.Items.Add(MkMenus.Instance().RefreshFwItem);
			ctxtMenu.Items.Add(MkMenus.Instance().CheckSourceItem);
			ctxtMenu.Items.Add(MkMenus.Instance().ArchiDMU);
			ctxtMenu.Items.Add(new ToolStripSeparator());

			// Menu equivalents to Business Resources explorer buttons
			ctxtMenu.Items.Add(MkMenus.Instance().ExploreFromObjectItem);
			ctxtMenu.Items.Add(MkMenus.Instance().BtWndFromObjectItem);
			ctxtMenu.Items.Add(MkMenus.Instance().ShowDependenciesItem);
		}
    }
}
