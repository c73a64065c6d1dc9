/*
 * Models a data folder of a framework in the workspace tree. IsAData decides from a folder name
 * alone whether the folder is one, GetTreeNode gives its tree node, and FillContextualMenu
 * replaces the context menu's items with items taken from MkMenus.Instance().
 */
using System;
using System.Windows.Forms;

namespace QuavaNex.VisualStudio.CATWSViewBase.Model
{
    /// <summary>
    /// A data folder of a framework: CNext, or a folder named *.d
    /// </summary>
    public class CatData : CatWsViewObject
    {
        public CatData(string path, string name, CatWsViewObject parent) : base(path, name, parent)
        {
        }

        public static bool IsAData(string dirName)
        {
            // Null and empty names both throw ArgumentNullException, so callers must check the
            // name first.
            if (string.IsNullOrEmpty(dirName))
                throw new ArgumentNullException("dirName", CATWSViewBase_nls.is_null);

            // Case is ignored in both tests: "cnext" and "Samples.D" match, while "CNextData" does
            // not.
            return dirName.Equals("CNext", StringComparison.OrdinalIgnoreCase)
                || dirName.EndsWith(".d", StringComparison.OrdinalIgnoreCase);
        }

        public override bool GetTreeNode(int expandLevel, out CatwsViewTreeNode wsNode)
        {
            wsNode = new CatwsViewTreeNode(this, 3, 3);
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

            // The menu is emptied first, so no items from an earlier menu stay in front of these
            // four.
            ctxtMenu.Items.Clear();
            ctxtMenu.Items.Add(menus.DeleteItem);
            ctxtMenu.Items.Add(new ToolStripSeparator());
            ctxtMenu.Items.Add(menus.ExploreFwItem);
            ctxtMenu.Items.Add(menus.RefreshFwItem);
        }
    }
}
