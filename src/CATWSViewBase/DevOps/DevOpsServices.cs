/*
 * Runs a set of remote-environment commands through the workspace's command runner and follows
 * their progress by watching the log file each command writes under the workspace's
 * ToolsData\mkBrdDevEnv folder. Each command method starts a background task that builds a quoted
 * command line and registers a log watcher for that command before running it. Each change to the
 * log is parsed by fsw_Created into step entries on the current workspace and into step or finish
 * events for the IDE. The class also lazily creates and shares three static view models, persists
 * connection and deploy settings in two small key=value text files, and builds a tray icon whose
 * menu items run IDE commands.
 */
using System;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSInterop;

using System.Windows.Forms;
using QuavaNex.VisualStudio.Common.Infrastructure.CommandLine;
using System.Threading.Tasks;
using System.IO;
using QuavaNex.VisualStudio.IDE.Business.Shell.Model;
using QuavaNex.VisualStudio.IDE.Application.Shell.ViewModels;
using QuavaNex.VisualStudio.IDE.Application.Shell.Services;
using QuavaNex.VisualStudio.IDE.Application.Shell.Views;
using QuavaNex.VisualStudio.IDE.Business.Shell.Services;
using Microsoft.VisualStudio.Shell;
using QuavaNex.VisualStudio.CATWSDialog;
using Utils = QuavaNex.VisualStudio.CATWSDialog.Utils;
using Microsoft.VisualStudio.Shell.Interop;
using QuavaNex.VisualStudio.IDE.Business.Shell.Repositories;
using QuavaNex.VisualStudio.Common.Application.Services.Interfaces;
using QuavaNex.VisualStudio.Common.Application.Package;
using QuavaNex.VisualStudio.IDE.Application.Shell.PackageCommands;
namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// Stateless apart from its static fields, so every member is shared by all callers in the
    /// process.
    /// </summary>
    public class DevOpsServices
    {
        
        /// <summary>
        /// Created on first read of DevOpsNewModel from the manager model's workspace plus the
        /// saved settings; it stays null while no workspace is open.
        /// </summary>
        private static DeclareDevOpsViewModel     _devOpsNewModel;
        /// <summary>
        /// Bound to the workspace that was current when it was built; UpdateDevOpsModels replaces
        /// it when another workspace is used.
        /// </summary>
        private static DevOpsMngrViewModel        _devOpsMngrViewModel;
		/// <summary>
		/// Built from the manager model's workspace with an empty second argument the first time
		/// DevOpsdeployViewModel is read.
		/// </summary>
		private static DeployDevOpsViewModel      _DevOpsdeployViewModel;
        /// <summary>
        /// Holds the single tray icon made by InitializeDevOpsNotifier; it is null until that
        /// method runs.
        /// </summary>
        public  static NotifyIcon                 m_DevOpsNotifyIcon;
        /// <summary>
        /// Setting this property replaces the shared instance that every later reader gets.
        /// </summary>
        public static DeclareDevOpsViewModel DevOpsNewModel
        {
            get
            {
                // SetUpDevOpsNewModel can leave the field null when no workspace is available, so
                // this getter may return null.
                if (_devOpsNewModel == null) SetUpDevOpsNewModel();
                return _devOpsNewModel;
            }
            set { _devOpsNewModel = value; }

        }
        /// <summary>
        /// Same lazy pattern as DevOpsNewModel; the setter lets callers install a model of their
        /// own.
        /// </summary>
        public static DevOpsMngrViewModel DevOpsMngrViewModel
        {
            get
            {
                // When no workspace is current, SetUpDevOpsMngrViewModel assigns nothing and the
                // getter returns the previous value, which can be null.
                if (_devOpsMngrViewModel == null) SetUpDevOpsMngrViewModel();
                return DevOpsServices._devOpsMngrViewModel;
            }
            set { _devOpsMngrViewModel = value; }

        }
		/// <summary>
		/// This model depends on the manager model, because its workspace is taken from
		/// DevOpsMngrViewModel.
		/// </summary>
		public static DeployDevOpsViewModel DevOpsdeployViewModel
        {
            get
            {
                // Reading DevOpsMngrViewModel here may itself build the manager model first.
                if (_DevOpsdeployViewModel == null)
                    _DevOpsdeployViewModel = new DeployDevOpsViewModel(DevOpsMngrViewModel._workspace,"");
                return _DevOpsdeployViewModel;
            }
            set { _DevOpsdeployViewModel = value; }

        }

        /// <summary>
        /// Makes one command-line argument out of a value that may contain spaces or quotes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null becomes an empty quoted argument, and each inner quote gets a backslash; for
            // example, ab"c becomes "ab\"c".
            return "\"" + (value ?? "").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// The user name and password are added to the command line only when they are non-empty,
        /// so the defaults leave both switches out.
        /// </summary>
        public static Task<CommandLineResult> mkBrdGetSlvDevEnv(string UnixMachineName, string userName = "", string userPass = "")
        {
           return Task.Factory.StartNew(() =>
           {
               // The workspace path is read inside the task, so it reflects the workspace that is
               // current when the task runs, not when the method was called.
               string cmdLine = string.Format("mkBrdGetSlvDevEnv -W {0} -VMType VMUnix -VMName {1}", QuoteArgument(CatToolServices.Instance.CurrentWorkspacePath), QuoteArgument(UnixMachineName));
               // Each optional switch is appended with a leading space so that it follows the base
               // command line.
               if (! String.IsNullOrEmpty(userName))   cmdLine += " -userName " + QuoteArgument(userName);
               if (!String.IsNullOrEmpty(userPass))    cmdLine += " -userPassword " + QuoteArgument(userPass);
               // Each command method builds the same kind of command object: user-context
               // execution, output sent to the DevOps build pane, and no restart.
               CatDosCommand command = new CatDosCommand("DevOps", cmdLine, "Configure environment") {  ExecEnvironment = cmdEnvironment.EXEC_USER_CONTEXT,
                                                                                                        OutputPane     = CatwsViewTools.Instance().GetBuildOutputPane("DevOps"),
                                                                                                        CanBeRestarted = false };
               // The watcher is registered and any previous log with this name is deleted before
               // the command starts, so the first lines it writes raise a Created event and the
               // progress state starts fresh.
               TraceDevOpsLog(command, "mkBrdGetSlvDevEnv" , true);
               // The command runs synchronously inside the background task, and its trace and
               // error text are copied into the result the task returns.
               return new CommandLineResult(CatToolServices.Instance.ExecuteDosCommand(command)) { Activity = command.Trace.ToString(), Error = command.Errtrace };

           }
           );
        }
        /// <summary>
        /// The workspace path is passed in by the caller rather than read from the current
        /// workspace, unlike the other command methods.
        /// </summary>
        public static Task<CommandLineResult> mkBrdSetSlvStartSession(string workspacePath, string prereqPaths, string packagingPath , string ServiceName)
        {
            return Task.Factory.StartNew(() =>
            {
                // All four values are quoted, so paths with spaces stay single arguments.
                string cmdLine = string.Format("mkBrdSetSlvStartSession -W {0} -Wpreq {1} -Wpackaging {2} -service {3}", QuoteArgument(workspacePath), QuoteArgument(prereqPaths), QuoteArgument(packagingPath), QuoteArgument(ServiceName));
                CatDosCommand command = new CatDosCommand("DevOps", cmdLine, "Save DevOps environment")
                                                { ExecEnvironment   = cmdEnvironment.EXEC_USER_CONTEXT,
                                                  OutputPane        = CatwsViewTools.Instance().GetBuildOutputPane("DevOps"),
                                                  CanBeRestarted    = false };
                TraceDevOpsLog(command, "mkBrdSetSlvStartSession" , true);
                return new CommandLineResult(CatToolServices.Instance.ExecuteDosCommand(command)) { Activity = command.Trace.ToString(), Error = command.Errtrace };
            }
           );
        }
        
        /// <summary>
        /// Pushes code for the current workspace; the given paths are passed as one quoted -p
        /// argument.
        /// </summary>
        public static Task<CommandLineResult> mkBrdSlvUpdateCode(string prereqPaths)
        {
            return Task.Factory.StartNew(() =>
            {
                string cmdLine= string.Format("mkBrdSlvUpdateCode -W {0} -p {1}", QuoteArgument(CatToolServices.Instance.CurrentWorkspacePath), QuoteArgument(prereqPaths));
                CatDosCommand command = new CatDosCommand("DevOps", cmdLine ,"UpdateCode") { ExecEnvironment = cmdEnvironment.EXEC_USER_CONTEXT,
                                                                                             OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("DevOps"),
                                                                                             CanBeRestarted = false };
                TraceDevOpsLog(command, "mkBrdSlvUpdateCode" , true);
                return new CommandLineResult(CatToolServices.Instance.ExecuteDosCommand(command)) { Activity = command.Trace.ToString(), Error = command.Errtrace };
            }
           );

        }
        /// <summary>
        /// The option text is placed after the workspace argument without quoting, so a caller can
        /// pass several switches at once; the default empty string leaves a trailing space.
        /// </summary>
        public static Task<CommandLineResult> mkBrdSlvValidate(string option= "")
        {
            return Task.Factory.StartNew(() =>
            {
                // Only the workspace path is quoted here.
                string cmdLine = string.Format("mkBrdSlvValidate -W {0} {1}", QuoteArgument(CatToolServices.Instance.CurrentWorkspacePath), option);
                CatDosCommand command = new CatDosCommand("DevOps", cmdLine, "Validate") { ExecEnvironment = cmdEnvironment.EXEC_USER_CONTEXT,
                                                                                           OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("DevOps"),
                                                                                           CanBeRestarted = false };
                TraceDevOpsLog(command, "mkBrdSlvValidate" , true);
                return new CommandLineResult(CatToolServices.Instance.ExecuteDosCommand(command)) { Activity = command.Trace.ToString(), Error = command.Errtrace };
            }
           );

        }
        /// <summary>
        /// The log name mkBrdInitUploadRtv has no entry in GetNlsId, so its progress is titled with
        /// the generic "DevOps" label.
        /// </summary>
        public static Task<CommandLineResult> mkBrdInitUploadRtv(string serviceName, string osName, string packagingPath, string tmpFile)
        {
            return Task.Factory.StartNew(() =>
            {
                // The OS name is inserted verbatim, while the other three values are quoted.
                string cmdLine = string.Format("mkBrdInitUploadRtv -service {0} -OS {1} -packaging {2} -outputFileName {3}", QuoteArgument(serviceName), osName, QuoteArgument(packagingPath), QuoteArgument(tmpFile));
                CatDosCommand command = new CatDosCommand("DevOps", cmdLine, "Init Upload") { ExecEnvironment = cmdEnvironment.EXEC_USER_CONTEXT,
                                                                                              OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("DevOps"),
                                                                                              CanBeRestarted = false };
                TraceDevOpsLog(command, "mkBrdInitUploadRtv" , true);
                return new CommandLineResult(CatToolServices.Instance.ExecuteDosCommand(command)) { Activity = command.Trace.ToString(), Error = command.Errtrace };
            }
           );
        }
        /// <summary>
        /// Takes the output file of the init-upload step as its -i input, so it is run after
        /// mkBrdInitUploadRtv has produced that file.
        /// </summary>
        public static Task<CommandLineResult> mkBrdGenUploadRtv(string initUploadFile, string tmpFile)
        {
            return Task.Factory.StartNew(() =>
            {
                // The output file name is quoted like the input file and the current workspace
                // path.
                string cmdLine = string.Format("mkBrdGenUploadRtv -i {0} -W {1} -outputFileName {2}", QuoteArgument(initUploadFile),  QuoteArgument(CatToolServices.Instance.CurrentWorkspacePath), QuoteArgument(tmpFile));
                CatDosCommand command = new CatDosCommand("DevOps", cmdLine , "Gen Upload") { ExecEnvironment = cmdEnvironment.EXEC_USER_CONTEXT,
                                                                                              OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("DevOps"),
                                                                                              CanBeRestarted = false };
                TraceDevOpsLog(command, "mkBrdGenUploadRtv" , true);
                return new CommandLineResult(CatToolServices.Instance.ExecuteDosCommand(command)) { Activity = command.Trace.ToString(), Error = command.Errtrace };
            }
           );
            
        }
        /// <summary>
        /// Like mkBrdInitUploadRtv, this log name falls back to the generic "DevOps" label in
        /// GetNlsId.
        /// </summary>
        public static Task<CommandLineResult> mkBrdDelSlvDevEnv()
        {
            return Task.Factory.StartNew(() =>
            {
                string cmdLine =  string.Format("mkBrdDelSlvDevEnv -W {0}", QuoteArgument(CatToolServices.Instance.CurrentWorkspacePath));
                CatDosCommand command = new CatDosCommand("DevOps", cmdLine , "Remove BRD") { ExecEnvironment = cmdEnvironment.EXEC_USER_CONTEXT,
                                                                                              OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("DevOps"),
                                                                                              CanBeRestarted = false };
                TraceDevOpsLog(command, "mkBrdDelSlvDevEnv" , true);
                return new CommandLineResult(CatToolServices.Instance.ExecuteDosCommand(command)) { Activity = command.Trace.ToString(), Error = command.Errtrace };
            }
           );

        }
        /// <summary>
        /// Starts watching &lt;workspace&gt;\ToolsData\mkBrdDevEnv\&lt;CmdLogFileName&gt;.log for
        /// the given command; cleanData false keeps an existing log, which lets
        /// DisplayRuningDevOpsNodes reattach to a command that is still running.
        /// </summary>
        public static void TraceDevOpsLog(IDosCommand cmd, string CmdLogFileName, bool cleanData)
        {
            // Creating the folder first lets the watcher be built on a path that exists, even for
            // a workspace that has never run a command.
            string toolsDataPath = System.IO.Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", "mkBrdDevEnv");
            if (!System.IO.Directory.Exists(toolsDataPath))
                System.IO.Directory.CreateDirectory(toolsDataPath);
            string logFilePath = System.IO.Path.Combine(toolsDataPath, CmdLogFileName+".log");
            try
            {
                // A failure to delete the old log, for example while another process holds it, is
                // ignored, and watching goes ahead on the existing file.
                if ( cleanData && System.IO.File.Exists(logFilePath))  System.IO.File.Delete(logFilePath);
            }
            catch (Exception) { //no log displayed
            }

            //create the DevOps log files watcher

            DevOpsSystemWatcher fsw = new DevOpsSystemWatcher(cmd, toolsDataPath, CmdLogFileName + ".log");
            //register event handler for DevOps log dat changes
            fsw.Created += new FileSystemEventHandler(fsw_Created);
            // Created and Changed go to the same handler, which re-reads the whole file each time,
            // so a single handler covers both the first write and each later append.
            fsw.Changed += new FileSystemEventHandler(fsw_Created);

            // No events are raised until this is set, which is why it comes after both handlers
            // are attached.
            fsw.EnableRaisingEvents = true;

        }
        /*
         * Take into account changes in the log file
         * Current implementation will be optimized if needed; 
         * The main problem is the number of Dev process called in parallel .
         */
        private static void fsw_Created(object sender, FileSystemEventArgs e) 
        {
            // A delete or rename can raise an event for a file that is gone by the time the
            // handler runs, so there is nothing to read.
            if (!File.Exists(e.FullPath)) return;
            // The sender is the watcher built in TraceDevOpsLog; it carries the command used in
            // the events sent below.
            DevOpsSystemWatcher cmdWatcher = sender as DevOpsSystemWatcher;
            IWorkspaceShell workspaceShell = Package.GetGlobalService(typeof(IWorkspaceShell)) as IWorkspaceShell;
            if (workspaceShell == null) return;

            IWorkspaceService wss = (workspaceShell.CurrentServiceProvider.GetService(typeof(IWorkspaceService))) as IWorkspaceService;
            if (wss == null || wss.CurrentWorkspace == null) return;
            Workspace currentWS = wss.CurrentWorkspace;
            // Progress state is rebuilt when the log is new, when there is none yet, or when it
            // belongs to another command (Id is the log name without .log); otherwise only the
            // step list is cleared, because the loop below re-adds every step from the whole file.
            if( (e.ChangeType == WatcherChangeTypes.Created) ||
                (currentWS.devopsCommandLog == null ) ||
                (currentWS.devopsCommandLog.Id != Path.GetFileNameWithoutExtension(e.FullPath) )
                )
            {
                //Reset state
                currentWS.devopsCommandLog = new DevOpsCommandLog{ Id  = Path.GetFileNameWithoutExtension(e.FullPath),
                                                                 State = ValidationItemState.Running ,
                                                                 Status = ValidationItemStatus.NotRun,
                                                                 Nls = GetNlsId ( Path.GetFileNameWithoutExtension(e.FullPath))
                                                                    
                                                               };
                // DisplayInfo is called with the label from GetNlsId, for example "DevOps Push
                // Code" for mkBrdSlvUpdateCode.log.
                DisplayInfo(currentWS.devopsCommandLog.Nls , "Starting...");
            }
            else 
                currentWS.devopsCommandLog.Steps.Clear();

            // These hold the text and status of the last line parsed, and they are what the step
            // event at the end reports.
            string lastMsg ="";
            stepStatus lastStepStatus = stepStatus.STEP_DONE;
            string[] lines = null;
            try
            {
                // the command may still be writing its log: it is read sharing it with the writer
                using (var sr = new StreamReader(new FileStream(e.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                    lines = sr.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (IOException) { } // read again at its next change
            // Returns here when the file could not be read because of an IOException; the next
            // change event tries again.
            if (lines == null) return;
            try
            {
                // Each line has the form TAG|value; lines are processed in file order, so later
                // steps are appended after earlier ones.
                foreach (var line in lines)
                {
                    var data = line.Trim().Split('|');
                    //START|time 
                    if (data[0] == "START")
                    {
                        // A START line without a second field throws IndexOutOfRangeException,
                        // which the catch below turns into a silent return.
                        currentWS.devopsCommandLog.StartDate = data[1];
                    }
                    //Step
                    else if (data[0] == "NB_STEPS")
                    {
                        // A value that is not an integer throws FormatException and ends this
                        // pass; the step count is used as the denominator in later STEP texts.
                        currentWS.devopsCommandLog.numberOfSteps = Convert.ToInt32(data[1]);
                    }
                    else if (data[0] == "RELEASE")
                    {
                    }
                    else if (data[0] == "STEP")
                    {
                        //STEP|StepNumber| Step description || Error == -1 , Starting = 0, OK == 1 
                        lastMsg = string.Format(" {0} [{1}/{2}]", data[2], Convert.ToInt32(data[1]) + 1, currentWS.devopsCommandLog.numberOfSteps);
                        // The step number in the log is zero-based and is shown one-based:
                        // STEP|0|Copy with NB_STEPS|3 gives " Copy [1/3]". A STEP line is stored
                        // as a successful entry, while the event status sent at the end is
                        // STEP_START.
                        currentWS.devopsCommandLog.Steps.Add(new DevOpsStepItem { State = ValidationItemState.Done, Status = ValidationItemStatus.Success , StepName = lastMsg });
                        lastStepStatus = stepStatus.STEP_START;
                        DisplayInfo(currentWS.devopsCommandLog.Nls,lastMsg);
               
                    }
                    else if (data[0] == "ERROR")
                    {
                       //ERROR|step description
                        lastMsg =data[1] ;
                        // An ERROR line adds a failed entry, and the step event sent at the end
                        // reports STEP_KO, unless a later line overrides the values.
                        currentWS.devopsCommandLog.Steps.Add(new DevOpsStepItem { State = ValidationItemState.Done, Status = ValidationItemStatus.Failure  , StepName = lastMsg});
                        lastStepStatus=stepStatus.STEP_KO; 
                        DisplayInfo(currentWS.devopsCommandLog.Nls,lastMsg);
                    
                    }
                    else if (data[0] == "ENDED")
                    {
                        //ENDED|0(Success)/1 (Error)
                        int lastStepVal =Convert.ToInt32(data[1]) ;
                        // ENDED|0 adds a successful "End." entry; any other number adds a failed
                        // one.
                        currentWS.devopsCommandLog.Steps.Add(new DevOpsStepItem { State = ValidationItemState.Done, Status = (lastStepVal == 0)? ValidationItemStatus.Success : ValidationItemStatus.Failure , StepName = "End." });                            
                        // The value of the ENDED field is what gets stored as the end date.
                        currentWS.devopsCommandLog.EndDate = data[1];
                        // The finished event goes to the IDE only when the sender really is a
                        // DevOpsSystemWatcher.
                        if(cmdWatcher != null)
                            IDEEventManager.Instance().SendEvent(new IDEEventArgs(cmdWatcher.Command, cmdStatus.STATUS_FINISHED, stepStatus.STEP_DONE, ""));
                        if(cmdWatcher != null)
                            cmdWatcher.Dispose(); // the command is over: its log is no longer watched
                        // A non-zero end code pops up an error box titled with the log name.
                        if(lastStepVal !=0)
                            System.Windows.MessageBox.Show("Some errors were detected.", currentWS.devopsCommandLog.Id, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        // Returning here skips the step event and the Dump below, so the finished
                        // event is the last one sent for this command.
                        return;
                    }
                    else
                        System.Diagnostics.Debug.Assert(false, "unknown parameter in devops log");
                }
            }
            catch (IndexOutOfRangeException) { return; } // a line partly written: read again at its next change
            catch (FormatException) { return; }
            
            // Goes to the trace output for diagnostics only.
            System.Diagnostics.Trace.WriteLine("MEssage : \t" + lastMsg);
            
            // One step event per file change, carrying the status and text of the last line
            // parsed, so the IDE shows only the latest step.
            if (cmdWatcher != null)
                IDEEventManager.Instance().SendEvent(new IDEEventArgs(cmdWatcher.Command, cmdStatus.STATUS_STEP, lastStepStatus, lastMsg));

            // Dump runs after each change that does not end the command.
            currentWS.devopsCommandLog.Dump();
        }
        /// <summary>
        /// Maps a log name to its display label; unknown names, such as mkBrdInitUploadRtv or
        /// mkBrdDelSlvDevEnv, get "DevOps".
        /// </summary>
        private static string GetNlsId(string p)
        {
            if (p == "mkBrdGetSlvDevEnv") return "DevOps Create Environment";
            else if (p == "mkBrdSetSlvStartSession") return "DevOps Start Session";
            else if (p == "mkBrdSlvUpdateCode") return "DevOps Push Code";
            else if (p == "mkBrdSlvValidate") return  "DevOps Validate Remote Workspace";
            else if (p == "mkBrdGenUploadRtv") return "DevOps Deploy workspace";

            else return "DevOps";
        }

        /// <summary>
        /// Writes the deploy settings of the current workspace to
        /// ToolsData\mkBrdDevEnv\vs.settings, one key=value line each.
        /// </summary>
        public static void SaveDeployParameters(string CurrentService, string packagingPath)
        {
            string sTckEnv = System.IO.Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", "mkBrdDevEnv");
            if (!System.IO.Directory.Exists(sTckEnv))
                System.IO.Directory.CreateDirectory(sTckEnv);

            string txtFile = System.IO.Path.Combine(sTckEnv, "vs.settings");
            // StreamWriter with a path overwrites the file, so only these two keys remain in it.
            using (StreamWriter sw = new StreamWriter(txtFile))
            {
                sw.WriteLine("DevOpsServiceName=" + CurrentService);
                sw.WriteLine("DevOpsPackPath=" + packagingPath);
            }

        }

        /// <summary>
        /// The ref arguments are changed only for keys found in the file, so callers keep their
        /// defaults when the file or a key is missing.
        /// </summary>
        public static void ReadDeployParameters(ref string CurrentService, ref string packagingPath)
        {
            string sTckEnv = System.IO.Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", "mkBrdDevEnv");
            if (!System.IO.Directory.Exists(sTckEnv))
                System.IO.Directory.CreateDirectory(sTckEnv);

            string txtFile = System.IO.Path.Combine(sTckEnv, "vs.settings");
            // When no settings have been saved yet, the method returns here and the caller's
            // values stay as they are.
            if (!System.IO.File.Exists(txtFile)) return;

            using (StreamReader sr = new StreamReader(txtFile))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    // The substring offsets are the key length plus the '=': "DevOpsServiceName="
                    // is 18 characters and "DevOpsPackPath=" is 15. If a key appears more than
                    // once, the last line wins.
                    if (line.StartsWith("DevOpsServiceName")) CurrentService = line.Substring(18);
                    else if (line.StartsWith("DevOpsPackPath")) packagingPath = line.Substring(15);
                }
            }
        }
        /// <summary>
        /// Updates the three connection keys in the user's TckEnv.txt, keeping every other line, by
        /// writing a temp file and then moving it over the original.
        /// </summary>
        public static void SaveDevOpsParameters(string RemoteComputer, string RemotePort, string account)
        {
            string sTckEnv = CatToolServices.UserSettingsPath("TckEnv.txt");
            // The new content is written to a separate temp file, so the original is replaced only
            // once writing has finished.
            string sTmpName = CatToolServices.GetTempFile("TckInit");

            bool bRemoteComputerSet = false;
            bool bPortSet = false;
            bool bAccountSet = false;
            try
            {
                // A missing settings file gives null, and then only the three keys are written.
                string[] lines = System.IO.File.Exists(sTckEnv) ? System.IO.File.ReadAllLines(sTckEnv) : null;
                using (StreamWriter writer = new StreamWriter(sTmpName))
                {
                    if (lines != null)
                    {
                        foreach (string aLine in lines)
                        {
                            // The first line matching a key is replaced by the new value; later
                            // lines with the same key are dropped because the flag is already set.
                            if (aLine.StartsWith("DevOpsRemoteComputer"))
                            {
                                if (!bRemoteComputerSet)
                                    writer.WriteLine("DevOpsRemoteComputer=" + RemoteComputer);
                                bRemoteComputerSet = true;
                            }
                            else if (aLine.StartsWith("DevOpsRemotePort"))
                            {
                                if (!bPortSet)
                                    writer.WriteLine("DevOpsRemotePort=" + RemotePort);
                                bPortSet = true;
                            }
                            else if (aLine.StartsWith("DevOpsRemoteUser"))
                            {
                                if (!bAccountSet)
                                    writer.WriteLine("DevOpsRemoteUser=" + account);
                                bAccountSet = true;
                            }
                            else
                                writer.WriteLine(aLine);
                        }
                        // The original is deleted here because File.Move throws when the target
                        // exists; it is done while the temp file is still open.
                        System.IO.File.Delete(sTckEnv);
                    }
                    // Any key the old file lacked is appended at the end.
                    if (!bRemoteComputerSet)
                        writer.WriteLine("DevOpsRemoteComputer=" + RemoteComputer);
                    if (!bPortSet)
                        writer.WriteLine("DevOpsRemotePort=" + RemotePort);
                    if (!bAccountSet)
                        writer.WriteLine("DevOpsRemoteUser=" + account);
                    writer.Close();
                }
                // Any exception along the way is caught below and ignored, and the temp file is
                // not cleaned up.
                System.IO.File.Move(sTmpName, sTckEnv);
            }
            catch (Exception)
            {
                // Silently discard any errors (It's not a big deal).
            }

        }
        
        /// <summary>
        /// Reads the values written by SaveDevOpsParameters; each key is matched by prefix, and the
        /// last matching line wins.
        /// </summary>
        public static void ReadDevOpsParameters(ref string RemoteComputer, ref string RemotePort, ref string account)
        {
            string sTckEnv = CatToolServices.UserSettingsPath("TckEnv.txt");

            // A missing file leaves all three ref values unchanged.
            if (!System.IO.File.Exists(sTckEnv)) return;

            using (StreamReader sr = new StreamReader(sTckEnv) )
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    // Offsets equal the key plus '=': "DevOpsRemoteComputer=" is 21 characters,
                    // and "DevOpsRemoteUser=" and "DevOpsRemotePort=" are 17 each.
                    if (line.StartsWith("DevOpsRemoteComputer")) RemoteComputer = line.Substring(21);
                    else if (line.StartsWith("DevOpsRemoteUser")) account = line.Substring(17);
                    else if (line.StartsWith("DevOpsRemotePort")) RemotePort = line.Substring(17);
                }
            }

        }

        //DevOps in Progress !
        public static LogFileInfo IsThereDevOpsRuningOperation()
        {
            // Returns info for the log file in the folder with the latest write time, finished or
            // not; callers check isFinished themselves.
            string toolsDataPath = System.IO.Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", "mkBrdDevEnv");
            if (!Directory.Exists(toolsDataPath)) return null;
            string[] files = System.IO.Directory.GetFiles(toolsDataPath, "*.log", SearchOption.TopDirectoryOnly);
            string MrMostRecent = "";
            // The default DateTime is the minimum value, so any log with a real write time
            // replaces it; on a tie, the first file listed is kept.
            DateTime MostRecent = new DateTime();
            foreach (string file in files)
            {
                DateTime fileDate = File.GetLastWriteTimeUtc(file);
                // UTC write times avoid local-clock shifts when logs are compared.
                if (fileDate > MostRecent)
                {
                    MrMostRecent = file;
                    MostRecent = fileDate;
                }
            }
            // No .log files in the folder means no operation to report.
            if (String.IsNullOrEmpty(MrMostRecent)) return null;
            return DevOpsMngrViewModel.GetLogFileInfo(Path.GetFileNameWithoutExtension(MrMostRecent));

        }

        /// <summary>
        /// Replays the progress of the latest unfinished command into the IDE, then resumes
        /// watching its log without deleting it.
        /// </summary>
        public static void DisplayRuningDevOpsNodes()
        {
            LogFileInfo currentDev = IsThereDevOpsRuningOperation();
            if (currentDev == null) return;
            if (currentDev.isFinished()) return;
            // The log name identifies the command and gives its display label through GetNlsId.
            string cmd = Path.GetFileNameWithoutExtension(currentDev.Path);

            // This command has an empty command line and is never executed; it only identifies the
            // operation in the events below and in the watcher.
            CatDosCommand command = new CatDosCommand("DevOps", "", GetNlsId (cmd))
            {
                ExecEnvironment = cmdEnvironment.EXEC_USER_CONTEXT,
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("DevOps"),
                CanBeRestarted = false
            };
            // The in-progress and started events are sent before any step, so receivers see the
            // operation before its history.
            IDEEventManager.Instance().SendEvent(new IDEEventArgs(command, cmdStatus.STATUS_IN_PROGRESS, stepStatus.STEP_DONE, ""));

            IDEEventManager.Instance().SendEvent(new IDEEventArgs(command, cmdStatus.STATUS_STARTED, stepStatus.STEP_DONE, ""));

            // Each recorded step is sent as done or failed according to its saved status, in
            // history order.
            foreach (var step in currentDev.getStepHistory())
                IDEEventManager.Instance().SendEvent(new IDEEventArgs(command, cmdStatus.STATUS_STEP, step.Item1 == ValidationItemStatus.Success ? stepStatus.STEP_DONE : stepStatus.STEP_KO, step.Item2));
            // cleanData is false so the running command's log is kept, and later changes continue
            // from its full contents.
            TraceDevOpsLog(command, cmd, false);
        }
        /// <summary>
        /// Needs the manager model because the new model is built on the same workspace; without a
        /// workspace, nothing is created.
        /// </summary>
        private static void SetUpDevOpsNewModel()
        {
            // The field is checked directly rather than through the property, so the manager model
            // is built only when it is missing.
            if (_devOpsMngrViewModel == null) SetUpDevOpsMngrViewModel();
            if (_devOpsMngrViewModel != null)
            {
                _devOpsNewModel = new DeclareDevOpsViewModel(_devOpsMngrViewModel._workspace);
                string computer="" , account="";
                // This value stays as the port unless TckEnv.txt holds a DevOpsRemotePort line.
                string port = "6784";
                ReadDevOpsParameters(ref computer, ref port, ref account);
                if (!String.IsNullOrEmpty(computer)) _devOpsNewModel.UnixComputer = computer;
                if (!String.IsNullOrEmpty(account)) _devOpsNewModel.UnixUser = account;
                if (!String.IsNullOrEmpty(port)) _devOpsNewModel.UnixPort = port;

                
                string service = "" , packaging = "";
                // Empty saved values are skipped, so the model keeps its own defaults for them.
                ReadDeployParameters(ref service, ref packaging);
                if (!String.IsNullOrEmpty(service)) _devOpsNewModel.CurrentService = service;
                if (!String.IsNullOrEmpty(packaging)) _devOpsNewModel.packagingPath = packaging;
            }
        }
        /// <summary>
        /// Builds the manager model for the workspace that is current now; without a shell,
        /// provider or workspace, it leaves the field as it was.
        /// </summary>
        private static void SetUpDevOpsMngrViewModel()
        {
            IWorkspaceShell workspaceShell = Package.GetGlobalService(typeof(IWorkspaceShell)) as IWorkspaceShell;
            if (workspaceShell != null && workspaceShell.CurrentServiceProvider != null)
            {
                IWorkspaceService wss = (workspaceShell.CurrentServiceProvider.GetService(typeof(IWorkspaceService))) as IWorkspaceService;
                // The service provider comes from the workspace shell, so the service is looked up
                // per shell rather than globally.
                if (wss == null || wss.CurrentWorkspace == null) return;
                _devOpsMngrViewModel = new DevOpsMngrViewModel(wss.CurrentWorkspace);
            }
        }
        /// <summary>
        /// DevOps notify Icon
        /// </summary>
        public static void InitializeDevOpsNotifier()
        {

            // The icon and its menu are created only once; later calls just reach the Visible
            // assignment below.
            if (m_DevOpsNotifyIcon == null)
            {
                m_DevOpsNotifyIcon = new NotifyIcon
                {
                    Icon = CATWSViewBase.network_center,
                    Text = "3DS DevOps Manager",
                    Visible = true,
                    BalloonTipTitle = "devOps Info server",
                    BalloonTipText = "Click here to manage the DevOps env"
                };
                m_DevOpsNotifyIcon.ContextMenu = new ContextMenu();
                m_DevOpsNotifyIcon.ContextMenu.MenuItems.Add(new MenuItem("Show Window",new System.EventHandler(OnShowDevOpsWnd)));
                m_DevOpsNotifyIcon.ContextMenu.MenuItems.Add(new MenuItem("Push Code",new System.EventHandler(OnPushDevOpsCode)));
                m_DevOpsNotifyIcon.ContextMenu.MenuItems.Add(new MenuItem("Start Build",new System.EventHandler(OnBuildDevOpsCode)));
                m_DevOpsNotifyIcon.ContextMenu.MenuItems.Add(new MenuItem("Start Replay",new System.EventHandler(OnReplayDevOpsCode)));
                m_DevOpsNotifyIcon.ContextMenu.MenuItems.Add(new MenuItem("Deploy Code",new System.EventHandler(OnDeployDevOpsCode)));
                
            }
            // Each call ends with the icon hidden, so other code has to set Visible to show it.
            m_DevOpsNotifyIcon.Visible = false;

        }

        /// <summary>
        /// Each menu handler fetches the IDE automation object and runs one named IDE command with
        /// no arguments.
        /// </summary>
        private static void OnDeployDevOpsCode(object sender, EventArgs e)
        {
            var dte = (EnvDTE80.DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
            dte.ExecuteCommand("Build.DeployDevOps3DS", "");
        }

        private static void OnPushDevOpsCode(object sender, EventArgs e)
        {
            var dte = (EnvDTE80.DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
            dte.ExecuteCommand("Build.PushToDevOpsWs3DS", "");
        }
        private static void OnReplayDevOpsCode(object sender, EventArgs e)
        {
            var dte = (EnvDTE80.DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
            dte.ExecuteCommand("Build.ReplayDevOps3DS", "");
        }
        private static void OnBuildDevOpsCode(object sender, EventArgs e)
        {
            var dte = (EnvDTE80.DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
            dte.ExecuteCommand("Build.BuildDevOpsWs3DS", "");
        }
        private static void OnShowDevOpsWnd(object sender, EventArgs e)
        {
            var dte = (EnvDTE80.DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE));
            dte.ExecuteCommand("Build.ManageDevOpsWS3DS", "");
        }
       
        public static void DisplayInfo(string macroText, string MicroText)
        {
        }
        public static void HideInfo()
        {
        }
        /// <summary>
        /// Rebuilds the manager model first, so that SetUpDevOpsNewModel then creates the
        /// new-environment model on that model's workspace.
        /// </summary>
        public static void UpdateDevOpsModels()
        {
            SetUpDevOpsMngrViewModel();
            SetUpDevOpsNewModel();
        }
    }
}
