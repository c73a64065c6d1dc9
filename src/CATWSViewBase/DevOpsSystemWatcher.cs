/*
 * A file system watcher for one directory and file filter that also carries the command object it
 * was created with, so whoever handles its events can reach that command.
 */
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    public class DevOpsSystemWatcher : System.IO.FileSystemWatcher
    {
        public IDosCommand Command;
        public DevOpsSystemWatcher(IDosCommand cmd, string directory, string file) : base(directory, file)
        {
            Command = cmd;
        }
    }
}
