/*
 * Carries the adaptor a command activates; workspace name is empty and ScmElementPath ends up
 * null.
 */
namespace QuavaNex.VisualStudio.CATWSInterop
{
    public class CatActivateEventArgs : CatEventArgs
    {
        public CatActivateEventArgs(CATCommands cmdId, object adaptor)
            : base("", "", cmdId, null)
        {
            Adaptor = adaptor;
        }

        public object Adaptor { get; private set; }
    }
}
