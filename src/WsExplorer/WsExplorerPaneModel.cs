using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Linq;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using QuavaNex.VisualStudio.CATWSViewBase.WsExplorer;
using QuavaNex.VisualStudio.CATSCMBase;
using System.Windows;
using QuavaNex.VisualStudio.IDE.Application;
using EnvDTE;

namespace QuavaNex.VisualStudio.CATWSViewBase.WsExplorer
{
    /// <summary>
    /// Explorer view model. root is a holder node whose single child is the element of the current
    /// workspace.
    /// </summary>
    public class WsExplorerPaneModel :  INotifyPropertyChanged
    {
        #region Auromatic Notification
        // Manages the notification of property changed
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// root element in the tree
        /// Might be a CatWorkspace or a CatBuildFile if we open .dsp
        ///  Uses also in MkmkMenu.CheckItemCommand to set new root element
        /// </summary>
        protected WsExploreElement root = new WsExploreElement();         

        public WsExplorerPaneModel()
        {
                // Builds the tree at once when a workspace path and name are set; otherwise root
                // stays without children.
                this.SetRootElement();  
        }

        public WsExploreElement Root
        {
            get { return root; }
            set
            {  root = value;  
               // The new root gets the current workspace as child before Root is notified.
               SetRootElement();
               if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Root"));
            }
        }
        
        public WsExploreElement CurrentWorkspace
        {
            get
            {
                // Null unless root holds exactly one child.
                if (root != null && root.Children.Count() == 1) return root.Children[0];
                return null;
            }
            set 
            {
                // The given value is ignored; the workspace element is rebuilt from
                // CatToolServices.
                SetRootElement();
            }
        }

        public virtual void SetRootElement()
        {
            // No current workspace 
            if(String.IsNullOrEmpty(CatToolServices.Instance.CurrentWorkspacePath) 
                || string.IsNullOrEmpty(CatToolServices.Instance.WorkspaceName))
                                                    return;

            // Reached only when both path and name are set, so the old tree is cleared only then.
            CatWorkSpace cws = new CatWorkSpace(CatToolServices.Instance.CurrentWorkspacePath,
                                                CatToolServices.Instance.WorkspaceName);    
            // Here the old children go before the new element is filled; the event handler below
            // fills first and clears after.
            root.Children.Clear();
            WsXWorkspace cr = new WsXWorkspace(cws, null);
            cr.FillChildrenList();
            root.Children.Add(cr);                                        // Réinitialisation root element            
        }


        /// <summary>
         /// should be invoked while document window is closing
         /// </summary>
        public virtual void DeActivate()
        {
            // Must pair with Activate: each Activate adds one more handler, so two Activate calls
            // without DeActivate rebuild the tree twice per event.
            CatEventManager.Instance().CmdExecuted -= OnCatEventExecuted;
        }

        /// <summary>
        /// Appelé à l'ouverture de l'explorateur et à configuration modifiée
        /// </summary>
        public virtual void Activate()
        {
            CatEventManager.Instance().CmdExecuted += OnCatEventExecuted;         
        }

        /// <summary>
        /// Capte l'évènement SETCONFIGURATION pour retourner l'info à la fenêtre
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected virtual void OnCatEventExecuted(object sender, CatAfterEventArgs args)
        {
            if (args == null)
                throw new ArgumentNullException("args");

            switch (args.CmdId)
            {
                case CATCommands.SETCONFIGURATION:
                case CATCommands.WORKSPACECREATION:
                    // A negative return code leaves the tree unchanged; zero and above rebuild it.
                    if (args.ReturnCode < 0) return;     // Not Succeed

                    CatWorkSpace cws = new CatWorkSpace(CatToolServices.Instance.CurrentWorkspacePath,
                                                        CatToolServices.Instance.WorkspaceName);
                    WsXWorkspace cr = new WsXWorkspace( cws, null);
                    // Filled before root is cleared, so the old tree stays shown while the new one
                    // loads.
                    cr.FillChildrenList();
                    root.Children.Clear();
                  
                    root.Children.Add(cr);                                        // Réinitialisation root element            
                       
                    break;
                default:
                    break;
            }
        }

    }
}
