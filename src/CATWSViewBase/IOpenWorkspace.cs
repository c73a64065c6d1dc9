namespace QuavaNex.VisualStudio.CATWSViewBase
{
    using System.Windows.Forms;


    /// <summary>
    /// Open workspace interface to implement in CL/CS
    /// </summary>
    public interface IOpenWorkspace
    {
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        string GetOpenName();
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        Control GetWizardOpenCont();
        /// <summary>
        /// Same page hosted for the WPF forms
        /// </summary>
        /// <returns></returns>
        System.Windows.UIElement GetWizardOpenUIElement();
        /// <summary>
        /// 
        /// </summary>
        /// <param name="wsName"></param>
        /// <returns></returns>
        int OnActivateOpenTabs(string wsName);
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        bool OpenValidation();
        
        /// <summary>
        /// End of the open workspace
        /// </summary>
        /// <param name="wsName"></param>
        /// <returns></returns>
        int OnFinishOpenTask(ref string wsName);

        /// <summary>
        /// End of the open workspace
        /// </summary>
        /// <returns></returns>
        int OnCancelOpenTask();
    }
}
