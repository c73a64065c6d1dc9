/*
 * Base view-model for every node in the task tree. It holds the display text, icon, state flags,
 * parent and children, and raises PropertyChanged so bound WPF items refresh. Each node owns one
 * ContextMenu whose PreviewMouseDown is wired in the constructor to the virtual handler. Reading
 * CtxtMenu clears that menu and calls the virtual FillContextualMenu, so subclasses rebuild their
 * items on every access and act on clicks in Menu_PreviewMouseDown.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuavaNex.VisualStudio.CATWSViewBase.TaskView
{
    public class MultiTreeElement : INotifyPropertyChanged
    {
        protected string displayName = "";

        protected string userInfo = "";
        public ContextMenu CtxtMenu 
        {
            get 
            {
            // Items are cleared and refilled on each read, so the menu reflects the node's state
            // at the moment it is opened.
            Menu.Items.Clear();
            FillContextualMenu();
            return Menu; 
            }
            set { Menu=value; }
        }
        
        public string UserInfo 
        {
            get { return userInfo; }
            set
                {
                userInfo = value;
                     // DisplayName is notified because UserInfo is part of its text.
                     OnPropertyChanged("DisplayName");
                }
        }

        public string DisplayName
        {
            get
            {
                // For example, displayName "Build[10:42]" with UserInfo " - Running" gives
                // "Build[10:42] - Running".
                var info = string.IsNullOrEmpty(UserInfo) ? displayName : displayName + UserInfo;
                // A positive hidden count appends " (filtered)" after any UserInfo.
                if (hidden > 0) info += " (filtered)";
                return info;
            }
            set
            {
                displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        protected string icon = "";
        public virtual string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        private ObservableCollection<MultiTreeElement> children;
        public ObservableCollection<MultiTreeElement> Children
        {
            get { return children; }
            set
            {
                // The old collection is emptied before being replaced, so anyone still holding it
                // sees it empty.
                children.Clear();
                children = value;
                OnPropertyChanged("Children");
                // Icon is notified too, so a derived Icon getter is read again after the children
                // change.
                OnPropertyChanged("Icon");
            }
        }

        private MultiTreeElement parent;
        public MultiTreeElement Parent
        {
            get { return parent; }
            set { parent = value; } 
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Unlike the other flags, IsSelected raises no change notification.
                if (value == isSelected) return;
                isSelected = value;
            }
        }

        private bool isExpanded;

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                OnPropertyChanged("IsExpanded");
                // Setting true walks up parent by parent until a node with no parent; setting
                // false changes only this node.
                if (isExpanded && parent != null) parent.IsExpanded = true; //If a node is visible all its parents must be visible as well
            }
        }

        private bool isSelected;
        private bool isEditable;
        private bool isEditing;

        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                if (value == isEditable) return;
                isEditable = value;
                OnPropertyChanged("IsEditable");
            }
        }

        public bool IsEditing
        {
            get { return isEditing; }
            set
            {
                if (value == isEditing) return;
                isEditing = value;
                OnPropertyChanged("IsEditing");
            }
        }


        private bool isEnabled = true;
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        private bool isVisible = true;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (value == isVisible) return;
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        private bool isCurrent = false;
        public bool IsCurrent
        {
            get { return isCurrent; }
            set
            {
                // IsCurrent notifies even when the value is unchanged.
                isCurrent = value;
                OnPropertyChanged("IsCurrent");
            }
        }

        private string remarks;
        public string Remarks
        {
            get { return remarks; }
            set
            {
                if (value == remarks) return;
                remarks = value;
                OnPropertyChanged("Remarks");
                OnPropertyChanged("DisplayName");
            }
        }

        private int hidden;

        #region Take care of PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so a subscriber removed between the check
            // and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion Take care of PropertyChanged 

        /// <summary>
        /// Created with each instance, before the constructor body wires its PreviewMouseDown
        /// handler.
        /// </summary>
        public ContextMenu Menu = new ContextMenu();

        public MultiTreeElement(MultiTreeElement parentElement = null)
        {
            // The subclasses shown pass null here and set Parent afterwards.
            parent = parentElement;
            children = new ObservableCollection<MultiTreeElement>();
            Menu.PreviewMouseDown += Menu_PreviewMouseDown;

        }

        public virtual void Clear()
        {
            // Resets UserInfo, which also raises DisplayName, and empties Children; displayName
            // itself is kept.
            UserInfo = "";
            Children.Clear();
        }

        public virtual void Update()
        {

        }

        public virtual void FillContextualMenu()
        {
        }

        public string RelativePath { get; set; }

        public object AssociatedObject { get; set; }

        protected virtual void Menu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
