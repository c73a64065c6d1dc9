/*
 * A pending-task tree node that offers Cancel only while its command is queued and can be killed.
 * Choosing Cancel puts the command's UUId in the shared cancel list and sends a cancelled trace
 * event. The to-do branch reacts to that event by removing the node, and the history branch by
 * recording the command.
 */
using System.Windows.Controls;
using System.Windows.Input;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase.TaskView
{
    public class MultiTVToDoNode : MultiTreeElement
    {
        public MultiTVToDoNode(MultiTreeElement parent = null)
            : base(null)
        {
            Parent = parent;
        }

        public override void FillContextualMenu()
        {
            var qCmd = AssociatedObject as QueuedCommand;

            // Running or ongoing commands get no items, so their context menu is empty.
            if (qCmd!=null && (qCmd.status == cmdStatus.cmdQueued) && (qCmd.dosCommand.CanBeKilled))
            {
                MenuItem item = new MenuItem() { Header = "Cancel", Name = "cancelTask" };
                Menu.Items.Add(item);
            }
        }

        protected override void Menu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var mi = e.Source as MenuItem;
            if (mi == null) return;

            string label = mi.Name;

            if (label == "cancelTask")
            {
                var qCmd = AssociatedObject as QueuedCommand;
                if (qCmd == null) return;
                // The UUId goes into CatToolServices' cancel list first; the event that follows
                // drives the tree updates.
                CatToolServices.Instance.CancelList.Add(qCmd.dosCommand.UUId);
                IDEEventManager.Instance().SendEvent(new IDEEventArgs(qCmd.dosCommand, cmdStatus.cmdCancelled, stepStatus.stepCanceled, ""));
            }

        }

    }
}
