/*
 * Code-behind for a task pane that binds a tree view and a status text to a QueueCmdModel, records
 * the tree's multi-selection in a static property shared by every pane, and on a double-click
 * opens a dialog with each selected finished command's summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using QuavaNex.VisualStudio.CATWSDialog;

namespace QuavaNex.VisualStudio.CATWSViewBase.TaskView
{
    /// <summary>
    /// Interaction logic for XamlTaskViewPane.xaml
    /// </summary>
    public partial class XamlTaskViewPane
    {
        public static IEnumerable<MultiTreeElement> selection;
        public static IEnumerable<MultiTreeElement> Selection
        {
            // Copying into a new list makes the lazy OfType query run at read time, so callers get
            // a snapshot. It throws if nothing has been selected yet.
            get { return new List<MultiTreeElement>(selection); }
            set { selection = value; }
        }

        public QueueCmdModel _model;

        public XamlTaskViewPane(QueueCmdModel model)
        {
            _model = model;
            InitializeComponent();
            DataContext = _model;
            treeView1.AllowDrop = false;
            treeView1.AllowEditItems = false;
            treeView1.DataContext = _model;
            _StatusTxt.DataContext = _model;
        }

        private void treeView1_SelectionChanged(object sender, EventArgs e)
        {
            // An emptied selection keeps the previous Selection, so a later double-click still
            // acts on the last non-empty selection.
            if (treeView1.SelectedItems.Count > 0)
                Selection = treeView1.SelectedItems.OfType<MultiTreeElement>();
        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
            {
                // One dialog opens per selected done node whose AssociatedObject is a
                // QueuedCommand; other nodes are skipped.
                var items = Selection.OfType<MultiTVDoneNode>();
                foreach (var item in items)
                {
                    if (item != null)
                    {
                        var dosItem = item.AssociatedObject as QueuedCommand;
                        if (dosItem != null)
                            XamlLogItemDlg.DisplayMessage(dosItem.dosCommand.Summary, item.DisplayName);
                    }
                }
                // Only double-clicks are marked handled; single clicks keep their normal handling.
                e.Handled = true;
            }

        }
    }
}
