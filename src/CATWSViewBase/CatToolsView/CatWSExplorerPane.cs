using System;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// ToolWindowPane responsible to load the workspace explorer (WSExplorerPane) with its engine
    /// </summary>
    [System.Runtime.InteropServices.Guid("5397A522-B870-4200-B1B9-B3CDEDC60A31")]
    public class CatWSExplorerPane : ToolWindowPane
    {
        private readonly WSExplorerPane _control;

        /// <summary>
        /// Initializes a new instance of the <see cref="CatWSExplorerPane"/> class.
        /// Standard constructor for the tool window: the explorer and its mkmk engine.
        /// </summary>
        public CatWSExplorerPane() : base(null)
        {
            this.BitmapResourceID = 301;
            this.BitmapIndex = 1;

            base.Caption = "3DS - Workspace Explorer";

            _control = new WSExplorerPane();
            _control.AddAdaptors(new CATWSViewToolBarAdaptor[] { new MkMkEngineUI() });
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

        /// <summary>
        /// Once sited in Visual Studio: the selection of the tree goes to the Properties window
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();
            _control.TrackSelection = GetService(typeof(STrackSelection)) as ITrackSelection;
        }
    }
}
