// Stand-in for the WPF control library "MultiSelectTreeView" (assembly MultiSelectTreeView, namespace
// System.Windows.Controls) that XamlTaskViewPane.xaml and XamlWsExplorerPane.xaml name. No registry serves it;
// written from its callers: a tree whose items can be selected several at a time (Ctrl+click adds or removes).
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class MultiSelectTreeView : ItemsControl
    {
        public event EventHandler SelectionChanged;

        public MultiSelectTreeView()
        {
            SelectedItems = new ObservableCollection<object>();
        }

        public IList SelectedItems { get; private set; }

        public bool AllowEditItems { get; set; }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiSelectTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MultiSelectTreeViewItem;
        }

        internal void Select(MultiSelectTreeViewItem container, object item)
        {
            bool add = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            if (!add)
            {
                SelectedItems.Clear();
            }
            if (add && SelectedItems.Contains(item))
            {
                SelectedItems.Remove(item);
            }
            else
            {
                SelectedItems.Add(item);
            }
            container.IsSelected = SelectedItems.Contains(item);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
