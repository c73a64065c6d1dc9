/*
 * Defines a context-menu strip that keeps the workspace-view object it was constructed with and
 * adds no menu items of its own.
 */
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATWSViewBase.Model;


namespace QuavaNex.VisualStudio.CATWSViewBase
{
	public class CatwsViewCtxtMenu : ContextMenuStrip
	{                
                readonly CatWsViewObject _object;

		public CatwsViewCtxtMenu(CatWsViewObject obj)
		{
            _object = obj;
		}
	}
}
