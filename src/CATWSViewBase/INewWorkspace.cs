namespace QuavaNex.VisualStudio.CATWSViewBase
{
    using System.Windows.Forms;
    
    /// <summary>
    /// Interface used by CL/CS tool to implement new workspace user control
    /// </summary>
    public interface INewWorkspace
    {
        /// <summary>
        /// Called by OnInit
        /// </summary>
        /// <returns></returns>
        string GetNewName();
        /// <summary>
        /// Called when building the tool bar
        /// </summary>
        /// <returns></returns>
        Control GetWizardNewCont();
        /// <summary>
        /// Same page hosted for the WPF forms
        /// </summary>
        /// <returns></returns>
        System.Windows.UIElement GetWizardNewUIElement();
        /// <summary>
        /// Called by OpenWorkspace
        /// </summary>
        /// <param name="workspaceName"></param>
        /// <returns></returns>
        int OnActivateNewTabs(string workspaceName);

        /// <summary>
        /// Validation of all fields (does the new enter parameters are ok
        /// </summary>
        /// <returns></returns>
        bool NewValidation();

        /// <summary>
        /// Called by the assoc tree  start workspace the creation of the worksapce
        /// </summary>
        /// <param name="wsName"></param>
        /// <returns></returns>
        int OnFinishNewTask(ref string wsName);

       
        /// <summary>
        /// Called by tree workspace end the creation of the new workspace (string can be changed)
        /// </summary>
        /// <returns></returns>
        int OnCancelNewTask();
    }
}
