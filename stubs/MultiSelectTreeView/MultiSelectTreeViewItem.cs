// Stand-in for the item container of the WPF control library "MultiSelectTreeView" (see MultiSelectTreeView.cs).
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class MultiSelectTreeViewItem : HeaderedItemsControl
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(MultiSelectTreeViewItem), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(MultiSelectTreeViewItem), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(MultiSelectTreeViewItem), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register("IsEditing", typeof(bool), typeof(MultiSelectTreeViewItem), new FrameworkPropertyMetadata(false));

        public bool IsExpanded { get { return (bool)GetValue(IsExpandedProperty); } set { SetValue(IsExpandedProperty, value); } }
        public bool IsSelected { get { return (bool)GetValue(IsSelectedProperty); } set { SetValue(IsSelectedProperty, value); } }
        public bool IsEditable { get { return (bool)GetValue(IsEditableProperty); } set { SetValue(IsEditableProperty, value); } }
        public bool IsEditing { get { return (bool)GetValue(IsEditingProperty); } set { SetValue(IsEditingProperty, value); } }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiSelectTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MultiSelectTreeViewItem;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            DependencyObject parent = this;
            while (parent != null && !(parent is MultiSelectTreeView))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            (parent as MultiSelectTreeView)?.Select(this, DataContext);
            if (e.ClickCount == 2)
            {
                IsExpanded = !IsExpanded;
            }
            e.Handled = true;
            base.OnMouseLeftButtonDown(e);
        }
    }
}
