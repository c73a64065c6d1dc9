using System;
using System.Collections.Generic;
using System.Diagnostics;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSInterop;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// Runs the commands of the workspace tools in the TCK environment, now or in a queue
    /// </summary>
    public class CatToolServices
    {
        private const string Core = "Core: command execution, TCK environment and events (CatDosCommand, CatToolServices, CATWSInterop)";
        private static readonly CatToolServices _instance = new CatToolServices();

        public static CatToolServices Instance
        {
            get { return _instance; }
        }

        public static int DebugMode { get; set; }

        public static string VisualVersion
        {
            get { throw new NotImplementedException(Core); }
        }

        public static CatCurrentAction ActionMngr
        {
            get { return CatwsViewTools.CurActionDlg; }
        }

        public static string FromFullPathToRelative(string fullPath)
        {
            throw new NotImplementedException(Core);
        }

        public static void ParseCompilLine(string line, ref int countErrors, CatDosCommand cmd)
        {
            throw new NotImplementedException(Core);
        }

        public static List<string> ReadPrereqFile(string workspacePath)
        {
            throw new NotImplementedException(Core);
        }

        public static string GetTempFile(string prefix)
        {
            throw new NotImplementedException(Core);
        }

        public IServiceProvider ServiceProvider { get; set; }

        public string CurrentWorkspacePath { get; set; }

        public string WorkspaceName { get; set; }

        public string TempWorkspacePath
        {
            get { throw new NotImplementedException(Core); }
        }

        public ProcessStartInfo PsiInit
        {
            get { throw new NotImplementedException(Core); }
        }

        public Dictionary<string, string> afterChangeDictionary { get; set; }

        public string BuildEnv
        {
            get { throw new NotImplementedException(Core); }
        }

        public string CustomSolution { get; set; }

        public bool DisableRuntime { get; set; }

        public EnvDTE.Window QueueCmdWnd
        {
            get { throw new NotImplementedException(Core); }
        }

        public List<Guid> CancelList { get; } = new List<Guid>();

        public string GetEnvValue(string name)
        {
            throw new NotImplementedException(Core);
        }

        public int ExecuteDosCommand(CatDosCommand cmd)
        {
            throw new NotImplementedException(Core);
        }

        public void AddInQueueDosCmd(IDosCommand cmd)
        {
            throw new NotImplementedException(Core);
        }

        public void TckInit(string tckName, bool silent = false)
        {
            throw new NotImplementedException(Core);
        }

        public void TckProfile(string tool)
        {
            throw new NotImplementedException(Core);
        }

        public string TckList(string options)
        {
            throw new NotImplementedException(Core);
        }

        public Dictionary<string, string> OverWriteEnvironment(string env)
        {
            throw new NotImplementedException(Core);
        }

        public void CreateRuntimeEnvironment()
        {
            throw new NotImplementedException(Core);
        }
    }
}
