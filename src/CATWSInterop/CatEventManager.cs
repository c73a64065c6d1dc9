/*
 * Holds one shared hub through which workspace commands are announced when requested, before they
 * start and after they run. Each Send method raises its event synchronously on the caller's
 * thread, so an exception in a handler reaches the sender and stops later handlers.
 */
using System;

namespace QuavaNex.VisualStudio.CATWSInterop
{
    /// <summary>
    /// Hands the requests and notifications of the workspace commands to their subscribers
    /// </summary>
    public class CatEventManager
    {
        private static readonly CatEventManager _instance = new CatEventManager();

        /// <summary>
        /// Always the same instance, made once when the class is first used.
        /// </summary>
        public static CatEventManager Instance()
        {
            return _instance;
        }

        public event EventHandler<CatEventArgs> CmdRequested;

        public event EventHandler<CatEventArgs> CmdStarting;

        public event EventHandler<CatAfterEventArgs> CmdExecuted;

        public void SendRequestEvent(CatEventArgs args)
        {
            // Without subscribers the event is null and nothing happens.
            CmdRequested?.Invoke(this, args);
        }

        public void SendBeforeEvent(CatEventArgs args)
        {
            CmdStarting?.Invoke(this, args);
        }

        public void SendAfterEvent(CatAfterEventArgs args)
        {
            CmdExecuted?.Invoke(this, args);
        }
    }
}
