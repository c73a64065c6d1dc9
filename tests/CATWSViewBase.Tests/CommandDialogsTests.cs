/*
 * Drives the extension's dialogs as a user would and checks what they return and save. Each test
 * puts files under Root, arms WhenShown with the clicks to make, calls the code that shows the
 * dialog modally, then calls Check. WhenShown polls Application.OpenForms on a Windows Forms
 * timer. That timer ticks inside the modal message loop of ShowDialog, so the callback runs while
 * the caller is blocked. An exception thrown in the callback is stored and the dialog is
 * cancelled, so the caller returns, and Check then rethrows it. WhenShown must be armed before the
 * dialog opens, and Check called after it closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSDialog.model;
using QuavaNex.VisualStudio.CATWSViewBase;
using VisualStudioStandIn;
using Xunit;

namespace CATWSViewBase.Tests
{
    public class CommandDialogsTests : TempFolder
    {
        public CommandDialogsTests()
        {
            // CurrentWorkspacePath is shared static state, so the workspace files the tests check,
            // such as ToolsData/VisualStudio/ODTList.txt, land under Root unless a test points it
            // elsewhere.
            CatToolServices.Instance.CurrentWorkspacePath = Root;
        }

        /// <summary>
        /// Searches all descendants (the true argument), and Single throws if the name matches no
        /// control or several, so a renamed or duplicated control fails the test at once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Clicks whatever button the form declares as its AcceptButton, just as Enter would.
        /// </summary>
        private static void PressOK(Form form)
        {
            ((Button)form.AcceptButton).PerformClick();
        }

        /// <summary>
        /// Acts on the dialog of type T once it is shown (as a person would), then lets the caller go on
        /// </summary>
        private static Func<Exception> WhenShown<T>(Action<T> act) where T : Form
        {
            // Both closures capture this variable, so what the tick handler writes is what the
            // returned function later reads.
            Exception failure = null;
            // Polling every 50 ms is used because the caller is blocked in a modal loop, and only
            // a timer on the UI thread's message loop gets to run then.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Only a visible form counts, so a form of that type that is created but not yet
                // shown is skipped until a later tick.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // Stopped before acting, so a tick raised while act is still pumping messages
                // cannot run act a second time.
                timer.Stop();
                try
                {
                    act(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    // Cancelling ends the modal loop, so the blocked caller returns instead of
                    // hanging and the test reaches Check.
                    form.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
            // Call this after the dialog has closed. Disposing also stops the timer, and if no
            // matching form ever showed, null is returned.
            return () =>
            {
                timer.Dispose();
                return failure;
            };
        }

        /// <summary>
        /// Wraps the stored exception, so an assertion that failed inside the dialog appears as the
        /// inner exception of the test's failure.
        /// </summary>
        private static void Check(Func<Exception> shown)
        {
            Exception failure = shown();
            if (failure != null)
                throw new Exception("dialog step failed", failure);
        }

        /// <summary>
        /// Creates the parent folders first, because File.WriteAllText does not. Returns the full
        /// path.
        /// </summary>
        private string Write(string relativePath, string text)
        {
            string path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void BuildOptionsChosenAreReturnedAndKept()
        {
            // The callback ticks the warning and debug boxes and enters extra options padded with
            // spaces.
            var shown = WhenShown<MkMkOptionDlg>(dlg =>
            {
                dlg._WarningChk.Checked = true;
                dlg._debugChk.Checked = true;
                Find<TextBox>(dlg, "_ExtraTB").Text = " -j 4 ";
                PressOK(dlg);
            });

            // GetCompilationOptions shows the option dialog modally, so the WhenShown callback
            // runs during this call.
            Assert.True(CATWSViewToolBarAdaptor.GetCompilationOptions(out string options));
            Check(shown);

            // Warning gives -W and Debug gives -g, then the extra text follows trimmed of its
            // outer spaces, all joined by single spaces.
            Assert.Equal("-W -g -j 4", options);
            // Reads back the saved options. Edit and Force were never touched, so the test expects
            // them false.
            MkmkOptions kept = MkmkOptions.Get();
            Assert.True(kept.Warning && kept.Debug && !kept.Edit && !kept.Force);
            Assert.Equal(options, kept.Options);
            // Build all shows no dialog: the saved options give the same string
            using (var dlg = new MkMkOptionDlg(kept))
                Assert.Equal(options, dlg.GetFullOptions());
        }

        [Fact]
        public void PrerequisitesAreOrderedAndTheCopyTargetGiven()
        {
            string target = Path.Combine(Root, "local");
            // The list starts as P1, P2, P3.
            using (var dd = new PrereqDlg(new List<string> { "P1", "P2", "P3" }))
            {
                var shown = WhenShown<PrereqDlg>(dlg =>
                {
                    ListBox list = Find<ListBox>(dlg, "_PathLB");
                    // Trace: selecting index 2 (P3) and pressing Up gives P1, P3, P2. Removing
                    // index 0 (P1) then leaves P3, P2, which GetPathList returns below.
                    list.SelectedIndex = 2;
                    Find<Button>(dlg, "_UpBtn").PerformClick();
                    list.SelectedIndex = 0;
                    Find<Button>(dlg, "_RemoveBtn").PerformClick();
                    Find<TextBox>(dlg, "_ExeTB").Text = "CNEXT";
                    // With checkBox1 ticked, GetPathList fills its ref argument with the text of
                    // targetPathEB.
                    dlg.checkBox1.Checked = true;
                    dlg.targetPathEB.Text = target;
                    PressOK(dlg);
                });
                Assert.Equal(DialogResult.OK, dd.ShowDialog());
                Check(shown);

                string path = null;
                Assert.Equal(new[] { "P3", "P2" }, dd.GetPathList(ref path));
                Assert.Equal(target, path);
                Assert.Equal("CNEXT", dd.Executable);

                // Unticking the box after the dialog has closed is enough for GetPathList to leave
                // path null, so the box is read when GetPathList is called.
                dd.checkBox1.Checked = false;
                path = null;
                dd.GetPathList(ref path);
                Assert.Null(path);
            }
        }

        [Fact]
        public void TestWizardGivesTheMkodtCommandParts()
        {
            // Test scripts sit under <framework>.tst/FunctionTests/<folder>. The InputData script
            // is written so the list below shows it is not offered.
            Write(Path.Combine("FwA.tst", "FunctionTests", "TestCases", "T1.sh"), "");
            Write(Path.Combine("FwA.tst", "FunctionTests", "TestCases", "T2.sh"), "");
            Write(Path.Combine("FwB.tst", "FunctionTests", "SwitchTestCases", "S1.sh"), "");
            Write(Path.Combine("FwB.tst", "FunctionTests", "InputData", "in.sh"), "");

            // as MkMenus.OnReplayODT joins them
            var wf = new CatWizardForm { Text = "ODT" };
            var odtselect = new CatodtSelectPane();
            wf.AddTab(odtselect);
            var odtoptions = new CatodtOptionPane();
            // ReadOptions loads the saved choices before the pane joins the wizard, so the wizard
            // opens with them.
            odtoptions.ReadOptions();
            wf.AddTab(odtoptions);
            wf.StartDialog();
            var shown = WhenShown<CatWizardForm>(dlg =>
            {
                CheckedListBox tests = Find<CheckedListBox>(dlg, "_TestCasesCLB");
                // Each item reads '<framework>.tst <folder> <script name without .sh>'.
                Assert.Equal(new[] { "FwA.tst TestCases T1", "FwA.tst TestCases T2", "FwB.tst SwitchTestCases S1" }, tests.Items.Cast<string>());
                // Index 2 is ticked before index 1, yet the saved list below puts T2 first, so the
                // file follows item order, not click order.
                tests.SetItemChecked(2, true);
                tests.SetItemChecked(1, true);
                // The first OK moves from the select page to the option page. The second OK closes
                // the wizard.
                PressOK(dlg);
                // The trailing space is dropped: the options below end in ' -NoPert'.
                Find<TextBox>(dlg, "_OthersTB").Text = "-NoPert ";
                PressOK(dlg);
            });
            Assert.Equal(DialogResult.OK, wf.ShowDialog());
            Check(shown);

            // The double space after 'mkodt' comes from joining ' mkodt ' with ' -d'. GetOptions
            // then supplies its own leading space.
            string cmdmk = " mkodt " + @" -d """ + CatToolServices.Instance.CurrentWorkspacePath + @""" -L """ +
                           odtselect.GetOdtListFile() + @"""";
            cmdmk += odtoptions.GetOptions();
            // Persists the option choices that the new models read back at the end of the test.
            odtoptions.SaveOptions();
            wf.Dispose();

            // GetOdtListFile wrote the ticked tests here, one per line.
            string list = Path.Combine(Root, "ToolsData", "VisualStudio", "ODTList.txt");
            Assert.Equal(" mkodt  -d \"" + Root + "\" -L \"" + list + "\" -NoPert", cmdmk);
            Assert.Equal(new[] { "FwA.tst TestCases T2", "FwB.tst SwitchTestCases S1" }, File.ReadAllLines(list));
            // the next replay starts from the same choices
            Assert.Equal(" -NoPert", new OdtOptionPaneModel().OthersOptions);
            Assert.Equal(2, new OdtSelectPaneModel().SelectedTestCases.Count);
        }

        [Fact]
        public void InternalOptionsShareTheOdtOptionsFile()
        {
            // This pane and the public ODT pane share one options file, which the second half of
            // the test checks.
            var pane = new CATIntODTOptionPanel();
            pane.ReadOptions();
            Find<NumericUpDown>(pane, "_JobsNUD").Value = 4;
            Find<RadioButton>(pane, "_MemoryCheckRB").Checked = true;
            Find<TextBox>(pane, "_OthersTB").Text = "-k";
            // A job count of 4 gives ' -j 4', and the others text follows after one space.
            Assert.Equal(" -j 4 -k", pane.GetOptions());
            Assert.True(pane.ReplayMemoryCheck());
            Assert.False(pane.ActivateCoverage());
            pane.SaveOptions();

            // the public pane changes only its own option
            var model = new OdtOptionPaneModel { OthersOptions = "-html" };
            // Saving the public model changes only OthersOptions. The job count and memory check
            // saved by the internal pane survive, as the reads below show.
            model.SaveOptions();

            var read = new OdtIntOptionPaneModel();
            Assert.Equal("4", read.NumberOfJobs);
            Assert.True(read.WithReplayMemoryCheck);
            Assert.Equal(" -j 4 -html", read.GetOptions);
            // A job count of 1 adds no -j option, as the expected ' -html' shows.
            read.NumberOfJobs = "1";
            Assert.Equal(" -html", read.GetOptions);
        }

        [Fact]
        public void CopyFrameworkCommandsCopyTheCheckedFrameworks()
        {
            // P1 holds FwA, and P2 holds FwA and FwB. ToolsData has no IdentityCard folder and is
            // not listed below as a framework.
            string p1 = Path.Combine(Root, "P1"), p2 = Path.Combine(Root, "P2");
            Directory.CreateDirectory(Path.Combine(p1, "FwA", "IdentityCard"));
            Directory.CreateDirectory(Path.Combine(p2, "FwA", "IdentityCard"));
            Directory.CreateDirectory(Path.Combine(p2, "FwB", "IdentityCard"));
            Directory.CreateDirectory(Path.Combine(p2, "ToolsData"));
            string ws = Path.Combine(Root, "ws");
            CatToolServices.Instance.CurrentWorkspacePath = ws;

            // Given FwB, the model picks P2, the only prerequisite that holds it, and FwB is
            // already checked, as the first xcopy line shows.
            var model = new CopyFrameworkModel(new List<string> { p1, p2 }, "FwB");
            Assert.Equal(p2, model.SelectedPrerequisite);
            Assert.Equal(new[] { "FwA", "FwB" }, model.Frameworks);
            model.SelectedFrameworks.Add("FwA");
            // One xcopy per checked framework, in the order checked. The target ends with a
            // backslash so xcopy takes it as a folder. /E /I /Y /Q copy subfolders, assume a
            // folder target, overwrite without asking, and list nothing.
            Assert.Equal(new[]
                {
                    "xcopy \"" + Path.Combine(p2, "FwB") + "\" \"" + Path.Combine(ws, "FwB") + "\\\" /E /I /Y /Q",
                    "xcopy \"" + Path.Combine(p2, "FwA") + "\" \"" + Path.Combine(ws, "FwA") + "\\\" /E /I /Y /Q"
                }, model.CommandLine);

            // After switching to P1, the model gives no commands, even though FwA exists there.
            model.SelectedPrerequisite = p1;
            Assert.Empty(model.CommandLine);
        }

        [Fact]
        public void ImportSettingsCopiesOnlyTheFilesAsked()
        {
            string origin = Path.Combine(Root, "origin");
            // Every settings file exists in both folders with different text, so each result shows
            // whether that file was copied.
            foreach (string file in new[] { "env.dat", Path.Combine("VisualStudio", "mkmkOptions.xml"), Path.Combine("VisualStudio", "ODTOptions.xml") })
            {
                Write(Path.Combine("origin", "ToolsData", file), "from origin");
                Write(Path.Combine("ws", "ToolsData", file), "mine");
            }
            string ws = Path.Combine(Root, "ws");
            CatToolServices.Instance.CurrentWorkspacePath = ws;

            var shown = WhenShown<ImportSettingsDlg>(dlg =>
            {
                Find<TextBox>(dlg, "_OriginTB").Text = origin;
                // Unticking the mkmk box keeps the workspace's mkmkOptions.xml, while the other
                // two files are still copied.
                Find<CheckBox>(dlg, "_MkmkChk").Checked = false;
                PressOK(dlg);
            });
            MkmkEngine.ImportSettings();
            Check(shown);

            string tools = Path.Combine(ws, "ToolsData");
            Assert.Equal("from origin", File.ReadAllText(Path.Combine(tools, "env.dat")));
            Assert.Equal("mine", File.ReadAllText(Path.Combine(tools, "VisualStudio", "mkmkOptions.xml")));
            Assert.Equal("from origin", File.ReadAllText(Path.Combine(tools, "VisualStudio", "ODTOptions.xml")));
        }

        [Fact]
        public void EnvironmentEditedIsSeenByTheRuntimeEnvironmentCommand()
        {
            // The blank line makes no grid row: rows are A, B and C=x=y, so row 1 is B and
            // RemoveAt(2) removes C, leaving A, B and the added D.
            Write(Path.Combine("ToolsData", "env.dat"), "A=1\nB=2\n\nC=x=y\n");

            var shown = WhenShown<EnvVarDlg>(form =>
            {
                DataGridView grid = Find<DataGridView>(form, "_VarGrid");
                grid.Rows[1].Cells[1].Value = "3";
                grid.Rows.RemoveAt(2);
                grid.Rows.Add("D", "4");
                PressOK(form);
            });
            // ManageEnvironment shows the dialog, then the runtime environment command writes its
            // listing to the Mkmk pane, as the checks below read.
            MkmkEngine.ManageEnvironment();
            Check(shown);

            // The list begins with a newline and holds one NAME=value per line.
            string list = EnvVarDlg.CompleteVarList();
            Assert.Equal(new[] { "A=1", "B=3", "D=4" }, list.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            Assert.StartsWith(Environment.NewLine, list);
            string mkenv = StandIn.Of(CatwsViewTools.Instance().GetBuildOutputPane("Mkmk")).Text("OutputString");
            Assert.Contains("mkenv: runtime environment of " + Root, mkenv);
            Assert.Contains(Environment.NewLine + "B=3" + Environment.NewLine, mkenv);
            Assert.Contains(Environment.NewLine + "D=4" + Environment.NewLine, mkenv);
        }

        [Fact]
        public void ProviderDialogClosesWithOKOnlyOnceTheProviderFinished()
        {
            // FinishCode -1 makes Finish report failure, so the first OK has to leave the dialog
            // open.
            using (var form = new ProviderForm(new List<CATWSViewToolBarAdaptor> { new CATWSViewToolBarAdaptor() }) { FinishCode = -1 })
            {
                var shown = WhenShown<ProviderForm>(dlg =>
                {
                    PressOK(dlg);
                    Assert.Equal(DialogResult.None, dlg.DialogResult);
                    dlg.FinishCode = 0;
                    PressOK(dlg);
                });
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Check(shown);
                // WsName is what Finish wrote through its ref argument, here the workspace path.
                Assert.Equal(Root, form.WsName);
            }

            // no adaptor provides the open dialog: OK does nothing, Cancel closes it
            using (var form = new CatOpenForm(new List<CATWSViewToolBarAdaptor> { new CATWSViewToolBarAdaptor() }, ""))
            {
                // With no providing adaptor, this OK must leave the form open for the Cancel click
                // that follows it.
                var shown = WhenShown<CatOpenForm>(dlg =>
                {
                    PressOK(dlg);
                    ((Button)dlg.CancelButton).PerformClick();
                });
                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                Check(shown);
            }
        }

        /// <summary>
        /// The dialog over providers whose finish step gives FinishCode (a provider interface names WPF types,
        /// which Mono does not load)
        /// </summary>
        private sealed class ProviderForm : CatProviderForm
        {
            /// <summary>
            /// Read by Finish on each OK. The test sets it to -1 to keep the dialog open, then to 0
            /// before the second OK.
            /// </summary>
            public int FinishCode;

            public ProviderForm(List<CATWSViewToolBarAdaptor> adaptors) : base(adaptors, "", "Open") { }

            /// <summary>
            /// Every other provider hook gives a fixed answer, so only Finish decides how OK ends.
            /// </summary>
            protected override string ProviderName(CATWSViewToolBarAdaptor bar) { return "Test"; }
            protected override Control ActivatePage(CATWSViewToolBarAdaptor bar, string wsName) { return new Panel(); }
            protected override bool Validation(CATWSViewToolBarAdaptor bar) { return true; }
            protected override int Cancel(CATWSViewToolBarAdaptor bar) { return 0; }

            protected override int Finish(CATWSViewToolBarAdaptor bar, ref string wsName)
            {
                wsName = CatToolServices.Instance.CurrentWorkspacePath;
                return FinishCode;
            }
        }

        [Fact]
        public void ServersAreReadFromTheListFile()
        {
            // The second site has no dashBoardUrl attribute, so that field stays null.
            string file = Write("servers.xml",
                "<RemoteSites>\n" +
                "  <RemoteSite name=\"R2024x\" spaceUrl=\"https://s.example/3dspace\" dashBoardUrl=\"https://s.example/3ddashboard\"/>\n" +
                "  <RemoteSite name=\"Test\" spaceUrl=\"https://t.example/3dspace\"/>\n" +
                "</RemoteSites>\n");

            List<RemoteSite> sites = RemoteSite.ReadList(file);

            Assert.Equal(new[] { "R2024x", "Test" }, sites.Select(s => s.name));
            Assert.Equal("https://s.example/3dspace", sites[0].spaceUrl);
            Assert.Equal("https://s.example/3ddashboard", sites[0].dashBoardUrl);
            Assert.Null(sites[1].dashBoardUrl);
            // An empty file gives an empty list rather than an exception.
            Assert.Empty(RemoteSite.ReadList(Write("empty.xml", "")));
        }
    }
}
