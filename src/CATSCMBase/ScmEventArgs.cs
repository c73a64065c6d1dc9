/*
 * Carries one workspace notification: the workspace name, the path of the element concerned and
 * the kind of notification. All three are fixed at construction and handed to ScmEventManager
 * subscribers.
 */
using System;

namespace QuavaNex.VisualStudio.CATSCMBase
{
    public class ScmEventArgs : EventArgs
    {
        public ScmEventArgs(string workspaceName, string scmElementPath, AdlCommands cmdId)
        {
            WorkspaceName = workspaceName;
            ScmElementPath = scmElementPath;
            CmdId = cmdId;
        }

        public string WorkspaceName { get; private set; }

        public string ScmElementPath { get; private set; }

        public AdlCommands CmdId { get; private set; }
    }
}
