using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase.TaskView
{
    public class MultiTreeToDoNodes:MultiTreeElement
    {
        private ObservableCollection<QueuedCommand> ToDoList = new ObservableCollection<QueuedCommand>();

        public MultiTreeToDoNodes(MultiTreeElement parent = null)
            : base(null)
        {
            DisplayName = "To do tasks";
            Icon = "/CATWSViewBase;component/Resources/clock_16xMD.png";
            Parent = parent;
            IsExpanded = true;
            IDEEventManager.Instance().CmdTrace += OnMessageSent;
        }

        private void OnMessageSent(object sender, IDEEventArgs args)
        {
            // Uses the same trace filter as the History branch.
            if (!args.Command.RegisterTrace && CatToolServices.DebugMode < 20) return;

            switch (args.Status)
            {
                case cmdStatus.cmdQueued:
                    var newCmd = new QueuedCommand { dosCommand = args.Command, status = args.Status };
                    // Queued entries and nodes are inserted directly, without the dispatcher that
                    // is used for removal below.
                    ToDoList.Insert(0, newCmd);
                    // UserInfo " - New" is appended to the label until a running event changes it.
                    Children.Insert(0, new MultiTVToDoNode(this) { AssociatedObject = newCmd, UserInfo=" - New", Icon = newCmd.Icon, DisplayName = newCmd.DisplayName });
                    break;

                case cmdStatus.cmdRunning:
                case cmdStatus.cmdOngoing:
                    // With nothing queued there is nothing to match, so the event is ignored.
                    if (ToDoList.Count == 0)
                    {
                        break;
                    }
                    // Events for commands that were never queued here find no entry and change
                    // nothing.
                    var curCmd = ToDoList.FirstOrDefault(qcmd => qcmd.dosCommand.UUId == args.Command.UUId);
                    if (curCmd != null)
                    {
                        curCmd.status = args.Status;
                        // Every child is a MultiTVToDoNode, since only those are inserted above;
                        // the node is found by reference equality with the matched entry.
                        var node = Children.Cast<MultiTVToDoNode>().First(n => n.AssociatedObject == curCmd);
                        if (node != null)
                        {
                            node.IsCurrent = true;
                            node.UserInfo = " - Running";
                            // Icon is read again after the status update, so it becomes the run
                            // image.
                            node.Icon = curCmd.Icon;
                        }
                    }
                    break;

                case cmdStatus.cmdCancelled:
                case cmdStatus.cmdEnded:
                    if (ToDoList.Count == 0)
                    {
                        break;
                    }
                    curCmd = ToDoList.FirstOrDefault(qcmd => qcmd.dosCommand.UUId == args.Command.UUId);
                    if (curCmd != null)
                    {
                        ToDoList.Remove(curCmd);
                        MultiTVToDoNode tvNode = Children.Cast<MultiTVToDoNode>().First(n => n.AssociatedObject == curCmd);
                        if (tvNode != null)
                        {
                            Application.Current.Dispatcher.Invoke(() => { Children.Remove(tvNode); });
                        }

                    }
                    break;
            }
        }
        /// <summary>
        /// The branch node itself has no context menu items and ignores clicks.
        /// </summary>
        public override void FillContextualMenu()
        {
        }

        protected override void Menu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
