/*
 * A Visual Studio tool window whose content is a XAML task view. The view is bound to a queue
 * model that the pane creates in its constructor and keeps for as long as the pane lives.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace QuavaNex.VisualStudio.CATWSViewBase.TaskView
{
    [Guid("E219041A-042E-4ca8-B8BB-9DACC420D992")]
    public class CatQueueCmdsPane : ToolWindowPane
    {
        private readonly XamlTaskViewPane _control;
        private QueueCmdModel _model;

        public CatQueueCmdsPane()
            : base(null)
        {
            BitmapResourceID = 301;
            BitmapIndex = 4;

            Caption = "FENDELOR Task List";
            // The model is built first because the control's constructor takes it.
            _model = new QueueCmdModel();
            _control = new XamlTaskViewPane(_model);
            Content = _control;
        }
    }
}
