/*
 * Kinds of workspace notification carried in ScmEventArgs.CmdId. The framework and solution
 * updates come as Before/After or Begin/End pairs.
 */
namespace QuavaNex.VisualStudio.CATSCMBase
{
    /// <summary>
    /// Workspace notifications sent through ScmEventManager
    /// </summary>
    public enum AdlCommands
    {
        ADLOpenCommand,
        ADLCloseCommand,
        BeforeAddMultipleFw,
        AfterAddMultipleFw,
        BeforeMass_AddRemove_FW,
        AfterMass_AddRemove_FW,
        SolutionOpenBegin,
        SolutionOpenEnd
    }
}
