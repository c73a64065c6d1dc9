/*
 * Tests the workspace model on disk. It covers creating frameworks, modules and data folders
 * through commands that ask for a name, deleting a module, saving the recent list, adding
 * IntelliSense include paths to Visual Studio projects, junction points, and reading the project
 * type from an Imakefile. Each test works in a fresh Root and checks both the files and the tree
 * rebuilt by Tree, which builds a new workspace node on every call. Dialogs are answered by
 * Answer, which polls the open forms on a timer while the job runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EnvDTE;
using Microsoft.VisualStudio.VCProjectEngine;
using QuavaNex.VisualStudio.CATNewBase;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSViewBase;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using VisualStudioStandIn;
using Xunit;

namespace CATWSViewBase.Tests
{
    public class ModelTests : TempFolder
    {
        /// <summary>
        /// Runs a job that asks a name in a CatInputBox: types the name and clicks OK. Message boxes shown meanwhile
        /// are closed; their captions are returned.
        /// </summary>
        private static List<string> Answer(string name, Action job)
        {
            // A Windows Forms timer ticks only while a message loop runs, so the modal box that
            // the job shows is what drives the polling every 50 ms.
            var messages = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The form list is copied first, because clicking OK or closing a box changes
                    // Application.OpenForms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        var box = form as CatInputBox;
                        if (box != null && box.Visible)
                        {
                            box._TBEdit.Text = name;
                            ((Button)box.AcceptButton).PerformClick();
                        }
                        else if (form.GetType().DeclaringType == typeof(MessageBox))
                        {
                            // A message box is recognised by its form's declaring type. Its
                            // caption is recorded before it is closed so tests can count the boxes
                            // and see what they named.
                            messages.Add(form.Text);
                            form.Close();
                        }
                    }
                };
                timer.Start();
                // The job runs on the calling thread and returns once its dialogs are closed; the
                // timer is then disposed.
                job();
            }
            return messages;
        }

        /// <summary>
        /// The names under each framework of the workspace tree, as "Fw/child"
        /// </summary>
        private List<string> Tree()
        {
            // Node 0 is the source-code node. Each framework name is followed by a "Fw/child"
            // entry for each of its children, and the list is sorted so results do not depend on
            // folder order.
            new CatWorkSpace(Root, "ws").GetTreeNode(2, out CatwsViewTreeNode node);
            return node.Nodes[0].Nodes.Cast<TreeNode>()
                .SelectMany(fw => new[] { fw.Text }.Concat(fw.Nodes.Cast<TreeNode>().Select(c => fw.Text + "/" + c.Text)))
                .OrderBy(n => n).ToList();
        }

        [Fact]
        public void NewFrameworkGetsItsIdentityCardAndShowsInTheTree()
        {
            // The input box is answered with FwNew and no message box may appear. The framework
            // gets an IdentityCard.xml that names it and becomes the only entry in the tree.
            Assert.Empty(Answer("FwNew", () => new NewFwCreate(Root).Execute()));

            string idCard = File.ReadAllText(Path.Combine(Root, "FwNew", "IdentityCard", "IdentityCard.xml"));
            Assert.Contains("<Framework Name=\"FwNew\"", idCard);
            Assert.Equal(new[] { "FwNew" }, Tree());
        }

        [Fact]
        public void NewModuleGetsItsLayoutAndShowsInTheTree()
        {
            string fw = MakeFramework("FwA");

            // Answering Geo creates Geo.m with src and LocalInterfaces, plus an Imakefile that
            // ProjectTypeFromImakeFile reads as 3, the value the theory below expects for a shared
            // library.
            Answer("Geo", () => new NewModCreate(fw).Execute());

            string module = Path.Combine(fw, "Geo.m");
            Assert.True(Directory.Exists(Path.Combine(module, "src")));
            Assert.True(Directory.Exists(Path.Combine(module, "LocalInterfaces")));
            string dllName = "";
            Assert.Equal(3, CatwsViewTools.ProjectTypeFromImakeFile(Path.Combine(module, "Imakefile.mk"), ref dllName));
            Assert.Equal(new[] { "FwA", "FwA/Geo.m" }, Tree());
        }

        [Fact]
        public void NewDataFolderShowsInTheTreeAsData()
        {
            string fw = MakeFramework("FwA");

            // The data folder gets the .d suffix in the tree.
            Answer("Resources", () => new NewDataCreate(fw).Execute());

            Assert.Equal(new[] { "FwA", "FwA/Resources.d" }, Tree());
        }

        [Fact]
        public void SecondCreateWithTheSameNameIsRefusedAndLeavesTheFirstUntouched()
        {
            string fw = MakeFramework("FwA");
            // The first module's source and Imakefile are overwritten with known content, so any
            // rewrite by the second create would show.
            Answer("Geo", () => new NewModCreate(fw).Execute());
            string source = Path.Combine(fw, "Geo.m", "src", "Geo.cpp");
            File.WriteAllText(source, "int geo;");
            string imake = Path.Combine(fw, "Geo.m", "Imakefile.mk");
            File.WriteAllText(imake, "BUILT_OBJECT_TYPE=LOAD MODULE");

            // This time the answer already carries the .m suffix and names the existing module.
            // Exactly one message box is expected, and both files must keep their content.
            List<string> messages = Answer("Geo.m", () => new NewModCreate(fw).Execute());

            Assert.Single(messages);
            Assert.Equal("int geo;", File.ReadAllText(source));
            Assert.Equal("BUILT_OBJECT_TYPE=LOAD MODULE", File.ReadAllText(imake));
        }

        [Fact]
        public void DeletedModuleIsGoneFromDiskAndFromTheRefreshedTree()
        {
            MakeFramework("FwA", "A.m", "B.m");
            new CatWorkSpace(Root, "ws").GetTreeNode(2, out CatwsViewTreeNode node);
            // The path is workspace, then source code, then the first framework (FwA, the only
            // one), then the module A.m found by its text.
            var module = (CatwsViewTreeNode)node.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "A.m");

            // The delete goes through the node's associated model object, and Tree then rebuilds
            // the tree from disk.
            module.AssocObject.Delete();

            Assert.False(Directory.Exists(Path.Combine(Root, "FwA", "A.m")));
            Assert.Equal(new[] { "FwA", "FwA/B.m" }, Tree());
        }

        [Fact]
        public void MruIsSavedAndReadBackByAFreshInstance()
        {
            // the list is the user's own file: kept aside and put back
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                       "QuavaNex", "CATWSViewBase", "WsMRU.xml");
            // Holds the original bytes, or null when there was no file, so the finally block can
            // restore or remove it.
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            // The private static singleton field is reached by reflection so it can be cleared,
            // which makes the next WsMRU.Instance load from the saved file.
            FieldInfo instance = typeof(WsMRU).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                var info = new WsOpenInfo(Root, "mkmk", "R2024x", "my.sln", true, false, "");
                WsMRU.Instance.NonScmWsRU.Add(info);
                WsMRU.CurrentWorkspaceInfo = info;
                // StartProgram is set after the entry was added, through CurrentWorkspaceInfo, and
                // the read-back below expects it in the saved entry.
                WsMRU.CurrentWorkspaceInfo.StartProgram = "CNext.exe";
                WsMRU.Instance.Save();

                instance.SetValue(null, null);
                // The entry is taken from the end of the list, where Add put it.
                WsOpenInfo read = WsMRU.Instance.NonScmWsRU.Last();

                // Fields are compared in constructor order: workspace, tool, image, solution, the
                // two flags, then the start program.
                Assert.Equal(new object[] { Root, "mkmk", "R2024x", "my.sln", true, false, "CNext.exe" },
                             new object[] { read.Workspace, read.Tool, read.Image, read.CustomSolution, read.DisableRuntime, read.Is32Bit, read.StartProgram });
            }
            finally
            {
                // Restoring the file and clearing the singleton run even when an assertion fails,
                // so the real list and later tests are left unaffected.
                if (saved != null)
                    File.WriteAllBytes(file, saved);
                else
                    File.Delete(file);
                instance.SetValue(null, null);
            }
        }

        [Fact]
        public void GenerateIntellisenseGivesTheFrameworkProjectTheIncludePathsOfItsHeaderDir()
        {
            // afterChangeDictionary is reset before the variable is set, so the header folder is
            // made under the architecture name that GetEnvValue returns.
            CatToolServices.Instance.afterChangeDictionary = null;
            Environment.SetEnvironmentVariable("MkmkOS_VAR", "win_b64");
            string headerDir = Path.Combine(MakeFramework("FwA"), "ImportedInterfaces", CatToolServices.Instance.GetEnvValue("MkmkOS_VAR"));
            Directory.CreateDirectory(headerDir);
            // HeaderDir.txt lists one include folder per line. The expected compiler setting is
            // those two paths, each followed by a semicolon.
            File.WriteAllLines(Path.Combine(headerDir, "HeaderDir.txt"), new[] { @"C:\ws\FwA\PublicInterfaces", @"C:\preq\FwB\PublicInterfaces" });

            // the solution: a folder holding the project of FwB, not compiled yet, then the framework project of FwA,
            // with a Debug and a Release configuration
            MakeFramework("FwB");
            // Each project answers FullName with a .vcxproj under ToolsData for the visual
            // version, and each item answers SubProject with its project. FwB comes first.
            var items = new List<ProjectItem>();
            foreach (string fw in new[] { "FwB", "FwA" })
            {
                var project = StandIn.Create<Project>();
                StandIn.Of(project).Handlers["get_FullName"] = a => Path.Combine(Root, "ToolsData", CatToolServices.VisualVersion, fw + ".vcxproj");
                var item = StandIn.Create<ProjectItem>();
                StandIn.Of(item).Handlers["get_SubProject"] = a => project;
                items.Add(item);
            }
            // items[1] is the FwA framework project, whose configurations are checked.
            Project fwProject = items[1].SubProject;
            var folder = StandIn.Create<Project>();
            StandIn.Of(folder.ProjectItems).Handlers["GetEnumerator"] = a => items.GetEnumerator();
            var configurations = new[] { StandIn.Create<VCConfiguration>(), StandIn.Create<VCConfiguration>() };
            StandIn.Of(((VCProject)fwProject.Object).Configurations).Handlers["GetEnumerator"] = a => configurations.GetEnumerator();
            // The solution's projects enumerate to a single folder project, so the two projects
            // are reachable only through that folder's items.
            StandIn.Of(Host.Dte.Solution.Projects).Handlers["GetEnumerator"] = a => new[] { folder }.GetEnumerator();
            // Fetches a configuration's C++ compiler tool by name; its
            // AdditionalIncludeDirectories is the value under test.
            Func<VCConfiguration, VCCLCompilerTool> compiler = c => (VCCLCompilerTool)((IVCCollection)c.Tools).Item("VCCLCompilerTool");

            // asked by the user: FwB is told not compiled
            Assert.Equal(new[] { "FwB" }, Answer("", () => CatwsViewTools.AddIntellisense(Root, false)));
            // Every configuration gets the paths, not only the first.
            foreach (VCConfiguration configuration in configurations)
                Assert.Equal(@"C:\ws\FwA\PublicInterfaces;C:\preq\FwB\PublicInterfaces;", compiler(configuration).AdditionalIncludeDirectories);

            // on opening the solution: the same paths, silently
            foreach (VCConfiguration configuration in configurations)
                compiler(configuration).AdditionalIncludeDirectories = "";
            // An empty .sln file is enough here. The workspace path is set so that opening the
            // solution adds the paths.
            string solution = Path.Combine(Root, "ws.sln");
            File.WriteAllText(solution, "");
            CatToolServices.Instance.CurrentWorkspacePath = Root;
            Assert.Empty(Answer("", () => CatwsViewTools.OpenSolutionExplorer(solution)));
            foreach (VCConfiguration configuration in configurations)
                Assert.Equal(@"C:\ws\FwA\PublicInterfaces;C:\preq\FwB\PublicInterfaces;", compiler(configuration).AdditionalIncludeDirectories);

            // the solution opened with no workspace path set: no include paths, and no exception out of the opening thread
            CatToolServices.Instance.CurrentWorkspacePath = null;
            // No dialog is expected, so the call is made without Answer. The solution is still
            // opened, which makes two recorded Open calls on the solution in total.
            CatwsViewTools.OpenSolutionExplorer(solution);
            Assert.Equal(2, StandIn.Of(Host.Dte.Solution).Calls.Count(c => c.Key == "Open"));
        }

        [Fact]
        public void JunctionPointShowsTheTargetFolderAndIsNotOverwritten()
        {
            // The target holds a file, so reading that file through the link shows the junction
            // resolves to the target.
            string target = Path.Combine(Root, "FwA", "Web.mweb", "src");
            Directory.CreateDirectory(target);
            File.WriteAllText(Path.Combine(target, "index.html"), "<html/>");
            string link = Path.Combine(Root, "src");

            JunctionPoint.Create(link, target, false);

            Assert.Equal("<html/>", File.ReadAllText(Path.Combine(link, "index.html")));
            // Creating a junction again where the link already exists, with false as the last
            // argument, is expected to throw IOException.
            Assert.Throws<IOException>(() => JunctionPoint.Create(link, Root, false));
        }

        /// <summary>
        /// LOAD MODULE gives 1, while SHARED LIBRARY (with spaces allowed around the equals sign)
        /// and RUNTIME DATA both give 3. In every case dllName is taken from PROGRAM_NAME.
        /// </summary>
        [Theory]
        [InlineData("BUILT_OBJECT_TYPE=LOAD MODULE", 1)]
        [InlineData("BUILT_OBJECT_TYPE = SHARED LIBRARY", 3)]
        [InlineData("BUILT_OBJECT_TYPE=RUNTIME DATA", 3)]
        public void ProjectTypeFromImakeFileFollowsBuiltObjectType(string builtObjectType, int projectType)
        {
            string imake = Path.Combine(Root, "Imakefile.mk");
            // A comment line comes first, and other keys follow the type line, so the reader has
            // to scan past lines that do not concern it.
            File.WriteAllLines(imake, new[] { "# module", builtObjectType, "PROGRAM_NAME = GeoTool", "LINK_WITH = JS0GROUP" });
            string dllName = "";

            Assert.Equal(projectType, CatwsViewTools.ProjectTypeFromImakeFile(imake, ref dllName));
            Assert.Equal("GeoTool", dllName);
        }
    }
}
