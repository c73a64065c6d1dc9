using System;

namespace QuavaNex.VisualStudio.CATWSInterop
{
    /// <summary>
    /// Hands the state of the queued commands to the task list
    /// </summary>
    public class IDEEventManager
    {
        private static readonly IDEEventManager _instance = new IDEEventManager();

        public static IDEEventManager Instance()
        {
            return _instance;
        }

        public event EventHandler<IDEEventArgs> CmdTrace;

        public void SendEvent(IDEEventArgs args)
        {
            CmdTrace?.Invoke(this, args);
        }
    }
}
