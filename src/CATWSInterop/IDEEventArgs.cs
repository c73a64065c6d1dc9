/*
 * Pairs a queued command with its task-list state, as IDEEventManager hands it to CmdTrace
 * subscribers.
 */
using System;

namespace QuavaNex.VisualStudio.CATWSInterop
{
    public class IDEEventArgs : EventArgs
    {
        public IDEEventArgs(IDosCommand command, cmdStatus status, stepStatus step, string message)
        {
            Command = command;
            Status = status;
        }

        public IDosCommand Command { get; private set; }

        public cmdStatus Status { get; private set; }
    }
}
