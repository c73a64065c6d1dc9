using System;
using System.Diagnostics;
using System.Text;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATSCMBase
{
    /// <summary>
    /// A command line run through the Windows command processor, in the TCK environment of the workspace.
    /// CatToolServices runs it, now or in its queue; the lines it prints are kept in its trace and reach
    /// Process_OutputDataReceived and Process_ErrorDataReceived.
    /// </summary>
    public class CatDosCommand : IDosCommand
    {
        private StringBuilder _errors = new StringBuilder();

        public CatDosCommand(string name, string cmd, string description)
        {
            CommandName = name;
            Command = cmd;
            CommandDescription = description;
            UUId = Guid.NewGuid();
            RegisterTrace = true;
            CanBeKilled = true;
            Trace = new StringBuilder();
            Errtrace = "";
        }

        #region Properties

        public string CommandName { get; private set; }

        public string Command { get; private set; }

        public string CommandDescription { get; private set; }

        public Guid UUId { get; private set; }

        /// <summary>
        /// Folder the command runs in; the current workspace when empty
        /// </summary>
        public string WorkingPath { get; set; }

        public OutputWindowPane OutputPane { get; set; }

        public ErrorListProvider ErrorListPvd { get; set; }

        public string Category { get; set; }

        public bool IsModal { get; set; }

        public bool EnableRestart { get; set; }

        public bool CanBeKilled { get; set; }

        public bool RegisterTrace { get; set; }

        public bool SilentError { get; set; }

        public cmdEnvironment ExecEnvironment { get; set; }

        /// <summary>
        /// Everything the command printed
        /// </summary>
        public StringBuilder Trace { get; private set; }

        /// <summary>
        /// What the command printed on its error output
        /// </summary>
        public string ErrorOutput
        {
            get { return _errors.ToString(); }
        }

        public string Errtrace { get; set; }

        public int ExitCode { get; set; }

        public long SpentElapseTime { get; internal set; }

        public string Summary
        {
            get
            {
                var summary = new StringBuilder();
                summary.AppendLine(CommandDescription);
                summary.AppendLine("Command: " + Command);
                summary.AppendLine("Exit code: " + ExitCode);
                summary.AppendLine(Trace.ToString());
                if (_errors.Length > 0)
                {
                    summary.AppendLine("Errors:");
                    summary.AppendLine(_errors.ToString());
                }
                return summary.ToString();
            }
        }

        #endregion

        /// <summary>
        /// The same command, not yet run
        /// </summary>
        public IDosCommand Clone()
        {
            var clone = (CatDosCommand)MemberwiseClone();
            clone.UUId = Guid.NewGuid();
            clone.Trace = new StringBuilder();
            clone._errors = new StringBuilder();
            clone.Errtrace = "";
            clone.ExitCode = 0;
            clone.SpentElapseTime = 0;
            return clone;
        }

        /// <summary>
        /// Keeps a line the command printed in its trace, whatever its handlers do with it
        /// (the output and error lines come on two threads)
        /// </summary>
        internal void AddToTrace(string line, bool error)
        {
            lock (Trace)
            {
                Trace.AppendLine(line);
                if (!error) return;
                _errors.AppendLine(line);
                Errtrace += line + Environment.NewLine;
            }
        }

        /// <summary>
        /// A line of the output, shown in the output pane
        /// </summary>
        public virtual void Process_OutputDataReceived(object sendingprocess, DataReceivedEventArgs outline)
        {
            if (outline == null || outline.Data == null) return;
            OutputPane?.OutputString(outline.Data + Environment.NewLine);
        }

        public virtual void Process_ErrorDataReceived(object sendingprocess, DataReceivedEventArgs outline)
        {
            if (outline == null || outline.Data == null) return;
            OutputPane?.OutputString(outline.Data + Environment.NewLine);
        }
    }
}
