using System;

namespace QuavaNex.VisualStudio.CATWSInterop
{
    public class CatEventArgs : EventArgs
    {
        public CatEventArgs(string workspaceName, string scmElementPath, CATCommands cmdId, string info)
        {
            WorkspaceName = workspaceName;
            // a request that names no element carries its text there (the summary that Parse result sends)
            ScmElementPath = string.IsNullOrEmpty(scmElementPath) ? info : scmElementPath;
            CmdId = cmdId;
        }

        public CATCommands CmdId { get; private set; }

        public string WorkspaceName { get; private set; }

        public string ScmElementPath { get; private set; }
    }
}
