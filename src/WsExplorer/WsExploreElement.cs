using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using QuavaNex.VisualStudio.CATWSViewBase.WsExplorer;
using QuavaNex.VisualStudio.CATSCMBase;
using System.Collections.ObjectModel;
using System.Windows;
using QuavaNex.VisualStudio.IDE.Application;
using EnvDTE;



namespace QuavaNex.VisualStudio.CATWSViewBase.WsExplorer
{
    /// <summary>
    /// Base view model of an explorer tree node. Property setters raise PropertyChanged for
    /// bindings; subclasses supply FillContextualMenu and Menu_PreviewMouseDown.
    /// </summary>
    public class WsExploreElement : INotifyPropertyChanged
    {
        #region Auromatic Notification
        // Manages the notification of property changed
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // Copying the handler first means an unsubscription between the check and the call
            // cannot lead to a null call.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        #endregion
        
        #region WORKSPACE VIEW specific members
        /// <summary>
        /// Contents of WsXWorkspace display element
        /// </summary>
        public CatWsViewObject AssocElement;
        private System.Collections.ObjectModel.ObservableCollection<WsExploreElement>
                children;

        /// <summary>
        /// Each read rebuilds Menu through FillContextualMenu, so the items reflect the element's
        /// current state. The setter swaps Menu without attaching the PreviewMouseDown handler that
        /// the constructors hook.
        /// </summary>
        public ContextMenu CtxtMenu
        {
            get {
                Menu.Items.Clear(); FillContextualMenu(); return Menu;
                }
            set { Menu = value; }
        }

        WsExploreElement parent;
        // Gestion de la direction d'arborescence dans l'affichage
        private bool isExpanded, isSelected;
        
        #endregion

        #region IDENTIFIER VIEW specific members
        // Display dynamic data
        protected string displayName= "";   
        protected string userInfo = "";
        protected string icon   = "";
        // IsSelected va provoquer la sélection de la node
        private bool isEditable;        // Indique si on peut passer en éditable
        private bool isEditing;         // Indique que l'utilisateur est entrain d'éditer
        private string remarks;         // Saisie de l'utilisateur pour nommer le répertoire
        private bool isEnabled = true;
        private bool isVisible = true;
        private bool isCurrent = false;
        
        #endregion


        /// <summary>
        /// One menu per element; the constructors hook its PreviewMouseDown.
        /// </summary>
        public ContextMenu Menu = new ContextMenu();

        /// <summary>
        /// Initializes a new instance of the <see cref="WsExploreElement"/> class.
        /// </summary>
        public WsExploreElement()
        {
            children = new System.Collections.ObjectModel.ObservableCollection<WsExploreElement>();
            // A preview (tunnelling) event, so the subclass sees the click before the menu item
            // handles it; e.Source is the clicked MenuItem.
            Menu.PreviewMouseDown += Menu_PreviewMouseDown;         // changement de menu sur click droit
        }

        /// <summary>
        /// Sets Parent only; adding this element to the parent's Children is up to the caller.
        /// </summary>
        public WsExploreElement(CatWsViewObject assocElement, WsExploreElement parentElement = null)
        {
           AssocElement = assocElement;
           Parent = parentElement;
           children = new System.Collections.ObjectModel.ObservableCollection<WsExploreElement>();
           Menu.PreviewMouseDown += Menu_PreviewMouseDown;         // changement de menu à click droit
        }

       #region IDENTIFIER VIEW MODEL

       /// <summary>
       /// EXPLANATION: Get & set properties 
       ///  To get automatique notification when value changed 
       ///  We don't use direct automatic public get set fr this purpose  
       ///  We force the use of OnPropertyChanged  
       /// </summary>
       public string UserInfo
       {
           get {return userInfo;}
           set 
           {
              userInfo = value;
              // DisplayName is raised because it includes UserInfo.
              OnPropertyChanged("DisplayName");
           }
       }

       public string DisplayName
       {
           // displayName "Build" with UserInfo " - Running" gives "Build - Running"; any separator
           // must be part of UserInfo.
           get { return ((string.IsNullOrEmpty(UserInfo)) ? displayName : displayName + UserInfo); }
           set {displayName = value; OnPropertyChanged("DisplayName");}
       }

       /// <summary>
       /// Gets or sets the icon for the tree item
       /// </summary>
       public virtual string Icon
       {
           get { return icon; }
           set { icon = value;OnPropertyChanged("Icon"); }
       }

       public bool IsSelected
       {
           get 
           {   return isSelected; 
           }
           set
           {
             if(value != isSelected)
             { 
               isSelected = value; 
               OnPropertyChanged("IsSelected");
             }
            }
       }

       public bool IsExpanded
       {
           get { return isExpanded; }
           set 
           { 
               isExpanded = value; 
               OnPropertyChanged("IsExpanded");
               // Raised even when the value is unchanged. Expanding climbs every ancestor up to
               // the root; collapsing leaves ancestors as they are.
               if(isExpanded && parent != null) parent.IsExpanded = true;       // Expand the parent if child is expanded
           }
       }

       public bool IsEditable
       {
           get { return isEditable; }
           set {if (value != isEditable)
                {
                    isEditable = value; OnPropertyChanged("IsEditable");                }
                 }
       }

       public bool IsEditing
       {
           get { return isEditing; }
           set
           { if (value != isEditing) 
                 { isEditing = value; OnPropertyChanged("IsEditing");}
           }
       }

       public bool IsEnabled
       {
           get { return isEnabled; }
           set { if (value != isEnabled) { isEnabled = value; OnPropertyChanged("IsEnabled"); } }
       }

       public bool IsVisible
       {
           get { return isVisible; }
           set { if (value != isVisible){ isVisible = value; OnPropertyChanged("IsVisible"); } }
       }

       public bool IsCurrent
       {
           get { return isCurrent; }
           // Raised on every set, even with the same value.
           set { isCurrent = value; OnPropertyChanged("IsCurrent"); }
       }
      
        public string Remarks
        {
            get { return remarks; }
            set { if (value != remarks) { remarks = value; OnPropertyChanged("Remarks"); OnPropertyChanged("DisplayName"); } }
        }

       public WsExploreElement Parent              // Élément parent
       {
           get { return parent; }
           set { parent = value; }
       }

       public virtual void Clear()
       { UserInfo = "";  Children.Clear();}
        #endregion

         #region VIEW MODEL
        /// <summary>
        /// Name of the element in FRAMEWORKS or ... 
        /// </summary>
       public string RelativePath
       {
           get 
           {  if (AssocElement == null) return "";
              else return ( CatToolServices.FromFullPathToRelative(AssocElement.FullPath));
           }
           set { } 
       }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>The children.</value>
       public System.Collections.ObjectModel.ObservableCollection<WsExploreElement> Children
        {
            get { return children; }
            set {
                children = value; 
                OnPropertyChanged("Children");          
                // Icon is raised too, so bound icons are read again after the children change.
                OnPropertyChanged("Icon");
            }
        }

       public virtual void Update() { }     // To resynchronize values

       /// <summary>
        /// Construct contextual menu
        /// </summary>
       public virtual void FillContextualMenu() { }
               
		#endregion // VIEW MODEL

		#region Fill children's list from xml
		/// <summary>
        /// Construct children first level list 
        /// </summary>
       public virtual void FillChildrenList() { }
       #endregion

		#region CONTEXTUAL MENUS MANAGEMENT

       /// <summary>
       /// Déroute sur le bon menu contextuel en fonction du click droit 
       /// sauf si le précédent menu est encore ouvert
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
       protected virtual void Menu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
       {
       }

       #endregion
    }
}
