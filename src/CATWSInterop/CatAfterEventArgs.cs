/*
 * Reports a finished command with its return code; an empty element path leaves ScmElementPath
 * null, since no info text is passed.
 */
namespace QuavaNex.VisualStudio.CATWSInterop
{
    public class CatAfterEventArgs : CatEventArgs
    {
        public CatAfterEventArgs(string workspaceName, string scmElementPath, CATCommands cmdId, int returnCode)
            : base(workspaceName, scmElementPath, cmdId, null)
        {
            ReturnCode = returnCode;
        }

        public int ReturnCode { get; private set; }
    }
}
