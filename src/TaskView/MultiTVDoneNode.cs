/*
 * A history tree node wrapping one finished queued command. FillContextualMenu adds items for
 * showing its trace, restarting it, or sending its summary as an error-message request.
 * Menu_PreviewMouseDown then picks the action by the clicked item's Name, so item names must match
 * between the two methods.
 */
using System.Windows.Controls;
using System.Windows.Input;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase.TaskView
{
    public class MultiTVDoneNode : MultiTreeElement
    {
        public MultiTVDoneNode(MultiTreeElement parent = null)
            : base(null)
        {
            // The base constructor is given null, so the parent is attached here instead.
            Parent = parent;
        }

        public override void FillContextualMenu()
        {
            MenuItem item = new MenuItem() { Header = "Show trace", Name = "OnShowtrace" };
            Menu.Items.Add(item);

            var cmd = AssociatedObject as QueuedCommand;
            // Restart is offered only when the wrapped command allows it through EnableRestart.
            if (cmd!=null && cmd.dosCommand.EnableRestart)
            {
                item = new MenuItem() { Header = "Restart",  Name = "Onrestart"};
                Menu.Items.Add(item);
            }

            // Commands whose text begins with mkmk or mklnk also get an item that forwards their
            // output summary for parsing.
            if (cmd.dosCommand.Command.StartsWith("mkmk") || cmd.dosCommand.Command.StartsWith("mklnk"))
            {
                item = new MenuItem() { Header = "Parse result", Name = "OnParseCompil" };
                Menu.Items.Add(item);
            }

        }

        protected override void Menu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var mi = e.Source as MenuItem;
            if (mi == null) return;

            string label = mi.Name;

            // Items are told apart by Name, not by their visible Header.
            if (label == "OnShowtrace")
            {
                var item = AssociatedObject as QueuedCommand;
                if (item == null) return;
                XamlLogItemDlg.DisplayMessage(item.dosCommand.Summary, DisplayName);
            }
            else if (label == "Onrestart")
            {
                var item = AssociatedObject as QueuedCommand;
                if (item == null) return;
                var cmdToRestart = item.dosCommand;
                if (cmdToRestart != null)
                {
                    // Restart enqueues the result of Clone() rather than the finished command
                    // itself, which stays in the history as it is.
                    var newCmd = cmdToRestart.Clone();
                    CatToolServices.Instance.AddInQueueDosCmd(newCmd);
                }
            }

            else if (label == "OnParseCompil")
            {
                var item = AssociatedObject as QueuedCommand;
                if (item == null) return;
                string str = item.dosCommand.Summary;
                // The summary travels as the payload of an error-message request event raised
                // through CatEventManager; the first two arguments are left empty.
                CatEventManager.Instance()
                    .SendRequestEvent(new CatEventArgs("", "", CATCommands.catCmdErrMsg,
                        str));

            }
        }
    }
}
