/*
 * Tests the extension's services without the Visual Studio shell. The workspace service is written
 * through one interface and read through the other. The dependency view model reads a module's
 * LINK_WITH entries and looks each one up on a prerequisite bin folder, and a newer read is shown
 * replacing a cancelled one. The command line client is shown running with its handler's
 * environment. MakeModule and MakePrerequisiteBin lay out folders under Root, and Factory builds
 * the clients that search the bin folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuavaNex.VisualStudio.Common.Infrastructure.CommandLine;
using QuavaNex.VisualStudio.IDE.Application.Local.Services;
using QuavaNex.VisualStudio.IDE.Application.Shell.ViewModels;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;
using QuavaNex.VisualStudio.IDE.Business.Shell.Services;
using Xunit;

namespace CATWSViewBase.Tests
{
    /// <summary>
    /// The start of the extension below the Visual Studio shell: the workspace services, the dependencies of a module,
    /// the command line clients (cmd and where are the stand-ins of stubs/bin)
    /// </summary>
    public class StartTests : TempFolder
    {
        [Fact]
        public void OpenedWorkspaceIsReadBackWithItsFrameworksAndModules()
        {
            // Only FwA has an IdentityCard, so Plain is not a framework even though it holds P.m.
            // CNext under FwA is not expected as a module, which leaves A.m and B.mweb.
            MakeFramework("FwA", "A.m", "B.mweb", "CNext");
            Directory.CreateDirectory(Path.Combine(Root, "Plain", "P.m"));
            // One object serves both interfaces, so values set through the UI interface are read
            // back through the other.
            var state = new WorkspaceService();

            // what MkMkEngineUI.OnFinishOpenTask does with the opened workspace
            IWorkspaceUIService ui = state;
            ui.SetWorkspace(new Workspace(Root));
            ui.SetBuildTime("win_b64");
            ui.SetRunTime("win_b64");

            // what MkMenus.ShowDependencies reads
            IWorkspaceService svc = state;
            Assert.Equal(Root, svc.CurrentWorkspace.Path);
            Assert.Equal("win_b64", svc.BuildTimeArchitecture);
            Framework fw = Assert.Single(svc.CurrentWorkspace.EnumerateFrameworks());
            Assert.Equal("FwA", fw.Name);
            Assert.Equal(new[] { "A.m", "B.mweb" }, fw.EnumerateModules().Select(m => m.Name).OrderBy(n => n));
        }

        [Fact]
        public async Task DependenciesAreTheLinkWithEntriesFoundOrMissingOnThePrerequisitesPath()
        {
            // The Imakefile mixes a commented LINK_WITH, a backslash continuation and OS sections.
            // The expected list keeps JS0GROUP and CATMissingModule, leaves out the intel_a entry,
            // and keeps the Windows_NT and win_b64 entries, in file order.
            Module module = MakeModule("A.m",
                "BUILT_OBJECT_TYPE = SHARED LIBRARY",
                "# LINK_WITH = Commented",
                "LINK_WITH = JS0GROUP \\",
                "            CATMissingModule",
                "OS = intel_a",
                "LINK_WITH = $(LINK_WITH) IntelOnly",
                "OS = Windows_NT",
                "LINK_WITH = $(LINK_WITH) WindowsOnly",
                "OS = win_b64",
                "LINK_WITH = $(LINK_WITH) WinOnly");
            // IntelOnly.dll exists, so its absence from the list comes from its OS section and not
            // from the lookup. WindowsOnly has no DLL and is listed as not found.
            string bin = MakePrerequisiteBin("win_b64", "JS0GROUP.dll", "WinOnly.dll", "IntelOnly.dll");
            var model = new DependencyToolViewModel(Factory(bin));

            await model.ReadDependenciesAsync(module, "win_b64", new CancellationTokenSource());

            Assert.Equal("A.m", model.ModuleName);
            Assert.False(model.IsReading);
            Assert.Equal(new[] { "JS0GROUP", "CATMissingModule", "WindowsOnly", "WinOnly" }, model.Dependencies.Select(d => d.Name));
            Assert.Equal(Path.Combine(bin, "JS0GROUP.dll"), model.Dependencies[0].Location);
            Assert.False(model.Dependencies[1].IsFound);
            Assert.False(model.Dependencies[2].IsFound);
            Assert.True(model.Dependencies[3].IsFound);

            // the name is given to where as one argument
            File.WriteAllText(Path.Combine(bin, "JS0GROUP old.dll"), "");
            // A file name containing a space is found whole rather than split into two arguments.
            Assert.Equal(Path.Combine(bin, "JS0GROUP old.dll"), Factory(bin).Create().Where("JS0GROUP old.dll"));
        }

        [Fact]
        public async Task ReadCancelledByANewReadListsNothingOfItsModule()
        {
            // The first module has three entries and the second has one, so any leftover from the
            // first read would change the count.
            Module first = MakeModule("A.m", "LINK_WITH = JS0GROUP CATMathematics ObjectModelerBase");
            Module second = MakeModule("B.m", "LINK_WITH = CATMathematics");
            string bin = MakePrerequisiteBin("win_b64", "JS0GROUP.dll", "CATMathematics.dll");
            var model = new DependencyToolViewModel(Factory(bin));

            // what MkMenus.ShowDependencies does when it is asked again before the first read ended
            var firstToken = new CancellationTokenSource();
            Task firstRead = model.ReadDependenciesAsync(first, "win_b64", firstToken);
            // The first read is cancelled before the second starts. Both reads are awaited, and
            // only the second module's name and single dependency are expected to remain.
            firstToken.Cancel();
            await model.ReadDependenciesAsync(second, "win_b64", new CancellationTokenSource());
            await firstRead;

            Assert.Equal("B.m", model.ModuleName);
            DependencyViewModel dependency = Assert.Single(model.Dependencies);
            Assert.Equal("CATMathematics", dependency.Name);
        }

        [Fact]
        public void CommandLineRunsWithTheHandlersEnvironment()
        {
            var handler = new CommandLineInfoHandler();
            handler.EnvironmentVariables["CATWS_START_TEST"] = "from the handler";
            var client = new CommandLineClient(handler);

            string output;
            // The echo prints a variable set only in the handler, and exit 3 gives a known code
            // for Run to return.
            int exitCode = client.Run("cmd", "/c echo %CATWS_START_TEST% && exit 3", out output);

            Assert.Equal(3, exitCode);
            Assert.Equal("from the handler", output.Trim());
        }

        private Module MakeModule(string name, params string[] imakefile)
        {
            // Every module goes into FwA. MakeFramework runs again for each module, which is
            // harmless because Directory.CreateDirectory accepts an existing folder.
            string path = Path.Combine(MakeFramework("FwA"), name);
            Directory.CreateDirectory(path);
            File.WriteAllLines(Path.Combine(path, "Imakefile.mk"), imakefile);
            return new Module(path);
        }

        private string MakePrerequisiteBin(string arch, params string[] dlls)
        {
            // The layout is Prereq/arch/code/bin under Root. Each DLL is an empty file, since the
            // tests only check where it is found.
            string bin = Path.Combine(Root, "Prereq", arch, "code", "bin");
            Directory.CreateDirectory(bin);
            foreach (string dll in dlls)
                File.WriteAllText(Path.Combine(bin, dll), "");
            return bin;
        }

        /// <summary>
        /// The factory MkMenus.Initialize makes, its PATH the prerequisite's bin after the system's (here the test run's)
        /// </summary>
        private static CommandPromptClientFactory Factory(string bin)
        {
            // The factory is given a function, so each Create builds a new client with its own
            // handler and PATH.
            return new CommandPromptClientFactory(() =>
            {
                var handler = new CommandLineInfoHandler();
                handler.EnvironmentVariables["PATH"] = string.Join(";", Environment.GetEnvironmentVariable("PATH"), bin);
                return new CommandPromptClient(new CommandLineClient(handler));
            });
        }
    }
}
