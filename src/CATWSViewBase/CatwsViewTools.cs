/*
 * Connects a workspace of framework and module directories to Visual Studio: it opens or creates a
 * per-version solution under ToolsData, generates .vcxproj and .vcxproj.filters files from
 * directory trees with the MSBuild object model, and adds them to "FW_" solution folders with
 * debug executables and IntelliSense include paths. Control runs LoadSolution → OpenSolution →
 * OpenSolutionExplorer on a worker thread → AddIntellisense, and AddToSolution2010 →
 * FwSearch2010/MdSearch2010 → OverwriteProjectAndFilterFiles and PopulateProjectAndFilterFiles,
 * followed by per-project setup. Web modules get a template project linked to their sources. The
 * pieces share the ToolsData\<VisualVersion> layout, the static progress dialog, and MSBuild's
 * global project collection, which is unloaded after each generation so files are reread from
 * disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using QuavaNex.VisualStudio.CATDSProjectEngine2012;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using Microsoft.Build.Construction;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Shell;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using Microsoft.Win32;
using Constants= Microsoft.VisualStudio.Shell.Interop.Constants;
using Thread = System.Threading.Thread;
using Project = EnvDTE.Project;
using ProjectItem = EnvDTE.ProjectItem;
using System.Net.NetworkInformation;
using System.Web;


namespace QuavaNex.VisualStudio.CATWSViewBase
{
    /// <summary>
    /// This class allow to instantiate
    /// global object (Singleton design pattern) for framework environement.
    /// </summary>
    public sealed class CatwsViewTools : IDisposable
    {

        #region Singleton

        /// <summary>
        /// initialize
        /// </summary>
        private static bool _intellisenseToBeUpdated = true;

        /// <summary>
        /// Returns the one instance built by the static initializer below; the runtime runs static
        /// field initialization once, so no locking is needed here.
        /// </summary>
        [DebuggerStepThrough]
        public static CatwsViewTools Instance()
        {
            return  WsViewTools;
        }

        /// <summary>
        /// Captured when the singleton is constructed, that is when the class is first used, so
        /// CatToolServices must already hold its service provider by then; every DTE and shell
        /// lookup in the instance methods and in the static methods (via Instance()) goes through
        /// this field.
        /// </summary>
        private readonly IServiceProvider _serviceProvider = CatToolServices.Instance.ServiceProvider;

        private static readonly CatwsViewTools WsViewTools = new CatwsViewTools();

        /// <summary>
        /// Private so that WsViewTools stays the only instance.
        /// </summary>
        private CatwsViewTools()
        {
        }
        
        #endregion singleton

        ErrorListProvider _errorListProvider;
        /// <summary>
        /// Creates the error list provider on first read and reuses it afterwards; Dispose disposes
        /// it and sets the field back to null, so a read after Dispose builds a new provider.
        /// </summary>
        public ErrorListProvider ErrorListPvd
        {
            get
            {
                if (_errorListProvider == null)
                {
                    _errorListProvider = new ErrorListProvider(_serviceProvider);
                }
                return _errorListProvider;               
            }
        }

        Window _compoWindow;

        /// <summary>
        /// While the component tool window has not been found, each read calls InitComponentWindow
        /// again, so this returns null until that lookup succeeds.
        /// </summary>
        public Window CompoWindow
        {
            get
            {
                if (_compoWindow == null) InitComponentWindow();
                return _compoWindow;
            }
        }

        ComponentView _componentViewer = null;

        /// <summary>
        /// The getter only triggers the window lookup; InitComponentWindow never assigns
        /// _componentViewer, so the value returned is whatever was last passed to the setter, or
        /// null.
        /// </summary>
        public ComponentView ComponentViewer
        {
            get
            {
                if (_compoWindow == null) InitComponentWindow();
                return _componentViewer;
            }
            set { _componentViewer = value; }
        }
        /// <summary>
        /// define project extension depending on Visual Studio Version
        /// Visual Studio 2010 and 2012 projects are vcxproj
        /// other versions use vcproj
        /// </summary>
        private static string _projExt;

        /// <summary>
        /// Computed once and cached: "VisualStudio2010" or "VisualStudio2012" gives ".vcxproj", any
        /// other VisualVersion value, including null, gives ".vcproj".
        /// </summary>
        public static string ProjectExtension
        {
            get
            {
                if (_projExt == null)
                {
                    _projExt = "VisualStudio2010".Equals(CatToolServices.VisualVersion)||
                               "VisualStudio2012".Equals(CatToolServices.VisualVersion) ? ".vcxproj" : ".vcproj";
                }
                return _projExt;
            }
        }

        /// <summary>
        /// load solution file
        /// </summary>
        /// <param name="scmObject"></param>
        public void LoadSolution(CatWsViewObject scmObject)
        {
            // Opens the workspace solution if it exists; otherwise creates an empty one at the
            // same path. On the open path the progress dialog shown here is hidden later by the
            // worker thread's finally block in OpenSolutionExplorer, not by this method.
            if (scmObject == null) throw new ArgumentNullException(@"scmObject");

            // The solution name comes from scmObject's ToString. Example: FullPath "C:\ws",
            // VisualVersion "VisualStudio2012", ToString "MyWs" gives
            // "C:\ws\ToolsData\VisualStudio2012\MyWs.sln".
            string solutionPath = Path.Combine(scmObject.FullPath, @"ToolsData", CatToolServices.VisualVersion, scmObject + ".sln");
            if (File.Exists(solutionPath))
            {
                IVsStatusbar status = null;
                if (status != null)
                {
                    status.SetText(CATWSViewBase_nls.ExtractingWorkspace);
                    status.FreezeOutput(1);
                }
                // The dialog must be shown before OpenSolution starts its thread, because that
                // thread hides it once the solution is open.
                CurActionDlg.MacroAction = CATWSViewBase_nls.ExtractingWorkspace;
                CurActionDlg.Show();
                OpenSolution(solutionPath);
                
                if (status != null)
                {
                    status.FreezeOutput(1);
                    status.Clear();
                }
            }
            else
            {               
                // Creation path: the ToolsData\<VisualVersion> directory is created if needed,
                // then a solution is created and saved under the exact path tested above.
                try
                {
                    // if no solution was found, then CreateSolution
                    if (_serviceProvider == null) return;
                    var dte = (DTE2)(_serviceProvider.GetService(typeof(DTE)));
                    string solutionDir = Path.Combine(scmObject.FullPath, @"ToolsData", CatToolServices.VisualVersion);

                    if (!Directory.Exists(solutionDir)) Directory.CreateDirectory(solutionDir);
                    string solutionName = string.Format(@"{0}.sln", scmObject);
                    if (dte.Solution == null) return;
                    // Create followed by SaveAs writes the .sln file to solutionPath, so the next
                    // LoadSolution for the same object takes the opening branch instead of
                    // creating again.
                    dte.Solution.Create(solutionDir,solutionName);
                    

                    dte.Solution.SaveAs(solutionPath);

                    // Every context of every solution configuration gets ShouldBuild = false, so
                    // building the solution does not build the projects that are added to it
                    // later.
                    SolutionConfigurations slnCfgs = dte.Solution.SolutionBuild.SolutionConfigurations;
                    foreach (SolutionConfiguration slnCfg in slnCfgs)
                    {
                        SolutionContexts contexts = slnCfg.SolutionContexts;
                        foreach (SolutionContext ctx in contexts) ctx.ShouldBuild = false;
                    }

                }
                catch (Exception ex)
                {
                    // Failures are only traced; the finally block still clears the status bar and
                    // hides the dialog, including after the early returns when no service provider
                    // or solution is available.
                    Trace.TraceError(ex.StackTrace);
                }
				finally
				{
                    CatInfoDlgManager.ClearStatusBar();
					CurActionDlg.NoShow();
                }
            }            
        }

        /// <summary>
        /// Open the solution above mentioned
        /// </summary>
        /// <param name="solutionName"></param>
        public void OpenSolution(string solutionName)
        {
            
            // An empty name or a missing service provider throws, while a path that does not exist
            // returns silently without starting the thread.
            if (string.IsNullOrEmpty(solutionName))throw new ArgumentException(@"solutionName");
            if (_serviceProvider == null)throw new NullReferenceException(@"_serviceProvider");

            if (!File.Exists(solutionName)) return;
            // The path is passed as the thread's start argument. This catch covers only creating
            // and starting the thread; failures inside the thread are caught in
            // OpenSolutionExplorer.
            try
            {
                // the solution explorer soln file must be opened in another thread or it monopolize the main thread
                // which decrease performance
                (new Thread(OpenSolutionExplorer)
                {
                    Name = @"Open_Solution"
                }).Start(solutionName);
            }
            catch (Exception ex)
            {
                Trace.TraceError(@"OpenSolution: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on the worker thread started by OpenSolution: it opens the solution through DTE and
        /// then refreshes include paths silently for the current workspace. Errors are traced
        /// rather than thrown, since nothing on this thread could catch them.
        /// </summary>
        public static void OpenSolutionExplorer(object solutionName)
        {
            try
            {
                var dte = (DTE2)(Instance()._serviceProvider.GetService(typeof(DTE)));
                if (dte == null || dte.Solution == null) return;
                // A non-string argument becomes null, and File.Exists(null) returns false, so the
                // method returns without opening anything.
                string soluName = solutionName as string;
                if (!File.Exists(soluName)) return;
                dte.Solution.Open(soluName);

                // if workspacepath was retrieved, then update Cpp included paths
                AddIntellisense(CatToolServices.Instance.CurrentWorkspacePath,true);
            }
            catch (Exception ex)
            {
                Trace.TraceError(@"OpenSolutionExplorer: " + ex.Message);
            }
            finally
            {
                // the progress window that LoadSolution showed is hidden once the solution is open
                if (_curActionDlg != null && _curActionDlg.IsHandleCreated)
                    _curActionDlg.BeginInvoke(new MethodInvoker(_curActionDlg.NoShow));
            }
        }

        /// <summary>
        /// set included paths
        /// </summary>
        /// <param name="workspacePath"></param>
        /// <param name="isSilent"></param>
        public static void AddIntellisense(string workspacePath, bool isSilent)
        {
            // Recomputes include paths for every project nested one level under each top-level
            // solution entry, as in the "FW_" solution folders, and writes them into the project
            // when non-empty. isSilent suppresses the "not compiled" message boxes.
            if (workspacePath == null)
                throw new ArgumentNullException(@"workspacePath");

            string toolsDataDir = Path.Combine(workspacePath, @"ToolsData", CatToolServices.VisualVersion);

            var dte = (DTE2)(Instance()._serviceProvider.GetService(typeof(DTE)));
            
            bool noError = true;
            // Top-level entries are solution folders; the actual projects are reached through each
            // item's SubProject, and items without one or without a file name are skipped.
            foreach (EnvDTE.Project project in dte.Solution.Projects)
            {
                if (project == null) continue;
                
                foreach (ProjectItem projectItem in project.ProjectItems)
                {
                    Project subProject = projectItem.SubProject;
                    if (subProject == null)
                    {
                        continue;
                    }

                    string csFile = subProject.FullName;
                    if (string.IsNullOrEmpty(csFile))
                    {
                        continue;
                    }

                    // Precondition: the project file must lie under toolsDataDir, or the substring
                    // is wrong or throws. Example: toolsDataDir "C:\ws\ToolsData\VisualStudio2012"
                    // and file "...\VisualStudio2012\FwA.vcxproj" give "FwA.vcxproj" with no
                    // backslash (framework); "...\VisualStudio2012\FwA\ModB.m.vcxproj" gives
                    // "FwA\ModB.m.vcxproj" (module).
                    string moduleName = csFile.Substring(toolsDataDir.Length + 1);
                    string includePath = "";

                    // Index 0 of firstbackslash should not be negative else csFile is not correct
                    if (moduleName.LastIndexOf('\\') < 0)
                        noError = BuildFwIntellisenseIncludePath(workspacePath, csFile, !isSilent, out includePath) && noError;
                    else
                        noError = BuildModIntellisenseIncludePath(workspacePath, csFile, !isSilent, out includePath) && noError;
                  
                    if (!String.IsNullOrEmpty(includePath))  
                    {
                        // Only a non-empty path is applied, so when HeaderDir.txt is missing the
                        // project's existing include setting is left unchanged.
                        DsPrjEngine2012.ChangePrjIncludePath(subProject, includePath);
                    }
                }
            }
        }
        /// <summary>
        /// Build include path list
        /// </summary>
        /// <param name="workspacepath"></param>
        /// <param name="csFile"></param> The FW csFile to identify project
        /// <returns></returns>
        private static bool BuildFwIntellisenseIncludePath(string workspacepath, string csFile, bool bMsgIfError, out string includePath)
        {
            // Reads <workspace>\<framework>\ImportedInterfaces\<MkmkOS_VAR>\HeaderDir.txt, where
            // the framework name is the project file name without extension, and joins its lines
            // with ';'. Example: lines "C:\a" and "C:\b" give "C:\a;C:\b;". Returns false only
            // when the file is missing, a message was requested and the framework source directory
            // exists.
            bool err = false;
            string varOs = CatToolServices.Instance.GetEnvValue(@"MkmkOS_VAR");
            string headerFile = Path.Combine(new[] { workspacepath, Path.GetFileNameWithoutExtension(csFile), @"ImportedInterfaces", varOs, @"HeaderDir.txt" });
            includePath = "";

            string csFileDir = Path.Combine(workspacepath, Path.GetFileNameWithoutExtension(csFile));
            if (File.Exists(headerFile))
            {
                var strPath = new StringBuilder();
                using (var sr = new StreamReader(headerFile))
                {
                    while (!sr.EndOfStream)
                    {
                        // Each line is appended as it stands, so a blank line adds an empty ";"
                        // entry.
                        string path = sr.ReadLine();
                        strPath.Append(path + @";");
                    }
                }
                // If HeaderDir.txt is absent, includePath stays empty; an absent framework
                // directory produces no message and a true result.
                includePath = strPath.ToString();
            }
            else if (bMsgIfError && Directory.Exists(csFileDir))
            {
                err = true;
                MessageBox.Show(CATWSViewBase_nls.FwNotCompiled, Path.GetFileNameWithoutExtension(csFile), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return !err;
        }

        /// <summary>
        /// Build include path list
        /// </summary>
        /// <param name="workspacePath"></param>
        /// <param name="csFile"></param> The Module csFile to identify project
        /// <returns></returns>
        private static bool BuildModIntellisenseIncludePath(string workspacePath, string csFile, bool bMsgIfError, out string includePath)
        {
            // Module variant. Example: relative name "FwA\ModB.m.vcxproj" gives frameworkName
            // "FwA" and moduleDir "ModB.m", so it checks "<ws>\FwA\ModB.m\LocalInterfaces" and
            // reads "<ws>\FwA\ImportedInterfaces\<MkmkOS_VAR>\HeaderDir.txt".
            includePath = "";
            bool err = false;

            if (workspacePath == null)
                throw new ArgumentNullException(@"workspacePath");
            if (csFile == null)
                throw new ArgumentNullException(@"csFile");

            string toolsDataDir = Path.Combine(workspacePath, @"ToolsData", CatToolServices.VisualVersion);
            string moduleName = csFile.Substring(toolsDataDir.Length + 1);
            string frameworkName= Path.GetDirectoryName(moduleName);
            string moduleDir = Path.GetFileNameWithoutExtension(moduleName);

            var strPath = new StringBuilder();

            // Path.GetDirectoryName returns null for a root path; that case ends with an empty
            // include path and a true result.
            if (frameworkName == null)
                return true;

            string localInterfacesDir = Path.Combine(workspacePath, frameworkName, moduleDir, @"LocalInterfaces");
            string moduleSourceDir = Path.Combine(workspacePath, frameworkName, moduleDir);
            // LocalInterfaces is put first in the builder, but includePath is only assigned inside
            // the HeaderDir.txt branch below, so without that file the LocalInterfaces entry is
            // not returned either.
            if (Directory.Exists(localInterfacesDir))
                strPath.Append(localInterfacesDir + @";");

            string varOs = CatToolServices.Instance.GetEnvValue(@"MkmkOS_VAR");
            string headerFile = Path.Combine(new[] { workspacePath, frameworkName, @"ImportedInterfaces", varOs, @"HeaderDir.txt" });
            if (File.Exists(headerFile))
            {
                using (var sr = new StreamReader(headerFile))
                {
                    while (!sr.EndOfStream)
                    {
                        string path = sr.ReadLine();
                        strPath.Append(path + @";");
                    }
                }
                includePath = strPath.ToString();
            }
            else if (bMsgIfError && Directory.Exists(moduleSourceDir))
            {
                err = true;
                MessageBox.Show(CATWSViewBase_nls.FwNotCompiled, Path.GetFileNameWithoutExtension(csFile), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return !err;
        }

        /// <summary>
        /// change executable depending on project type
        /// LM or DLL
        /// </summary>
        /// <param name="project"></param>
        private static void ChangeDebugExecutable2(Project project)
        {
            // Sets the debugger executable of a generated project from its imakefile type. The
            // default executable comes from settings, with a fallback name when the setting is
            // empty and ".exe" appended when missing.
            if (project == null)
                return;

            string environmentName = CatToolServices.Instance.GetEnvValue(@"MkmkOS_VAR");
            string exeFile = CATSCMBase.Properties.Settings.Default.Exe;
            if (exeFile.Length < 1)
                exeFile = @"CNext.exe";
            if (!exeFile.EndsWith(".exe",StringComparison.OrdinalIgnoreCase))
                exeFile += @".exe";
            // The second Combine prefixes another "..", giving "..\..\<os>\code\bin\<exe>", which
            // is relative to the project file's directory.
            string defaultExeFile = Path.Combine(@"..", environmentName, @"code", @"bin", exeFile);
            defaultExeFile = Path.Combine(@"..", defaultExeFile);
            // Bug Fix #4058 Exe destination in DS projects
            // When using fetch/commit,The FW setting is not copied into My workspace .
            // this leads to an exe file path specified with the FW path even in the DS Project.

            string relativeExeFile;
            // Depending on the project type : DLL or LM  we should not have the same setting in the debugger
            string dllName="";
            // dllName receives the PROGRAM_NAME value from the imakefile, if any; when it is empty
            // the project name is used as the file name.
            var projtyp = IdentifyProjectType(project, ref dllName);
            relativeExeFile= Path.Combine(@"..", @"..", environmentName, @"code", @"bin", string.IsNullOrEmpty(dllName) ? project.Name : dllName);
            // Module projects (".m" names) sit one folder deeper under ToolsData, so they need one
            // more "..".
            if (project.Name.EndsWith(@".m", StringComparison.OrdinalIgnoreCase))
                relativeExeFile = Path.Combine(@"..", relativeExeFile);
            // Type 1 (load module) replaces ".m" with ".exe": project "ModB.m" with no
            // PROGRAM_NAME gives "..\..\..\<os>\code\bin\ModB.exe". Every other type, including 0
            // when no imakefile was found, uses the default executable.
            switch (projtyp)
            {
                case 1: relativeExeFile = relativeExeFile.Replace(@".m", @".exe");break;
                default: relativeExeFile = defaultExeFile;
                    break;
            }
            
            var prjEngine = ProjectEngine;
            if (prjEngine != null)
                prjEngine.AssociateExeToPrj(project, relativeExeFile);
            else
            {
                DsPrjEngine2012.Instance()
                    .AssociateExeToPrj(project, relativeExeFile);
            }
        }

        /// <summary>
        /// Returns the Output window pane with the given name, creating it if needed, and tries to
        /// bring the Output tool window to the front. Returns null when the service provider, DTE
        /// or its tool windows are unavailable.
        /// </summary>
        public OutputWindowPane GetBuildOutputPane(string name)
        {
            if (name == null) throw new ArgumentNullException(@"name");
            OutputWindowPane outputPane = null;
            
            if (_serviceProvider == null) return null;

            // get outputpane object
            var dte = (DTE2)(_serviceProvider.GetService(typeof(DTE)));
            if (dte == null) return null;
            if (dte.ToolWindows == null) return null;
            OutputWindow outputWindow = dte.ToolWindows.OutputWindow;

            try
            {
                // open it with appropriate name
                if (outputWindow != null && outputWindow.OutputWindowPanes != null)
                    outputPane = outputWindow.OutputWindowPanes.Item(name);

                //now open output window
                if (_serviceProvider != null)
                {
                    var shell = (IVsUIShell)(_serviceProvider.GetService(typeof(IVsUIShell)));
                    // if instance of _projectWindow
                    if (outputWindow != null)
                    {
                        // The Output window's frame is located by the ObjectKind GUID of its
                        // parent window and shown only when FindToolWindow returns S_OK with a
                        // frame.
                        var guid = new System.Guid(outputWindow.Parent.ObjectKind);
                        if (shell != null)
                        {
                            // find give window
                            IVsWindowFrame windowFrame;
                            int result = shell.FindToolWindow((uint)__VSCREATETOOLWIN.CTW_fMultiInstance, ref guid, out windowFrame);
                            // present it
                            if (result == Microsoft.VisualStudio.VSConstants.S_OK && windowFrame != null)
                                windowFrame.Show();
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
                //create with appropriate name
                if (outputWindow != null && outputWindow.OutputWindowPanes != null)
                    outputPane = outputWindow.OutputWindowPanes.Add(name);

                

            }

            return outputPane;
			
        }

        
        /// <summary>
        /// Generates the framework project: sRootDir "C:\ws\FwA" maps to
        /// "C:\ws\ToolsData\&lt;VisualVersion&gt;\FwA.vcxproj" plus ".filters". Any exception is
        /// reported, and the paths this call appended to project are removed so that the incomplete
        /// file is not added to the solution.
        /// </summary>
        private void FwSearch2010(string sRootDir, List<string> project, bool remove)
        {
            int nbProjects = project.Count;
            try
            {

                // must be in ToolsData/visualversion/
                string toolsData = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, Path.Combine("ToolsData", CatToolServices.VisualVersion));
                // Replace the beginning of the path with normalized path
                // to workpath/tooldata/...
                string sSubDir=sRootDir.Replace(CatToolServices.Instance.CurrentWorkspacePath, toolsData);
                string sProjectFullName = sSubDir + ".vcxproj";
                string sFilterFullName = sSubDir + ".vcxproj.filters";

                // Must run before the MSBuild loads below: it deletes the old files, writes an
                // empty filters file, copies the template project, and appends the path to
                // project.
                OverwriteProjectAndFilterFiles(project, sProjectFullName, remove);

                // Both files are loaded into the global project collection, which is why it is
                // unloaded after saving and in the catch; otherwise a later regeneration would get
                // the cached in-memory copies.
                var vcProj = new Microsoft.Build.Evaluation.Project(sProjectFullName);
                var slFiltersProj = new Microsoft.Build.Evaluation.Project(sFilterFullName);

                // TR# 000214267. Two lines were causing validation break in cmo file
                vcProj.SkipEvaluation = true;
                vcProj.IsBuildEnabled = false;

                // Missing directories should be created; otherwise, this function causes an error
                if (!Directory.Exists(sSubDir)) Directory.CreateDirectory(sSubDir);
                // Calculate prefixLen before it's going to be removed in subsequent code
                int prefixLen = sRootDir.Length + 1;

                // Two new item groups are appended to the filters file: the first holds one Filter
                // item per folder, the second holds every file item with its Filter metadata.
                var slRoot = slFiltersProj.Xml;
                ProjectItemGroupElement slItemGroupFilters = slRoot.CreateItemGroupElement();
                slRoot.InsertAfterChild(slItemGroupFilters, slRoot.LastChild);

                var slItemGroupCPlusPlus = slRoot.CreateItemGroupElement();
                slRoot.InsertAfterChild(slItemGroupCPlusPlus, slRoot.LastChild);

                // Files directly in the framework root get an empty filter; depth 2 means paths
                // are written relative to ToolsData\<VisualVersion>.
                PopulateProjectAndFilterFiles(vcProj, slItemGroupCPlusPlus, "", sRootDir, 2);

                // Only the first-level subdirectories are screened. Module directories are left
                // out because MdSearch2010 builds their own projects, and so are imported*,
                // *generated, various, objects and toolsdata.
                string[] srSubDirs = Directory.GetDirectories(sRootDir);
                for (int i = 0; i < srSubDirs.Length; i++)
                {
                    string fullSubDirName = srSubDirs[i];
                    if (fullSubDirName == null)
                        continue;

                    // Skip such directories imported, generated, various, objects, toolsdata
                    // don't contain *.cpp, *.c or *.h files
                    if (CatModule.IsAModule(fullSubDirName))
                        continue;
                    // The filter name is the path relative to the framework root, for example
                    // "src\Core".
                    string sDirShortName = fullSubDirName.Substring(prefixLen);
                    string dirShortName = sDirShortName.ToLowerInvariant();
                    if (dirShortName.StartsWith(@"imported", StringComparison.OrdinalIgnoreCase) ||
                        dirShortName.EndsWith(@"generated", StringComparison.OrdinalIgnoreCase) ||
                        string.Compare(dirShortName, @"various", StringComparison.OrdinalIgnoreCase) == 0 ||
                        string.Compare(dirShortName, @"objects", StringComparison.OrdinalIgnoreCase) == 0 ||
                        string.Compare(dirShortName, @"toolsdata", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        continue;
                    }

                    ProjectItemElement filterItem = slItemGroupFilters.AddItem(@"Filter", sDirShortName);
                    filterItem.AddMetadata(@"UniqueIdentifier", @"{" + Guid.NewGuid().ToString() + @"}");
                    PopulateProjectAndFilterFiles(vcProj, slItemGroupCPlusPlus, sDirShortName, fullSubDirName, 2);
                    // All nested directories get their own Filter entry with no name screening, so
                    // the tree shown in Visual Studio mirrors the directory tree; files are only
                    // added for directories that contain some.
                    string[] srSubSubDirs = Directory.GetDirectories(fullSubDirName, @"*", SearchOption.AllDirectories);
                    for (int j = 0; j < srSubSubDirs.Length; j++)
                    {
                        string fullSubSubDirName = srSubSubDirs[j];
                        sDirShortName = fullSubSubDirName.Substring(prefixLen);
                        filterItem = slItemGroupFilters.AddItem(@"Filter", sDirShortName);
                        filterItem.AddMetadata(@"UniqueIdentifier", @"{" + Guid.NewGuid() + @"}");
                        if (Directory.GetFiles(fullSubSubDirName).Length > 0)
                            PopulateProjectAndFilterFiles(vcProj, slItemGroupCPlusPlus, sDirShortName, fullSubSubDirName, 2);
                    }
                }

                // DisableMarkDirty was set in OverwriteProjectAndFilterFiles and is reset at the
                // end of AddToSolution2010.
                vcProj.Save();
                slFiltersProj.Save();
                ProjectCollection.GlobalProjectCollection.UnloadAllProjects();
            }
            catch (System.Exception ex)
            {
                CatLogManager.SendMail(ex, sRootDir);
                // the project file is not complete: it is not added to the solution
                project.RemoveRange(nbProjects, project.Count - nbProjects);
                ProjectCollection.GlobalProjectCollection.UnloadAllProjects();
            }
        }

        /// <summary>
        /// Prepares a fresh project file at sProjectFullName. If one exists, its entry under any
        /// "FW_" solution folder is matched by file name without extension, removed from the
        /// solution when remove is true, then the file is deleted after MSBuild unloads it. The
        /// filters and .user files are deleted too, a minimal filters file is written, and the
        /// template is copied in.
        /// </summary>
        private void OverwriteProjectAndFilterFiles(List<string> project, string sProjectFullName, bool remove)
        {
            ProjectCollection.GlobalProjectCollection.DisableMarkDirty = true;
            if (File.Exists(sProjectFullName))
            {
                var dte = (DTE2)(_serviceProvider.GetService(typeof(DTE)));
                // can not remove item in indexedcollection using foreach or for statement
                //  We must break the loop in case the remove should occur on a modified collection in the loop
                foreach (EnvDTE.Project prj in dte.Solution.Projects)
                {
                    // The solution folders created by AddToSolution2010 are the ones named with
                    // this prefix, so only those are searched.
                    if (!prj.Name.StartsWith("FW_", StringComparison.Ordinal)) continue;
                    foreach (ProjectItem item in prj.ProjectItems)
                    {
                        string s = Path.GetFileNameWithoutExtension(sProjectFullName);
                        if (!item.Name.Equals(s))
                            continue;
                        if (remove)
                            item.Remove();
                        // Leaves the inner loop after the first match, so the item collection is
                        // not iterated further once an item has been removed from it.
                        break; // this break fixes multiple F.W. projects under solutions
                    }
                }
                ProjectCollection.GlobalProjectCollection.UnloadAllProjects();

                // file can be deleted after the project is unload
                File.Delete(sProjectFullName);
            }

            string filterProjFile = sProjectFullName + @".filters";
            if (File.Exists(filterProjFile))
            {
                File.Delete(filterProjFile);
            }

            // same with user file
            string userFile = sProjectFullName + @".user";
            if (File.Exists(userFile))
                File.Delete(userFile);

            // The filters file holds an empty Project element in the MSBuild 2003 namespace, so
            // MSBuild can load it and FwSearch2010/MdSearch2010 can add item groups to it.
            using (var sw1 = new StreamWriter(filterProjFile, false))
            {
                sw1.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8""?>");
                sw1.WriteLine(@"<Project ToolsVersion=""4.0"" xmlns=""http://schemas.microsoft.com/developer/msbuild/2003"">");
                sw1.WriteLine(@" </Project>");
            }

            //copy project template file ( vcxproj )
            var dte1 = (DTE2)(_serviceProvider.GetService(typeof(DTE)));
            string visualversion = dte1.Version;
            // InstallDir under HKLM\SOFTWARE\Microsoft\VisualStudio\<dte.Version> ends in
            // "Common7\IDE\". Example: "C:\VS\Common7\IDE\" becomes
            // "C:\VS\VC\VCWizards\default.vcxproj". If the key is missing, nothing is copied and
            // the caller's MSBuild load of the path fails inside its try.
            using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\" + visualversion))
            {
                if (regkey != null)
                {
                    string templateFile = regkey.GetValue(@"InstallDir").ToString();
                    templateFile = templateFile.Replace(@"Common7\IDE\", "VC\\VCWizards\\default.vcxproj");
                    // File.Copy does not overwrite; the deletion above ensures the target is
                    // absent.
                    File.Copy(templateFile, sProjectFullName);
                }
            }

            // The path is recorded for AddToSolution2010 even before the file is populated; the
            // callers remove it again when generation throws.
            project.Add(sProjectFullName);
        }

        /// <summary>
        /// Adds the files of one directory, without recursing, to both the project and the filters
        /// item group under the same item type. Extensions are compared case-sensitively, so ".CPP"
        /// becomes None. prof 2 prefixes "..\..\", any other value "..\..\..\". Example: workspace
        /// "C:\ws", file "C:\ws\FwA\src\a.cpp", prof 2 gives "..\..\FwA\src\a.cpp", resolved from
        /// ToolsData\&lt;VisualVersion&gt; back to the workspace.
        /// </summary>
        private static void PopulateProjectAndFilterFiles(Microsoft.Build.Evaluation.Project vcProj, ProjectItemGroupElement slItemGroupCPlusPlus, string shortname, string sSubDir, int prof)
        {

            var len = CatToolServices.Instance.CurrentWorkspacePath.Length + 1;
            string[] fileNames = Directory.GetFiles(sSubDir);

            for (int k = 0; k < fileNames.Length; k++)
            {
                string fileName = fileNames[k];
                string extension = Path.GetExtension(fileName);

                string buildTag;
                switch (extension)
                {
                    case ".cpp":
                    case ".c": // keyword in SoIns: StreamingVSCpp-Assoc
                        buildTag = "ClCompile";
                        break;

                    case ".h": // keyword in SoIns: StreamingVSCpp-Assoc
                        buildTag = "ClInclude";
                        break;

                    default:
                        buildTag = "None";
                        break;
                }

                string relativeName = prof == 2 ? @"..\..\" : @"..\..\..\";
                relativeName += fileName.Substring(len);
                vcProj.AddItem(buildTag, relativeName);
                var fileItem = slItemGroupCPlusPlus.AddItem(buildTag, relativeName);
                fileItem.AddMetadata(@"Filter", shortname);
            }

        }

        /// <summary>
        /// Module counterpart of FwSearch2010: "C:\ws\FwA\ModB.m" maps to
        /// "C:\ws\ToolsData\&lt;VisualVersion&gt;\FwA\ModB.m.vcxproj", one folder deeper, hence
        /// depth 3. It also creates that framework folder, gives the project a new GUID, and
        /// excludes only *generated and objects subdirectories.
        /// </summary>
        private void MdSearch2010(string sRootDir, List<string> project, bool remove)
        {
            int nbProjects = project.Count;
            try
            {
                int prefixLen = sRootDir.Length + 1;

                // must be in ToolsData/visualversion/
                string toolsData = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, Path.Combine("ToolsData", CatToolServices.VisualVersion));
                // Replace the beginning of the path with normalized path
                // to workpath/tooldata/...
                string sSubDir = sRootDir.Replace(CatToolServices.Instance.CurrentWorkspacePath, toolsData);
                string sProjectFullName = sSubDir + ".vcxproj";
                string sFilterFullName = sSubDir + ".vcxproj.filters";

                // The framework folder under ToolsData is created before
                // OverwriteProjectAndFilterFiles writes the filters file into it.
                if (!Directory.Exists(Path.GetDirectoryName(sSubDir))) Directory.CreateDirectory(Path.GetDirectoryName(sSubDir));

                OverwriteProjectAndFilterFiles(project, sProjectFullName, remove);

                var vcProj = new Microsoft.Build.Evaluation.Project(sProjectFullName)
                {
                    SkipEvaluation = true,
                    IsBuildEnabled = false
                };
                var slFiltersProj = new Microsoft.Build.Evaluation.Project(sFilterFullName);

                var slRoot = slFiltersProj.Xml;
                ProjectItemGroupElement slItemGroupFilters = slRoot.CreateItemGroupElement();
                slRoot.InsertAfterChild(slItemGroupFilters, slRoot.LastChild);

                var slItemGroupCPlusPlus = slRoot.CreateItemGroupElement();
                slRoot.InsertAfterChild(slItemGroupCPlusPlus, slRoot.LastChild);

                var projRoot = vcProj.Xml;
                // Each property group labelled "Globals" in the copied template receives a new
                // ProjectGuid, so each regeneration gets a new identifier.
                foreach (var item in projRoot.PropertyGroups)
                    if (@"Globals".Equals(item.Label))
                        item.AddProperty(@"ProjectGuid",
                          @"{" + Guid.NewGuid().ToString() + @"}");
                PopulateProjectAndFilterFiles(vcProj, slItemGroupCPlusPlus, "", sRootDir, 3);

                foreach (string srSubDir in Directory.GetDirectories(sRootDir))
                {
                    if (srSubDir == null)
                        continue;
                    // Skip such directories generated, objects files doesn't contain *.cpp, *.c, *.h files
                    string sDirShortName = srSubDir.Substring(prefixLen);
                    string dirShortName = sDirShortName.ToLowerInvariant();
                    if (dirShortName.EndsWith(@"generated", StringComparison.OrdinalIgnoreCase) ||
                        string.Compare(dirShortName, @"objects", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        continue;
                    }
                    ProjectItemElement filterItem = slItemGroupFilters.AddItem(@"Filter", sDirShortName);
                    filterItem.AddMetadata(@"UniqueIdentifier", @"{" + Guid.NewGuid().ToString()
                      + @"}");
                    PopulateProjectAndFilterFiles(vcProj, slItemGroupCPlusPlus, sDirShortName, srSubDir, 3);

                    string[] srSubSubDirs = Directory.GetDirectories(srSubDir, @"*", SearchOption.AllDirectories);

                    foreach (string srSubSubDir in srSubSubDirs)
                    {
                        sDirShortName = srSubSubDir.Substring(prefixLen);
                        filterItem = slItemGroupFilters.AddItem(@"Filter", sDirShortName);
                        filterItem.AddMetadata(@"UniqueIdentifier", @"{" + Guid.NewGuid().ToString()
                          + @"}");
                        if (Directory.GetFiles(srSubSubDir).Length > 0)
                            PopulateProjectAndFilterFiles(vcProj, slItemGroupCPlusPlus, sDirShortName, srSubSubDir, 3);
                    }
                }

                vcProj.Save();
                slFiltersProj.Save();
                ProjectCollection.GlobalProjectCollection.UnloadAllProjects();
            }
            catch (System.Exception ex)
            {
                CatLogManager.SendMail(ex, sRootDir);
                // the project file is not complete: it is not added to the solution
                project.RemoveRange(nbProjects, project.Count - nbProjects);
                ProjectCollection.GlobalProjectCollection.UnloadAllProjects();
            }
        }

        /// <summary>
        /// Add FW/Mod projects to solution
        /// </summary>
        /// <param name="scmObject"></param>
        /// <param name="propagate"></param>
        /// <param name="remove"></param>
        public void AddToSolution2010(CatWsViewObject scmObject, int propagate, bool remove)
        {
            if (scmObject == null) throw new ArgumentNullException(@"scmObject");

            var project = new List<string>();

            var dte1 = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
            // Saving first keeps unsaved edits from being lost when the project files are deleted
            // and reloaded below.
            if (dte1 != null) dte1.ExecuteCommand(@"File.SaveAll", "");

            // Create or get a project on which physical project is located
            var dte = _serviceProvider.GetService(typeof(_DTE)) as DTE;

            var fw = scmObject as CatFramework;

            // add framework filters
            if (fw != null)
            {
                FwSearch2010(scmObject.FullPath,project,remove);

                // add each module filters
                if (propagate == 1)
                {
                    string[] modules;
                    int nbModules;
                    fw.GetListOfModules(out modules, out nbModules);
                    for (int i = 0; i < nbModules; i++)
                    {
                        var module = new CatModule(fw.FullPath, modules[i], fw);
                        MdSearch2010(module.FullPath,project,remove);
                    }
                }
            }
            else
            {
                // Web modules get a project made from the JavaScript template
                // "ProjectTemplateRoot.zip" in folder "FW_<parent directory>", created under
                // ToolsData\<VisualVersion>\<parent>\<name>, unless a project with the module's
                // name already exists in that folder.
                if (scmObject.FullPath.ToLower().Contains(".mweb"))
                {
                    
                    string virtualFolderName = "FW_" + Directory.GetParent(scmObject.FullPath).Name;
                    string templatePath = ((Solution2)dte
                               .Solution).GetProjectTemplate("ProjectTemplateRoot.zip", "JavaScript");
                    var parentname = Directory.GetParent(scmObject.FullPath).Name;

                    Solution2 solution = dte.Solution as
                                                                      Solution2;
                    
                    Project projectfolder = (from Project pi1 in solution.Projects where pi1.Name == virtualFolderName select pi1).FirstOrDefault();
                    
                    SolutionFolder sf = null;
                    if (projectfolder == null)
                    {                        
                        Project aProject = solution.AddSolutionFolder(virtualFolderName);
                        if (aProject != null)
                            sf = aProject.Object as SolutionFolder;
                        // Queried again after adding the folder because its ProjectItems are used
                        // below to find or add the web project.
                        projectfolder = (from Project pi1 in solution.Projects where pi1.Name == virtualFolderName select pi1).FirstOrDefault();
                    }else
                        sf = projectfolder.Object as SolutionFolder;

                    try
                    {
                        if (sf != null)
                        {
                            var fs = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, @"ToolsData", CatToolServices.VisualVersion);
                            var fullname = Path.Combine(fs, parentname, scmObject.Name);

                            Project project1 = null;
                            foreach (ProjectItem p in projectfolder.ProjectItems)
                            {
                                if (p.Name == scmObject.Name)
                                {
                                    project1 = p.Object as Project;
                                    break;
                                }

                            }
                            
                            if (project1 == null)
                            {
                                try
                                {
                                    // A leftover directory would get in the way of the template;
                                    // deletion errors are ignored and AddFromTemplate is tried
                                    // regardless.
                                    if (Directory.Exists(fullname))
                                        Directory.Delete(fullname,true);
                                }catch(Exception) {}

                                sf.AddFromTemplate(templatePath, fullname, scmObject.Name + ".csproj");
                                // The new project is found in the folder by its "<name>.csproj"
                                // item name; only when found are its files linked and its debug
                                // settings set.
                                project1 = projectfolder.ProjectItems.Item(scmObject.Name + ".csproj").Object as Project;
                                
                                if (project1 != null) 
                                {
                                    PopulateWebProject(project1,
                                              scmObject.FullPath,
                                            fullname);
                                    setMWebProjectProperties(scmObject, project1);
                                }
                            }
                        }
                    }
                    catch (SystemException se)
                    {
                        // Errors while creating the web project are shown to the user instead of
                        // stopping the remaining steps.
                        System.Windows.Forms.MessageBox.Show(se.ToString());
                    }
                }
                else MdSearch2010(scmObject.FullPath, project,remove);
            }
            
            // add project file to output windows, default= .vcxproj
            if (_serviceProvider != null)
            {
                foreach (string prj in project)
                {
                    try
                    {
                        string folderName = "FW_" ;
                        // Folder name: "ModB.m.vcxproj" contains ".m", so it uses the parent
                        // directory, "FW_FwA"; "FwA.vcxproj" gives "FW_FwA" as well, so a
                        // framework and its modules share one folder.
                        if ( Path.GetFileName(prj).Contains(@".m"))
                            folderName+= Directory.GetParent(prj).Name;
                        else
                            folderName+= Path.GetFileNameWithoutExtension(prj);
                        // A project file already in the solution is skipped, so it is not added
                        // twice.
                        if (dte.Solution.FindProjectItem(prj) != null)
                        {
                            continue;
                        }

                        Solution2 solution = dte.Solution
                                                                  as Solution2;
                        Project folderProject = (from Project pi in solution.Projects where pi.Name == folderName select pi).FirstOrDefault();
                        SolutionFolder sf = null;
                        if (folderProject == null)
                        {
                            Project aProject = solution.AddSolutionFolder(folderName);
                            if (aProject != null)
                                sf = aProject.Object as SolutionFolder;
                        }
                        else
                            sf = folderProject.Object as SolutionFolder;

                        if (sf == null)
                        {
                            continue;
                        }

                        var addedProject = sf.AddFromFile(prj);
                        if (addedProject == null)
                        {
                            continue;
                        }
                        
                        // The debugger executable and include paths can only be set once the
                        // project is part of the solution.
                        ChangeDebugExecutable2(addedProject);

                        // set intellisense infos
                        string csFile = addedProject.FullName;
                        string workspacePath = CatToolServices.Instance.CurrentWorkspacePath;
                        string toolsDataDir = Path.Combine(workspacePath, @"ToolsData", CatToolServices.VisualVersion);
                        // Same framework/module test as in AddIntellisense, but without messages,
                        // and the result is not checked.
                        string moduleName = csFile.Substring(toolsDataDir.Length + 1);
                        string includePath = "";

                        if (moduleName.LastIndexOf('\\') >= 0)
                            BuildModIntellisenseIncludePath(workspacePath, csFile, false, out includePath);
                        else
                            BuildFwIntellisenseIncludePath(workspacePath, csFile, false, out includePath);

                        if (!String.IsNullOrEmpty(includePath))
                        {
                            DsPrjEngine2012.ChangePrjIncludePath(addedProject, includePath);                            
                        }


                    }
                    catch (System.Exception ex)
                    {
                        // Per-project failures go to the debug output so the remaining projects
                        // are still added.
                        Debug.WriteLine(ex.Message);
                        // During framework PMR, this was getting hit by contained projects
                        // this seems due to page being prepared with debugger mode before 
                        // PMR is completed cause exception in project engine (project has been deleted)
                    }
                }
            }
            // Restores MSBuild dirty tracking that OverwriteProjectAndFilterFiles switched off.
            ProjectCollection.GlobalProjectCollection.DisableMarkDirty = false;
        }

        /// <summary>
        /// Configures a web project to start an external URL: the server URL, then "#app:", then
        /// the URL-encoded address of the local page. projname is only used when scmObject is null.
        /// Warnings about a missing server configuration or start page are collected and shown
        /// together in one message box.
        /// </summary>
        public static void setMWebProjectProperties(CatWsViewObject scmObject,EnvDTE.Project pi, string projname="", string startupfile="")
        {
            projname =projname.Replace(".mweb","");
            string errormessage = "";
            pi.Properties.Item("WebApplication.AspNetDebugging").Value = false;

            string serverUrl = "http://xxx:0000";
            string configfile = Path.Combine(new string[] { CatToolServices.Instance.CurrentWorkspacePath, @"toolsdata", @"ITEnovia", @"win_b64", "ENOVIA_config_server" });
            if (File.Exists(configfile))
            {
                string filecontent = File.ReadAllText(configfile, System.Text.Encoding.UTF8);
                // The server URL is the sixteenth '|'-separated field of the configuration file
                // under toolsdata, so at least 16 fields are required; otherwise the default value
                // stays.
                var res = filecontent.Split('|');
                if (res.Count() > 15)
                {
                    serverUrl = res[15];
                }
            } else            
                errormessage += "Please don't forget to define your Eno4All Server.\n";
            
            string startUrl = serverUrl + @"#app:";
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();

            // The port comes from the environment value CATMkWebAppServerPort, falling back to
            // 8176 when empty.
            string port = CatToolServices.Instance.GetEnvValue(@"CATMkWebAppServerPort");
            if (string.IsNullOrEmpty(port))
                port = "8176";
            string modulename =scmObject!=null? Path.GetFileNameWithoutExtension(scmObject.FullPath):projname;
            if (string.IsNullOrEmpty(startupfile) && scmObject!=null)
            {
                string fullFolderpath = scmObject.FullPath;

                if (!string.IsNullOrEmpty(fullFolderpath) && Directory.Exists(fullFolderpath))
                {
                    // "*.*htm*" matches .htm and .html files in all subfolders; a start page is
                    // picked only when exactly one matches.
                    var startupcandidates = Directory.GetFiles(scmObject.FullPath, @"*.*htm*", SearchOption.AllDirectories).ToList();
                    if (startupcandidates.Count == 1)
                        startupfile = (Path.GetFileName(startupcandidates[0]));
                    else
                        errormessage += (@"Define your default startpage. " + "\n");
                
                }

            }
            var initialpage = string.Format("http://{0}.{1}:{2}/{3}/{4}", ipProperties.HostName, ipProperties.DomainName,
                                            port, modulename, startupfile);
            string initialpage4dec = HttpUtility.UrlEncode(initialpage);
                
            startUrl += initialpage4dec;
            pi.Properties.Item("WebApplication.DebugStartAction").Value = 3;
            pi.Properties.Item("WebApplication.StartExternalUrl").Value = startUrl;

            if (!string.IsNullOrEmpty(errormessage))
            {
                string postambule = modulename + "\n" + errormessage;
                System.Windows.Forms.MessageBox.Show(postambule);
            }
        }

        /// <summary>
        /// Links a web module's sources into its generated project: the top-level "src" directory,
        /// if present, becomes a junction inside the destination folder and is added through that
        /// junction, so edits in the project change the workspace files. Top-level *.mk files are
        /// added by their source path. A missing source folder adds nothing.
        /// </summary>
        private void PopulateWebProject(EnvDTE.Project envDTEproject, string sourceFolder, string destinationFolder)
        {
            if (Directory.Exists(sourceFolder))
            {
                //Get project files
                string[] justOneDir = Directory.GetDirectories(sourceFolder, "src",SearchOption.TopDirectoryOnly);
                foreach (var dn in justOneDir)
                {
                    var candidate = destinationFolder;
                    if (!Directory.Exists(candidate))
                        {
                            Directory.CreateDirectory(candidate);
                        }
                        candidate = Path.Combine(candidate, Path.GetFileName(dn));
                        JunctionPoint.Create(candidate,dn,false);
                        envDTEproject.ProjectItems.AddFromDirectory(candidate);
                    
                }
                var filesenumerable = System.IO.Directory.EnumerateFiles(sourceFolder, @"*.mk", System.IO.SearchOption.TopDirectoryOnly);
                foreach (var file in filesenumerable)
                {
                    envDTEproject.ProjectItems.AddFromFile(file);
                }
                
            }
        }

        /// <summary>
        /// Open a document with windows explorer and associated default editor
        /// </summary>
        /// <param name="relativePath"></param>
        public void OpenDoc(string relativePath)
        {
            // Resolves the path against the workspace, converts '/' to the platform separator, and
            // opens it through DTE, passing Guid.Empty in "B" format as the view kind. Errors are
            // traced, not thrown.
            if (relativePath == null) throw new ArgumentNullException(@"relativePath");

            try
            {
                if (_serviceProvider == null) return;

                var dte = (DTE2)(_serviceProvider.GetService(typeof(DTE)));
                string path = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, relativePath);
                path = path.Replace('/', Path.DirectorySeparatorChar);

                if (dte != null && dte.ItemOperations != null)
                {
                    dte.ItemOperations.OpenFile(path, Guid.Empty.ToString("B"));
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Identify the type of the project from its imakefile.mk
        /// </summary>
        /// <param name="prj"></param>
        public static int IdentifyProjectType(Project prj, ref string dllName)
        {
            // Uses the first item whose first file name contains "imakefile.mk". If none matches,
            // imakeFile holds the last item's lowercased file name (or ""), which
            // ProjectTypeFromImakeFile turns into 0.
            dllName = "";
            string imakeFile = "";
            ProjectItems prjItems = prj.ProjectItems;
            foreach (ProjectItem item in prjItems)
            {
                if (item.FileCount <= 0) continue;
                imakeFile = item.get_FileNames(0).ToLowerInvariant();
                if (imakeFile.Contains("imakefile.mk"))
                {
                    break;
                }
            }
            return ProjectTypeFromImakeFile(imakeFile, ref dllName);
        }

        /// <summary>
        /// Identify the type of the project from its imakefile.mk
        /// </summary>
        /// <param name="csImakeFile"></param>
        public static int ProjectTypeFromImakeFile(string csImakeFile, ref string Dllname)
        {
            // Returns 0 when the path does not name an imakefile.mk, 1 for "load module", 3 for
            // "shared library" or "runtime", and 2 when the file has no matching BUILT_OBJECT_TYPE
            // line. Lines are matched without regard to case. Example: "BUILT_OBJECT_TYPE = LOAD
            // MODULE" gives 1.
            int projectType = 2; // 2: dynamic library, 1:LM, 0: Error
            if (!csImakeFile.ToLower().Contains("imakefile.mk"))
                projectType = 0;
            else
            {
                using (var file = new StreamReader(csImakeFile))
                {
                    while (!file.EndOfStream)
                    {
                        string line = file.ReadLine();
                        if (line == null)
                            continue;

                        string lowerLine = line.ToLowerInvariant();
                        if (lowerLine.StartsWith(@"built_object_type", StringComparison.Ordinal))
                        {
                            // The checks run in order and a later line overrides an earlier one,
                            // so a line containing both "load module" and "runtime" gives 3.
                            if (lowerLine.Contains(@"load module")) projectType = 1;
                            if (lowerLine.Contains(@"shared library")) projectType = 3;
                            if (lowerLine.Contains(@"runtime")) projectType = 3;
                        }
                        else if (lowerLine.StartsWith(@"program_name", StringComparison.Ordinal))
                        {
                            // get the d'll name coz a project in a module can 
                            int index = line.IndexOf('=');
                            // Text after the first '=' is kept; a missing '=' or one at position 0
                            // gives "". Example: "PROGRAM_NAME = MyLib" gives "MyLib" after
                            // trimming.
                            Dllname = ((index > 0) ? line.Substring(index + 1) : "");
                            Dllname = Dllname.Trim();
                        }
                    }
                }
            }

            return projectType;
        }

        /// <summary>
        /// Stored as the first line of ToolsData\&lt;VisualVersion&gt;\Preq.txt in the current
        /// workspace. Reading returns "" when the file is missing and null when it is empty;
        /// writing creates the directory and replaces the file.
        /// </summary>
        public static string CopyPreqPath
        {
            get
            {
                string returnPath = "";
                string preqFile = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", CatToolServices.VisualVersion, "Preq.txt");
                if (!File.Exists(preqFile)) return returnPath;
                using (var sr = new StreamReader(preqFile))
                {
                    returnPath = sr.ReadLine();
                }
                if (returnPath != null)
                {
                    returnPath = returnPath.Trim();
                }
                return returnPath;
            }
            set
            {
                string preqPath = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", CatToolServices.VisualVersion);
                if (!Directory.Exists(preqPath)) Directory.CreateDirectory(preqPath);
                using (var sw = new StreamWriter(Path.Combine(preqPath, "Preq.txt"), false))
                {
                    sw.WriteLine(value);
                }
            }
        }

        /// <summary>
        /// Activates Solution Explorer's window and then runs File.SaveAll; returns quietly when no
        /// DTE is available.
        /// </summary>
        public static void SaveAllDocuments()
        {
            var dte = (DTE2)(CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE)));
            if (dte == null) return;
            dte.ToolWindows.SolutionExplorer.Parent.Activate();
            dte.ExecuteCommand(@"File.SaveAll", "");

        }
        /// <summary>
        /// CurActionDlg
        /// </summary>
        private static CatCurrentAction _curActionDlg;
        /// <summary>
        /// Created on first access; Dispose sets the field to null, so a later access builds a new
        /// dialog.
        /// </summary>
        public static CatCurrentAction CurActionDlg
        {
            get
            {
                return _curActionDlg ?? (_curActionDlg = new CatCurrentAction());
            }
        }
        private static IDsProjectEngine ProjectEngine
        {
            get
            {

                return DsPrjEngine2012.Instance();
            }
        }
        /// <summary>
        /// Process-wide flag shared by all callers through this static property; it starts as true.
        /// </summary>
        public static bool IntellisenseToBeUpdated
        {
            get
            {
                return _intellisenseToBeUpdated;
            }
            set
            {
                _intellisenseToBeUpdated = value;
            }
        }

        /// <summary>
        /// Populate list with specified object
        /// </summary>
        /// <param name="scmObject"></param>
        /// <param name="list"></param>
        public void GetObjectList(string workspacePath, CatWsViewObject scmObject, ref Hashtable list)
        {
            // Fills list with the files of a framework or module, keyed by path relative to the
            // workspace, with the first path segment as value, then recurses into each module of a
            // framework. Example: "C:\ws\FwA\src\a.cpp" gives key "FwA\src\a.cpp" and value "FwA".
            // Exceptions, including duplicate keys from Hashtable.Add, are reported and swallowed,
            // and the argument check is caught here as well.
            try
            {
                if (string.IsNullOrEmpty(workspacePath)) throw new ArgumentException(@"path is null or empty");

                AddFrameworkToList(scmObject, workspacePath.Length + 1, ref list);

                // add content of modules
                var fw = scmObject as CatFramework;
                if (fw == null) return;
                string[] modules;
                int nbModules;
                fw.GetListOfModules(out modules, out nbModules);
                for (int i = 0; i < nbModules; i++)
                {
                    var module = new CatModule(fw.FullPath, modules[i], fw);
                    // Each recursive call has its own catch, so a failing module does not stop the
                    // modules after it.
                    GetObjectList(workspacePath, module, ref list);
                }
            }
            catch (DirectoryNotFoundException dnfe)
            {
                CatLogManager.SendMail(dnfe);
            }
            catch (Exception e)
            {
                CatLogManager.SendMail(e);
            }
        }

        /// <summary>
        /// Copy structure to new specifed list
        /// </summary>
        /// <param name="path"></param>
        /// <param name="list"></param>
        private static void CopyStructureToList(string path, int rootlength, ref Hashtable list)
        {
            // Depth-first: subdirectories are walked before the directory's own files, and
            // imported*, *generated, obj, various, objects and toolsdata are skipped at every
            // level. rootlength cuts off the workspace prefix.
            if (string.IsNullOrEmpty(path)) throw new ArgumentNullException(@"path");
            if (!Directory.Exists(path)) throw new ArgumentException(@"path");

            // copy files of the project
            string[] srSubDirs = Directory.GetDirectories(path);
            int prefixLen = path.Length + 1;
            foreach (string dir in srSubDirs)
            {
                if (dir == null)
                    continue;
                string sDirShortName = dir.Substring(prefixLen);
                string dirShortName = sDirShortName.ToLowerInvariant();
                if (dirShortName.StartsWith(@"imported", StringComparison.OrdinalIgnoreCase) ||
                  dirShortName.EndsWith(@"generated", StringComparison.OrdinalIgnoreCase) ||
                  string.Compare(dirShortName, @"obj", StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(dirShortName, @"various", StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(dirShortName, @"objects", StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(dirShortName, @"toolsdata", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    continue;
                }

                CopyStructureToList(dir, rootlength, ref list);

            }
            // copy files in directory
            string[] files = Directory.GetFiles(path);
            foreach (string s in files)
            {
                if (s == null)
                    continue;
                string longfile = s.Substring(rootlength);
                // The value is the text before the first backslash of the relative path, that is,
                // the top-level directory below the workspace.
                string modpath = longfile.Substring(0, longfile.IndexOf('\\'));
                list.Add(longfile, modpath);
            }
        }

        /// <summary>
        /// Top level of GetObjectList: screens only this object's direct subdirectories, skipping
        /// module directories, which GetObjectList lists separately, then adds the object's own
        /// files. A zero rootlength or a missing directory throws.
        /// </summary>
        private static void AddFrameworkToList(CatWsViewObject scmobject, int rootlength, ref Hashtable list)
        {
            if (scmobject == null) throw new ArgumentNullException(@"scmobject");
            if (list == null) throw new ArgumentNullException(@"list");
            if (rootlength == 0) throw new ArgumentException(@"rootlength");

            string path0 = scmobject.FullPath;

            if (string.IsNullOrEmpty(path0)) throw new ArgumentException(@"path0");
            if (!Directory.Exists(path0)) throw new DirectoryNotFoundException(@"path does not exist: " + path0);

            // copy directory of this FW to new directory
            string[] srSubDirs = Directory.GetDirectories(scmobject.FullPath);
            int prefixLen = scmobject.FullPath.Length + 1;
            foreach (string dir in srSubDirs)
            {
                if (dir == null)
                    continue;
                string sDirShortName = dir.Substring(prefixLen);
                // Upper-casing does not change the result, since every comparison below ignores
                // case; at this level "debug" is skipped but "toolsdata" is not.
                string dirShortName = sDirShortName.ToUpperInvariant();
                if (dirShortName.StartsWith(@"imported", StringComparison.OrdinalIgnoreCase) ||
                  dirShortName.EndsWith(@"generated", StringComparison.OrdinalIgnoreCase) ||
                  string.Compare(dirShortName, @"various", StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(dirShortName, @"obj", StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(dirShortName, @"debug", StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(dirShortName, @"objects", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    continue;
                }

                // skip module directory: they will be copied separatly
                if (CatModule.IsAModule(sDirShortName))
                    continue;

                CopyStructureToList(dir, rootlength, ref list);

            }

            // copy files to new directory
            string[] files = Directory.GetFiles(scmobject.FullPath);
            foreach (string s in files)
            {
                if (s == null)
                    continue;
                string longfile = s.Substring(rootlength);
                string modpath = longfile.Substring(0, longfile.IndexOf('\\'));
                list.Add(longfile, modpath);
            }
        }
        /// <summary>
        /// Init component windows ptr
        /// </summary>
        void InitComponentWindow()
        {
            // The component window is fetched only when the shell reports S_OK for the tool window
            // registered under CatComponentPane's GUID; otherwise _compoWindow stays null and the
            // next CompoWindow read tries again. Failures, such as a missing shell service, are
            // reported.
            try
            {
                var dte = (DTE2)(CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE)));
                var shell = (IVsUIShell)(CatToolServices.Instance.ServiceProvider.GetService(typeof(IVsUIShell)));

                // must check if window is open or not
                IVsWindowFrame windowFrame;
                var guid = typeof(CatComponentPane).GUID;
                int result = shell.FindToolWindow((uint)__VSCREATETOOLWIN.CTW_fMultiInstance, ref guid, out windowFrame);
                if (result != Microsoft.VisualStudio.VSConstants.S_OK) return;

                if (dte != null && dte.Windows != null) _compoWindow = dte.Windows.Item(@"{B382A533-AB11-4bf7-97D4-949831462AE1}");
            }
            catch (Exception ex)
            {
                CatLogManager.SendMail(ex);
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            // Frees the error list provider and the progress dialog; finalization is suppressed
            // since there is nothing else to release.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            if (!disposing) return;
            if (_errorListProvider != null)
            {
                _errorListProvider.Dispose();
               _errorListProvider=null;
            }
            // Going through the property creates the dialog first if it was never shown, then
            // disposes it; clearing the field lets CurActionDlg build a fresh one later.
            CurActionDlg.Dispose();
            _curActionDlg = null;
        }
        #endregion
    }
}
