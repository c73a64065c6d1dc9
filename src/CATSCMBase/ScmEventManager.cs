using System;

namespace QuavaNex.VisualStudio.CATSCMBase
{
    /// <summary>
    /// Hands the workspace notifications (open, close, solution updates) to their subscribers
    /// </summary>
    public class ScmEventManager
    {
        private static readonly ScmEventManager _instance = new ScmEventManager();

        public static ScmEventManager Instance()
        {
            return _instance;
        }

        public event EventHandler<ScmEventArgs> OnEvent;

        public void SendOnEvent(ScmEventArgs args)
        {
            OnEvent?.Invoke(this, args);
        }
    }
}
