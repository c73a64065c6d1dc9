using System;

using Microsoft.VisualStudio.Shell;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// ToolWindowPane responsible to load the ComponentView
    /// </summary>
    [System.Runtime.InteropServices.Guid("B382A533-AB11-4bf7-97D4-949831462AE1")]
    public class CatComponentPane : ToolWindowPane
    {
        private readonly ComponentView _control;

        /// <summary>
        /// Initializes a new instance of the <see cref="CatComponentPane"/> class.
        /// Standard constructor for the tool window.
        /// </summary>
        public CatComponentPane() : base(null)
        {

            this.BitmapResourceID = 301;
            this.BitmapIndex = 2;

            base.Caption = "3DS - " + CATWSViewBase_nls.WorkspaceFinder;

            _control = new ComponentView();
            _control.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// Gets the Window handle for Visual Studio to draw this window
        /// </summary>
        public override System.Windows.Forms.IWin32Window Window
        {
            get
            {
                return _control;
            }
        }
    }
}
