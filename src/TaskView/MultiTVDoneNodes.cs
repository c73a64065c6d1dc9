/*
 * Keeps the History branch of the task tree. It subscribes to command trace events. A cancelled
 * command is recorded in a static list. An ended command has its result adjusted, is appended to
 * that list, gets a child node at the top of the branch, and is checked for an error popup. List
 * and node changes are made through the application dispatcher so the bound collections are
 * changed on the UI thread. Children are capped at 50, while DoneList keeps growing until it is
 * cleared.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase.TaskView
{
    class MultiTVDoneNodes : MultiTreeElement
    {
        public MultiTVDoneNodes(MultiTreeElement parent = null)
            : base(null)
        {
            DisplayName = "History";
            Icon = "/CATWSViewBase;component/Resources/List.png";
            Parent = parent;
            IsExpanded = true;
            // Each instance subscribes in its constructor, so every instance receives every trace
            // event from the shared manager.
            IDEEventManager.Instance().CmdTrace += OnMessageSent;
        }

        /// <summary>
        /// Static, so DoneList is shared by all instances. It backs the dump menu, not the tree
        /// children.
        /// </summary>
        public static ObservableCollection<QueuedCommand> DoneList =
            new ObservableCollection<QueuedCommand>();

        private void OnMessageSent(object sender, IDEEventArgs args)
        {
            // Commands not flagged with RegisterTrace are ignored unless the debug mode is 20 or
            // higher.
            if (!args.Command.RegisterTrace && CatToolServices.DebugMode<20) return;
            switch (args.Status)
            {
                case cmdStatus.cmdCancelled:
                    // Cancelled commands go to the front of DoneList but get no tree node.
                    Application.Current.Dispatcher.Invoke(() => DoneList.Insert(0, new QueuedCommand{dosCommand = args.Command, status = args.Status}));
                    break;

                case cmdStatus.cmdEnded:
                    QueuedCommand curCmd = new QueuedCommand { dosCommand = args.Command, status = args.Status };
                    // Must run before the node is built, because it may rewrite ExitCode, which
                    // the icon, the label and DisplayErrorIfNeeded all read.
                    curCmd.ComputeCommandResult();

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        DoneList.Add(curCmd);
                        Children.Insert(0,
                            new MultiTVDoneNode(this) { AssociatedObject = curCmd, Icon = curCmd.Icon, DisplayName= curCmd.DisplayName });
                        // Newest nodes sit at index 0, so when a 51st node arrives the one now at
                        // index 50, the oldest, is dropped.
                        if (Children.Count() > 50) Children.RemoveAt(50);
                    });
                    // Runs after the dispatcher call returns, on the thread that raised the trace
                    // event.
                    DisplayErrorIfNeeded(curCmd.dosCommand);
                    break;
            }
        }

        public override void FillContextualMenu()
        {
            MenuItem item = new MenuItem() { Header = "Clear", Name="ClearList" };
            Menu.Items.Add(item);

            item = new MenuItem() { Header = "Dump history", Name = "DumpList" };
            Menu.Items.Add(item);
        }

        protected override void Menu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var mi = e.Source as MenuItem;
            if (mi == null) return;

            string label = mi.Name;

            if (label == "ClearList")
            {
                // The static list is replaced rather than emptied, so anything still holding the
                // old collection keeps the old entries.
                DoneList = new ObservableCollection<QueuedCommand>();
                Children.Clear();
            }
            else if (label == "DumpList")
            {
                StringBuilder sb = new StringBuilder();
                // Summaries are joined with no separator, in DoneList order: cancelled commands
                // first (newest first), then ended commands in the order they finished.
                foreach (var item in DoneList) sb.Append(item.dosCommand.Summary);
                XamlLogItemDlg.DisplayMessage(sb.ToString(), "Dump");
            }

        }

        /// <summary>
        /// Rules are applied in order and each later one overrides the earlier ones. With ExitCode
        /// 0 and empty Errtrace the result is false. With ExitCode 0 and Errtrace "warn" it is
        /// true. Any mkmk command ends false, unless it is silent. mkGetPreq with ExitCode 2 ends
        /// true. A SilentError command ends false when the debug mode is below 10.
        /// </summary>
        private void DisplayErrorIfNeeded(IDosCommand cmd)
        {
            // Starts true, so a nonzero exit code with an empty Errtrace still shows the popup.
            bool displayError = true;
            
            if (cmd.ExitCode == 0)
            {
                displayError = false;
                Debug.WriteLine("\trc=0");
            }

            string res = cmd.Errtrace.Trim();
            if (!string.IsNullOrEmpty(res))
            {
                displayError = true;
                Debug.WriteLine("\t error detected ["+res+"]");
            }

            if (cmd.Command.Contains("Explorer") || cmd.Command.Contains("adl_chk")|| cmd.Command.StartsWith("mkmk") )
                displayError = false;

            if (cmd.Command.StartsWith("mkGetPreq") && (cmd.ExitCode != 0))
                displayError = true;
            if (cmd.SilentError && CatToolServices.DebugMode<10)
                displayError = false;
                
            if (displayError) XamlLogItemDlg.DisplayMessage(cmd.Summary, cmd.CommandDescription);

        }
    }
}
