using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSViewBase.TaskView;
using Thread = System.Threading.Thread;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// Runs the commands of the workspace tools in the TCK environment, now or in a queue
    /// </summary>
    public class CatToolServices
    {
        /// <summary>
        /// This is the single instance that every static helper below reads its state from.
        /// </summary>
        private static readonly CatToolServices _instance = new CatToolServices();

        private readonly BlockingCollection<IDosCommand> _queue = new BlockingCollection<IDosCommand>();
        private Thread _worker;

        public static CatToolServices Instance
        {
            get { return _instance; }
        }

        public static int DebugMode { get; set; }

        /// <summary>
        /// Sub-folder of ToolsData for this Visual Studio: Visual Studio 2010 has its own, every later version
        /// reads the .vcxproj format of Visual Studio 2012 that the project engine writes
        /// </summary>
        public static string VisualVersion
        {
            get
            {
                // Example: Version "10.0" gives VisualStudio2010, while "11.0" or "17.0" gives
                // VisualStudio2012. With no service provider the result is also VisualStudio2012.
                var dte = Instance.ServiceProvider == null ? null : Instance.ServiceProvider.GetService(typeof(DTE)) as DTE;
                return dte != null && dte.Version.StartsWith("10.", StringComparison.Ordinal) ? "VisualStudio2010" : "VisualStudio2012";
            }
        }

        public static CatCurrentAction ActionMngr
        {
            get { return CatwsViewTools.CurActionDlg; }
        }

        /// <summary>
        /// Path relative to the current workspace (Framework\Module.m\...); other paths are left as they are
        /// </summary>
        public static string FromFullPathToRelative(string fullPath)
        {
            string workspace = Instance.CurrentWorkspacePath;
            if (string.IsNullOrEmpty(workspace) || fullPath == null) return fullPath;
            // Example: a workspace of C:\ws or C:\ws\ gives the root C:\ws\. Then
            // C:\ws\Fw\M.m\a.cpp becomes Fw\M.m\a.cpp, while C:\ws2\a.cpp does not match. The
            // comparison ignores case.
            string root = workspace.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? fullPath.Substring(root.Length) : fullPath;
        }

        /// <summary>
        /// A compiler or linker diagnostic (path(line) : error|warning|fatal error ...: text, or tool : ... when it
        /// names no line) becomes a task of the error list, errors are counted; other lines are left alone
        /// </summary>
        public static void ParseCompilLine(string line, ref int countErrors, CatDosCommand cmd)
        {
            if (string.IsNullOrEmpty(line)) return;
            string lowerline = line.ToLowerInvariant();
            // The line is lowercased, so case does not matter. The earliest keyword found decides
            // where the path ends.
            int keyword = new[] { ": error ", ": warning ", ": fatal error " }.Select(k => lowerline.IndexOf(k, StringComparison.Ordinal))
                                                                              .Where(i => i >= 0).DefaultIfEmpty(-1).Min();
            if (keyword < 0) return;

            // the path may hold parentheses itself (Program Files (x86)): it ends at the (line) before the keyword;
            // without (line) (LINK : fatal error ...), the path is the text before the keyword, at line 1
            int close = line.LastIndexOf(")", keyword, StringComparison.Ordinal);
            int open = close < 0 ? -1 : line.LastIndexOf("(", close, StringComparison.Ordinal);
            if (open < 0) close = keyword;

            string path = open < 0 ? line.Substring(0, keyword).Trim() : line.Substring(0, open);
            int lineNumber;
            if (open < 0 || !int.TryParse(line.Substring(open + 1, close - open - 1), out lineNumber)) lineNumber = 1;

            var severity = vsTaskPriority.vsTaskPriorityHigh;
            // Only warnings get low priority and escape the error count. Errors and fatal errors
            // are counted.
            if (lowerline.IndexOf(": warning", StringComparison.Ordinal) > 0)
                severity = vsTaskPriority.vsTaskPriorityLow;
            else
                countErrors++;

            cmd.OutputPane.OutputTaskItemString(line, severity, "BuildCompile", vsTaskIcon.vsTaskIconCompile,
                                                path, lineNumber, line.Substring(close + 1).TrimStart(' ', ':'), true);
        }

        /// <summary>
        /// The prerequisite workspaces that mkGetPreq -p recorded in the workspace (its Install_config file)
        /// </summary>
        public static List<string> ReadPrereqFile(string workspacePath)
        {
            var prereqs = new List<string>();
            if (string.IsNullOrEmpty(workspacePath) || !Directory.Exists(workspacePath)) return prereqs;
            // Only one file is read, the first one GetFiles returns.
            string file = Directory.GetFiles(workspacePath, "Install_config_*").FirstOrDefault();
            if (file == null) return prereqs;
            foreach (string line in File.ReadAllLines(file))
                prereqs.AddRange(line.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0));
            return prereqs;
        }

        /// <summary>
        /// A new file name in the temporary folder
        /// </summary>
        public static string GetTempFile(string prefix)
        {
            return Path.Combine(Path.GetTempPath(), prefix + "_" + Guid.NewGuid().ToString("N") + ".tmp");
        }

        public IServiceProvider ServiceProvider { get; set; }

        public string CurrentWorkspacePath { get; set; }

        public string WorkspaceName { get; set; }

        /// <summary>
        /// Workspace whose prerequisites the editor helpers search: the current one
        /// </summary>
        public string TempWorkspacePath
        {
            get { return CurrentWorkspacePath; }
        }

        /// <summary>
        /// Start information of the Windows command processor, in the current workspace
        /// </summary>
        public ProcessStartInfo PsiInit
        {
            get
            {
                // If ComSpec is unset, "cmd" is taken from the search path.
                return new ProcessStartInfo(System.Environment.GetEnvironmentVariable("ComSpec") ?? "cmd")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WorkingDirectory = CurrentWorkspacePath ?? ""
                };
            }
        }

        /// <summary>
        /// Environment the commands run with: the one tck_init / tck_profile left, with the user's variables;
        /// null until one ran
        /// </summary>
        public Dictionary<string, string> afterChangeDictionary { get; set; }

        /// <summary>
        /// The environment the commands run with as NAME=VALUE lines
        /// </summary>
        public string BuildEnv
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var pair in CurrentEnvironment())
                    sb.AppendLine(pair.Key + "=" + pair.Value);
                return sb.ToString();
            }
        }

        public string CustomSolution { get; set; }

        public bool DisableRuntime { get; set; }

        /// <summary>
        /// The task list tool window
        /// </summary>
        public Window QueueCmdWnd
        {
            get
            {
                var dte = (DTE2)ServiceProvider.GetService(typeof(DTE));
                var shell = (IVsUIShell)ServiceProvider.GetService(typeof(IVsUIShell));
                IVsWindowFrame frame;
                Guid guid = typeof(CatQueueCmdsPane).GUID;
                // CTW_fForceCreate creates the tool window if it does not exist yet.
                if (shell.FindToolWindow((uint)__VSCREATETOOLWIN.CTW_fForceCreate, ref guid, out frame) != VSConstants.S_OK)
                    return null;
                // DTE finds a tool window by its braced, upper-case GUID string.
                return dte.Windows.Item("{" + guid.ToString().ToUpperInvariant() + "}");
            }
        }

        /// <summary>
        /// Commands the user cancelled: not run when their turn comes, stopped when running and they can be killed
        /// </summary>
        public List<Guid> CancelList { get; } = new List<Guid>();

        /// <summary>
        /// Value of a variable of the environment the commands run with (the process environment until
        /// tck_init or tck_profile ran)
        /// </summary>
        public string GetEnvValue(string name)
        {
            string value;
            return CurrentEnvironment().TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// Runs the command now and gives its exit code
        /// </summary>
        public int ExecuteDosCommand(CatDosCommand cmd)
        {
            // The command runs on the caller's thread, but it sends the same queued event as a
            // queued command so the task list tracks it alike.
            IDEEventManager.Instance().SendEvent(new IDEEventArgs(cmd, cmdStatus.cmdQueued, stepStatus.stepNone, ""));
            Run(cmd);
            return cmd.ExitCode;
        }

        /// <summary>
        /// Queues the command; one worker runs the queue in order
        /// </summary>
        public void AddInQueueDosCmd(IDosCommand cmd)
        {
            IDEEventManager.Instance().SendEvent(new IDEEventArgs(cmd, cmdStatus.cmdQueued, stepStatus.stepNone, ""));
            // The lock ensures a single worker is started even if two callers queue the first
            // command at once. The worker is a background thread and never ends, since adding is
            // never completed.
            lock (_queue)
            {
                if (_worker == null)
                {
                    _worker = new Thread(RunQueue) { IsBackground = true, Name = "CatToolServices queue" };
                    _worker.Start();
                }
            }
            _queue.Add(cmd);
        }

        /// <summary>
        /// Runs tck_init and keeps the environment it leaves
        /// </summary>
        /// <param name="tckName">obsolete, kept for the callers</param>
        /// <param name="silent">not shown in the task list, errors not displayed</param>
        public void TckInit(string tckName, bool silent = false)
        {
            // "&& set" prints the environment only when tck_init succeeds. The trace then holds
            // NAME=VALUE lines.
            LoadEnvironment(new CatDosCommand("TCK", "call tck_init && set", "TCK initialization")
            {
                RegisterTrace = !silent,
                SilentError = silent
            });
        }

        /// <summary>
        /// Runs tck_profile for the tool level and keeps the environment it leaves
        /// </summary>
        public void TckProfile(string tool)
        {
            // The tool level is appended unquoted to the command line.
            LoadEnvironment(new CatDosCommand("TCK", "call tck_profile " + tool + " && set", "TCK profile " + tool));
        }

        /// <summary>
        /// What tck_list prints: the tool levels, one a line; nothing when it fails
        /// </summary>
        public string TckList(string options)
        {
            var cmd = new CatDosCommand("TCK", "tck_list" + options, "TCK list") { RegisterTrace = false };
            // A failed tck_list gives an empty string, not its partial output.
            return ExecuteDosCommand(cmd) == 0 ? cmd.Trace.ToString() : "";
        }

        /// <summary>
        /// The environment that NAME=VALUE lines give, a later line overwriting an earlier one
        /// </summary>
        public Dictionary<string, string> OverWriteEnvironment(string env)
        {
            // Keys ignore case, as Windows variable names do. The key is trimmed but the value is
            // kept as is: "Path=C:\a " stores "C:\a ".
            var dictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var reader = new StringReader(env ?? ""))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int equal = line.IndexOf('=');
                    // Lines without "=" and lines starting with "=" are skipped.
                    if (equal <= 0) continue;
                    dictionary[line.Substring(0, equal).Trim()] = line.Substring(equal + 1);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Runs mkenv in the current workspace, unless the runtime is disabled
        /// </summary>
        public void CreateRuntimeEnvironment()
        {
            if (DisableRuntime) return;
            ExecuteDosCommand(new CatDosCommand("Mkmk", "mkenv", "Runtime environment")
            {
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk"),
                Category = "MKMK"
            });
        }

        private Dictionary<string, string> CurrentEnvironment()
        {
            // This returns the stored dictionary itself. The process environment is read anew on
            // each call.
            if (afterChangeDictionary != null) return afterChangeDictionary;
            var process = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (System.Collections.DictionaryEntry entry in System.Environment.GetEnvironmentVariables())
                process[(string)entry.Key] = (string)entry.Value;
            return process;
        }

        private void LoadEnvironment(CatDosCommand cmd)
        {
            // A failed run keeps the environment from before.
            if (ExecuteDosCommand(cmd) != 0) return;
            afterChangeDictionary = OverWriteEnvironment(cmd.Trace.ToString());
        }

        private void RunQueue()
        {
            foreach (IDosCommand cmd in _queue.GetConsumingEnumerable())
            {
                try
                {
                    // Only CatDosCommand runs. Any other IDosCommand throws here, is mailed, and
                    // the worker goes on to the next command.
                    Run((CatDosCommand)cmd);
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex, cmd.Command);
                }
            }
        }

        /// <summary>
        /// Runs the command through the command processor, its lines going to the command as they come
        /// </summary>
        private void Run(CatDosCommand cmd)
        {
            // the task list told it was cancelled when it was
            if (IsCancelled(cmd)) return;
            // A command cancelled before its turn sends no running or ended event.
            IDEEventManager.Instance().SendEvent(new IDEEventArgs(cmd, cmdStatus.cmdRunning, stepStatus.stepNone, ""));

            ProcessStartInfo psi = PsiInit;
            // /c makes the command processor exit when the command ends, so its exit code is the
            // command's.
            psi.Arguments = "/c " + cmd.Command;
            if (!string.IsNullOrEmpty(cmd.WorkingPath)) psi.WorkingDirectory = cmd.WorkingPath;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            // Only CmdDosEnv commands get the TCK environment, and it replaces the inherited one
            // entirely. Others inherit the Visual Studio process environment.
            if (cmd.ExecEnvironment == cmdEnvironment.CmdDosEnv && afterChangeDictionary != null)
            {
                psi.EnvironmentVariables.Clear();
                foreach (var pair in afterChangeDictionary)
                    psi.EnvironmentVariables[pair.Key] = pair.Value;
            }

            var watch = Stopwatch.StartNew();
            bool killed = false;
            // not disposed: a process the command left running may still end the outputs after the command
            var outputsEnded = new CountdownEvent(2);
            using (var process = new System.Diagnostics.Process { StartInfo = psi })
            {
                // A null line marks the end of a stream, so the two outputs together signal the
                // countdown twice.
                process.OutputDataReceived += (sender, e) => Received(cmd, e.Data, false, outputsEnded);
                process.ErrorDataReceived += (sender, e) => Received(cmd, e.Data, true, outputsEnded);
                process.OutputDataReceived += cmd.Process_OutputDataReceived;
                process.ErrorDataReceived += cmd.Process_ErrorDataReceived;
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                try
                {
                    // Cancellation is checked every 200 ms. After Kill the loop keeps waiting
                    // until the process has exited.
                    while (!process.WaitForExit(200))
                    {
                        if (!cmd.CanBeKilled || !IsCancelled(cmd)) continue;
                        process.Kill();
                        killed = true;
                    }
                    cmd.ExitCode = process.ExitCode;
                    // the last lines are still on their way; a process the command left running may keep the
                    // outputs open, so their end is not waited for ever
                    outputsEnded.Wait(5000);
                }
                catch (InvalidOperationException)
                {
                    // the command closed the process itself (too many errors)
                    cmd.ExitCode = -1;
                }
            }
            // The time includes up to 5 s spent waiting for the last output lines.
            cmd.SpentElapseTime = watch.ElapsedMilliseconds;

            // A killed command is reported cancelled. A command that failed is still reported
            // ended.
            IDEEventManager.Instance().SendEvent(new IDEEventArgs(cmd, killed ? cmdStatus.cmdCancelled : cmdStatus.cmdEnded,
                                                                  killed ? stepStatus.stepCanceled : stepStatus.stepNone, ""));
        }

        /// <summary>
        /// A line of the command is kept in its trace; the end of an output is counted
        /// </summary>
        private static void Received(CatDosCommand cmd, string line, bool error, CountdownEvent outputsEnded)
        {
            // The IsSet check keeps an extra end signal from throwing once the count is zero.
            if (line != null)
                cmd.AddToTrace(line, error);
            else if (!outputsEnded.IsSet)
                outputsEnded.Signal();
        }

        private bool IsCancelled(IDosCommand cmd)
        {
            // Readers of CancelList lock the list itself.
            lock (CancelList)
            {
                return CancelList.Contains(cmd.UUId);
            }
        }
    }
}
