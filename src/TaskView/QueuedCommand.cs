/*
 * Pairs a command with its latest status and derives the tree label and icon from both.
 * ComputeCommandResult adjusts the command's exit code after it has ended; the History branch
 * calls it before building the node and deciding on an error popup, so both see the adjusted code.
 */
using System;
using System.Diagnostics;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase.TaskView
{
    class QueuedCommand
    {
        public string DisplayName
        {
            get
            {
                switch (status)
                {
                    case cmdStatus.cmdQueued:
                    case cmdStatus.cmdRunning:
                    case cmdStatus.cmdOngoing:
                        // The time shown is the clock at the moment of reading, not the time the
                        // command was queued. Debug mode shows the raw command text; otherwise the
                        // description is shown.
                        return CatToolServices.DebugMode > 0
                            ? dosCommand.Command + "[" + DateTime.Now.ToShortTimeString() + "]"
                            : dosCommand.CommandDescription + "[" + DateTime.Now.ToShortTimeString() + "]";
                    case cmdStatus.cmdCancelled:
                    case cmdStatus.cmdEnded:
                        if (CatToolServices.DebugMode > 0)
                        {
                            // Elapsed time is in milliseconds shown with at most one decimal:
                            // 12345 gives "12.3 seconds", and 2000 gives "2 seconds".
                            return string.Format("{0} ({1}) - {2} seconds", dosCommand.Command, dosCommand.ExitCode,
                                string.Format("{0:0.#}", dosCommand.SpentElapseTime/1000.0));
                        }
                        // Outside debug mode the parentheses hold CommandName instead of the exit
                        // code.
                        return string.Format("{0} ({1}) - {2} seconds",
                            dosCommand.CommandDescription, dosCommand.CommandName,
                            string.Format("{0:0.#}", dosCommand.SpentElapseTime/1000.0));
                }
                // Returned for any status not listed above.
                return "????";
            }
        }

        public string Icon
        {
            get
            {
                switch (status)
                {
                    case cmdStatus.cmdCancelled:
                        return "pack://application:,,,/CATWSViewBase;component/Resources/Cancel.png";
                    case cmdStatus.cmdQueued:
                        return "pack://application:,,,/CATWSViewBase;component/Resources/clock_16xMD.png";
                    case cmdStatus.cmdRunning:
                    case cmdStatus.cmdOngoing:
                        return "pack://application:,,,/CATWSViewBase;component/Resources/Run.png";
                    case cmdStatus.cmdEnded:
                        // The success image requires both a zero exit code and an empty Errtrace;
                        // anything else shows the error image.
                        if ((dosCommand.ExitCode==0) && (dosCommand.Errtrace.Length==0))
                            return "pack://application:,,,/CATWSViewBase;component/Resources/complete.png";
                        else
                            return "pack://application:,,,/CATWSViewBase;component/Resources/CriticalError.png";
                }
                return "pack://application:,,,/CATWSViewBase;component/Resources/I_Msg_Info.gif";
            }
        }
        public IDosCommand dosCommand { get; set; }
        public cmdStatus status { get; set; }

        public void ComputeCommandResult()
        {
            // Explorer commands always count as successful, whatever their real exit code.
            if (dosCommand.Command.StartsWith("Explorer"))
                dosCommand.ExitCode = 0;

            // Logs the exit code before the adjustments below change it.
            Trace.WriteLine("cmd:" + dosCommand.Command + "\t result:" + dosCommand.ExitCode);

            // workaround (moche)
            if (dosCommand.Command.ToLower().StartsWith(" mkodtjobs"))
                dosCommand.ExitCode = 0;
            // The prefix check ignores case and excludes mkrun. Any error output that is not only
            // spaces forces -3: "MKMK" with error output " x" becomes -3, and an "mkrun" command
            // is left as it is.
            if (dosCommand.Command.ToLower().StartsWith("mk") && !dosCommand.Command.ToLower().StartsWith("mkrun") &&
                (dosCommand.ErrorOutput.Trim(' ').Length > 0))
                dosCommand.ExitCode = -3;
            // This check is case-sensitive and does not trim. Error output "  " passes the check
            // above as empty after trimming, but it is longer than one character here, so it still
            // becomes -3.
            if (dosCommand.Command.StartsWith("mkCheckSource") && dosCommand.ErrorOutput.Length > 1) // vieux CheckSource rend 0 mais affiche des msg d'erreur
                dosCommand.ExitCode = -3;

            if (dosCommand.Command.StartsWith("mkscc") && dosCommand.ErrorOutput.Length > 1) // vieux scc rend 0 mais affiche des msg d'erreur
                dosCommand.ExitCode = -3;

            // The mkGet prefix also covers mkGetPreq, which DisplayErrorIfNeeded treats specially
            // when its exit code is nonzero.
            if (dosCommand.Command.StartsWith("mkGet") && dosCommand.ErrorOutput.Length > 1) // vieux Check**** rend 0 mais affiche des msg d'erreur
                dosCommand.ExitCode = -3;
        }
    }
}
