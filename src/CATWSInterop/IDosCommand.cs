using System;

namespace QuavaNex.VisualStudio.CATWSInterop
{
    /// <summary>
    /// A command line as the task list sees it: queued, run, traced and restarted.
    /// </summary>
    public interface IDosCommand
    {
        bool RegisterTrace { get; }
        bool CanBeKilled { get; }
        bool EnableRestart { get; }
        string Command { get; }
        string CommandDescription { get; }
        string CommandName { get; }
        string ErrorOutput { get; }
        string Errtrace { get; }
        int ExitCode { get; set; }
        bool SilentError { get; }
        long SpentElapseTime { get; }
        string Summary { get; }
        Guid UUId { get; }
        IDosCommand Clone();
    }
}
