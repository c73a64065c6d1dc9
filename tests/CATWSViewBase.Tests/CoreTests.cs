/*
 * Runs the extension's command machinery against the host services: DOS commands run directly or
 * through the queue, the queue's events, the TCK profile environment, compiler line parsing and
 * path handling. Queued commands run off the test thread. Events subscribes to
 * IDEEventManager.CmdTrace and lets a test block until a given command ends or is cancelled.
 * Finished builds the task list's QueuedCommand by reflection, so a command's result is computed
 * as the task list does. Each test first sets the workspace path to Root. An Events object must be
 * created before commands are queued, and disposed to unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EnvDTE;
using Thread = System.Threading.Thread;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSViewBase;
using VisualStudioStandIn;
using Xunit;

namespace CATWSViewBase.Tests
{
    /// <summary>
    /// Command execution, the command queue and its events, the TCK environment, compiler lines
    /// </summary>
    public class CoreTests : TempFolder
    {
        public CoreTests()
        {
            // The tools' outputs checked below name this workspace path.
            CatToolServices.Instance.CurrentWorkspacePath = Root;
        }

        [Fact]
        public void MkRtvRunsInTheWorkspaceAndWritesToTheMkrtvPane()
        {
            // Created before the command is queued, so no event can be missed.
            using (var events = new Events())
            {
                MkmkEngine.MkRtv("-force");
                // Matches on the command line the engine built from its argument.
                var cmd = (CatDosCommand)events.WaitEnd(c => c.Command == "mkrtv -force");
                Assert.Same(CatwsViewTools.Instance().GetBuildOutputPane("Mkrtv"), cmd.OutputPane);
                Assert.Contains("runtime view of " + Root + " refreshed -force", PaneText(cmd));
            }
        }

        [Fact]
        public void MklnkRunsInTheGivenFolderAndWritesToTheMkmkPane()
        {
            string fw = MakeFramework("Fw");
            using (var events = new Events())
            {
                MkmkEngine.Mklnk(fw, "-a");
                // Mklnk appends its option to 'mklnk' and runs in the framework folder it was
                // given.
                var cmd = (CatDosCommand)events.WaitEnd(c => c.Command == "mklnk -a");
                Assert.Same(CatwsViewTools.Instance().GetBuildOutputPane("Mkmk"), cmd.OutputPane);
                Assert.Contains("modules of " + fw + " linked -a", PaneText(cmd));
                // The Summary carries the command's output as well.
                Assert.Contains("modules of " + fw + " linked -a", cmd.Summary);
            }
        }

        [Fact]
        public void EditIdCardShowsMkiceInTheMkmkPane()
        {
            MakeFramework("Fw");
            using (var events = new Events())
            {
                MkmkEngine.EditXmlId("Fw");
                // EditXmlId builds 'mkice -F <framework>'.
                var cmd = (CatDosCommand)events.WaitEnd(c => c.Command == "mkice -F Fw");
                Assert.Contains("identity card " + Path.Combine(Root, "Fw", "IdentityCard", "IdentityCard.xml"), PaneText(cmd));
            }
        }

        [Fact]
        public void PrerequisitesSetAreReadBack()
        {
            string a = Path.Combine(Root, "prereq ws", "A");
            string b = Path.Combine(Root, "prereq ws", "B");
            var paths = new List<string> { a, b };

            Assert.Equal("", MkmkEngine.MkSetPreq(Root, paths));

            // MkSetPreq inserts the workspace itself at the front of the caller's list, so the
            // list passed in is changed.
            Assert.Equal(new[] { Root, a, b }, paths);
            // Reading back gives only the prerequisites, without the workspace, and ReadPrereqFile
            // agrees.
            Assert.Equal(new[] { a, b }, MkmkEngine.MkGetPreq(Root));
            Assert.Equal(new[] { a, b }, CatToolServices.ReadPrereqFile(Root));
        }

        [Fact]
        public void FinishedCommandsGetTheResultOfTheTaskList()
        {
            // The 1>&2 sends mkrtv's output to standard error.
            var mk = new CatDosCommand("Mkmk", "mkrtv -v 1>&2", "Refresh");
            // The run itself returns 0. The task list's result computation then sets ExitCode to
            // -3 for this Mkmk command.
            Assert.Equal(0, CatToolServices.Instance.ExecuteDosCommand(mk));
            object shown = Finished(mk);
            Assert.Equal(-3, mk.ExitCode);
            // DisplayName reads '<title> (<pane>) - <seconds> seconds'.
            Assert.Matches(@"^Refresh \(Mkmk\) - [0-9.,]+ seconds$", Get(shown, "DisplayName"));

            // An Explorer command that starts with exit code 1 is reported as 0.
            var explorer = new CatDosCommand("Other", "Explorer " + Root, "Explore") { ExitCode = 1 };
            Finished(explorer);
            Assert.Equal(0, explorer.ExitCode);
        }

        [Fact]
        public void ExitCodeAndErrorOutputAreKept()
        {
            // 'done' goes to standard output, 'failed' to standard error, and exit 3 sets the exit
            // code.
            var cmd = new CatDosCommand("Test", "echo done && echo failed 1>&2 && exit 3", "Fails");

            Assert.Equal(3, CatToolServices.Instance.ExecuteDosCommand(cmd));

            Assert.Equal(3, cmd.ExitCode);
            Assert.Contains("done", cmd.Trace.ToString());
            // ErrorOutput holds standard error only, and Errtrace holds it as well.
            Assert.Contains("failed", cmd.ErrorOutput);
            Assert.DoesNotContain("done", cmd.ErrorOutput);
            Assert.Contains("failed", cmd.Errtrace);
            Assert.Contains("Exit code: 3", cmd.Summary);
        }

        [Fact]
        public void QueueRunsInOrderOffTheCallersThreadAndTellsEachState()
        {
            // The second command exits with 2, yet the third still runs, so a failure does not
            // stop the queue.
            var cmds = new[] { "echo one", "exit 2", "echo three" }.Select(c => new CatDosCommand("Test", c, c)).ToList();
            using (var events = new Events())
            {
                foreach (var cmd in cmds) CatToolServices.Instance.AddInQueueDosCmd(cmd);
                // Waiting for the last command suffices because the queue runs commands in order.
                events.WaitEnd(c => c == cmds[2]);

                var states = events.Of(cmds);
                Assert.Equal(new[] { cmdStatus.cmdQueued, cmdStatus.cmdRunning, cmdStatus.cmdEnded },
                    states.Where(e => e.Command == cmds[0]).Select(e => e.Status).ToArray());
                var started = states.Where(e => e.Status != cmdStatus.cmdQueued).Select(e => cmds.IndexOf((CatDosCommand)e.Command));
                // Running and ended events come in pairs in queue order (0,0,1,1,2,2), so no
                // command starts before the previous one ends.
                Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, started);
                // Every running event was raised on a thread other than the test's.
                Assert.DoesNotContain(Thread.CurrentThread.ManagedThreadId, events.Threads);
                Assert.Equal(2, cmds[1].ExitCode);
                Assert.Contains("three", cmds[2].Trace.ToString());
            }
        }

        [Fact]
        public void CommandCancelledBeforeItsTurnIsNotRun()
        {
            // sleep 1 keeps the queue busy long enough to cancel the next command before its turn.
            var running = new CatDosCommand("Test", "sleep 1", "Running");
            var cancelled = new CatDosCommand("Test", "echo cancelled", "Cancelled");
            var next = new CatDosCommand("Test", "echo next", "Next");
            using (var events = new Events())
            {
                foreach (var cmd in new[] { running, cancelled, next }) CatToolServices.Instance.AddInQueueDosCmd(cmd);
                // the task list offers Cancel to a queued command and does this
                Assert.True(cancelled.CanBeKilled);
                // The task list puts the UUID in CancelList and sends the cmdCancelled event. Both
                // are done here, and the queue then skips the command.
                CatToolServices.Instance.CancelList.Add(cancelled.UUId);
                IDEEventManager.Instance().SendEvent(new IDEEventArgs(cancelled, cmdStatus.cmdCancelled, stepStatus.stepCanceled, ""));
                events.WaitEnd(c => c == next);

                // The cancelled command only had queued and cancelled events, never running.
                Assert.Equal(new[] { cmdStatus.cmdQueued, cmdStatus.cmdCancelled },
                    events.Of(new[] { cancelled }).Select(e => e.Status).ToArray());
                Assert.Equal("", cancelled.Trace.ToString());
                Assert.Contains("next", next.Trace.ToString());
            }
        }

        [Fact]
        public void TckProfileEnvironmentIsReadBackAndCommandsRunInIt()
        {
            var services = CatToolServices.Instance;
            // Before any profile is set, GetEnvValue gives the process's own environment.
            Assert.Equal(Environment.GetEnvironmentVariable("PATH"), services.GetEnvValue("PATH"));
            try
            {
                services.TckProfile("V5R21");

                Assert.Equal("V5R21", services.GetEnvValue("TCK_ID"));
                // The profile sets both TCK_ID and tck_name.
                Assert.Equal("V5R21", services.GetEnvValue("tck_name"));
                Assert.Contains("TCK_ID=V5R21" + Environment.NewLine, services.BuildEnv);
                var echo = new CatDosCommand("Test", "echo %TCK_ID%", "Echo");
                services.ExecuteDosCommand(echo);
                // Commands run with the profile's variables.
                Assert.Equal("V5R21", echo.Trace.ToString().Trim());

                services.TckProfile("V5R22");
                Assert.Equal("V5R22", services.GetEnvValue("TCK_ID"));

                // An empty profile name leaves the previous profile in place.
                services.TckProfile("");
                Assert.Equal("V5R22", services.GetEnvValue("TCK_ID"));
            }
            finally
            {
                // Reset in finally, so later tests in the same process do not see what this test
                // left in it, even after a failed assertion.
                services.afterChangeDictionary = null;
            }
        }

        [Fact]
        public void OnlyCompilerDiagnosticsBecomeTasksAndErrorsAreCounted()
        {
            // The pane records its calls, which is how the task items are read below.
            var cmd = new CatDosCommand("Mkmk", "mkmk", "Build") { OutputPane = StandIn.Create<OutputWindowPane>() };
            int errors = 0;
            CatToolServices.ParseCompilLine(@"C:\ws\Fw\Mod.m\src\A.cpp(12) : error C2065: 'x' : undeclared identifier", ref errors, cmd);
            CatToolServices.ParseCompilLine(@"C:\ws\Fw\Mod.m\src\A.cpp(30) : warning C4996: 'strcpy' deprecated", ref errors, cmd);
            CatToolServices.ParseCompilLine(@"LINK : fatal error LNK1104: cannot open file 'B.lib'", ref errors, cmd);
            CatToolServices.ParseCompilLine(@"A.obj(7) : fatal error LNK1136: invalid or corrupt file", ref errors, cmd);
            CatToolServices.ParseCompilLine("Compiling A.cpp (Fw/Mod.m)", ref errors, cmd);
            CatToolServices.ParseCompilLine(@"C:\Program Files (x86)\Windows Kits\10\Include\um\winnt.h(123) : warning C4005: 'X': macro redefinition", ref errors, cmd);

            // Three errors: C2065, LNK1104 and LNK1136. The warnings and the progress line count
            // none.
            Assert.Equal(3, errors);
            var tasks = StandIn.Of(cmd.OutputPane).Calls.Where(c => c.Key == "OutputTaskItemString").Select(c => c.Value).ToList();
            // Five task items: one for every line except the 'Compiling' progress line.
            Assert.Equal(5, tasks.Count);
            // Arguments 1, 4, 5 and 6 of each call are the priority, file, line and message.
            Assert.Equal(new object[] { vsTaskPriority.vsTaskPriorityHigh, @"C:\ws\Fw\Mod.m\src\A.cpp", 12, "error C2065: 'x' : undeclared identifier" },
                new[] { tasks[0][1], tasks[0][4], tasks[0][5], tasks[0][6] });
            Assert.Equal(vsTaskPriority.vsTaskPriorityLow, tasks[1][1]);
            Assert.Equal(new object[] { vsTaskPriority.vsTaskPriorityHigh, "LINK", 1, "fatal error LNK1104: cannot open file 'B.lib'" },
                new[] { tasks[2][1], tasks[2][4], tasks[2][5], tasks[2][6] });
            Assert.Equal(new object[] { vsTaskPriority.vsTaskPriorityHigh, "A.obj", 7 }, new[] { tasks[3][1], tasks[3][4], tasks[3][5] });
            Assert.Equal(new object[] { @"C:\Program Files (x86)\Windows Kits\10\Include\um\winnt.h", 123, "warning C4005: 'X': macro redefinition" },
                new[] { tasks[4][4], tasks[4][5], tasks[4][6] });
        }

        [Fact]
        public void OnlyPathsInTheWorkspaceBecomeRelative()
        {
            string file = Path.Combine(Root, "Fw", "Mod.m", "src", "A.cpp");
            Assert.Equal(Path.Combine("Fw", "Mod.m", "src", "A.cpp"), CatToolServices.FromFullPathToRelative(file));
            string sibling = Path.Combine(Root + "_old", "Fw", "A.cpp");
            // Root + '_old' starts with Root's text but is not inside it, so it stays absolute.
            Assert.Equal(sibling, CatToolServices.FromFullPathToRelative(sibling));
        }

        private static string PaneText(CatDosCommand cmd)
        {
            return StandIn.Of(cmd.OutputPane).Text("OutputString");
        }

        /// <summary>
        /// The task list's entry of a finished command, its result computed as the task list does
        /// </summary>
        private static object Finished(IDosCommand cmd)
        {
            // QueuedCommand is looked up by name and created with a non-public constructor allowed
            // (the true argument).
            Type type = typeof(CatToolServices).Assembly.GetType("QuavaNex.VisualStudio.CATWSViewBase.TaskView.QueuedCommand");
            object queued = Activator.CreateInstance(type, true);
            type.GetProperty("dosCommand").SetValue(queued, cmd);
            // The status is set to ended before ComputeCommandResult, which then fills in the
            // result and DisplayName.
            type.GetProperty("status").SetValue(queued, cmdStatus.cmdEnded);
            type.GetMethod("ComputeCommandResult").Invoke(queued, null);
            return queued;
        }

        private static string Get(object o, string property)
        {
            return (string)o.GetType().GetProperty(property).GetValue(o);
        }

        /// <summary>
        /// The events of the command queue while it is listened to
        /// </summary>
        private sealed class Events : IDisposable
        {
            /// <summary>
            /// The queue's threads add to this list, so every access locks it. It is also the
            /// monitor WaitEnd waits on.
            /// </summary>
            private readonly List<IDEEventArgs> _events = new List<IDEEventArgs>();

            public Events()
            {
                Threads = new List<int>();
                IDEEventManager.Instance().CmdTrace += OnEvent;
            }

            public List<int> Threads { get; private set; }

            private void OnEvent(object sender, IDEEventArgs args)
            {
                lock (_events)
                {
                    _events.Add(args);
                    // Thread ids are recorded only for running events, that is, on the thread
                    // where each command starts.
                    if (args.Status == cmdStatus.cmdRunning) Threads.Add(Thread.CurrentThread.ManagedThreadId);
                    // Wakes WaitEnd so it rechecks at once rather than after its 500 ms timeout.
                    Monitor.PulseAll(_events);
                }
            }

            public List<IDEEventArgs> Of(IEnumerable<CatDosCommand> cmds)
            {
                // Returns a copy, so the caller can enumerate it while events keep arriving.
                lock (_events) return _events.Where(e => cmds.Contains(e.Command)).ToList();
            }

            /// <summary>
            /// The first command matching that ended or was cancelled, once it did
            /// </summary>
            public IDosCommand WaitEnd(Func<IDosCommand, bool> match)
            {
                lock (_events)
                {
                    // The 30-second limit covers the whole wait. Monitor.Wait releases the lock
                    // while waiting, so OnEvent can add events.
                    DateTime limit = DateTime.Now.AddSeconds(30);
                    while (true)
                    {
                        var end = _events.FirstOrDefault(e => match(e.Command)
                            && (e.Status == cmdStatus.cmdEnded || e.Status == cmdStatus.cmdCancelled));
                        if (end != null) return end.Command;
                        Assert.True(DateTime.Now < limit, "the command did not end");
                        Monitor.Wait(_events, 500);
                    }
                }
            }

            public void Dispose()
            {
                // IDEEventManager is shared, so a handler left subscribed would keep collecting
                // the events of later tests.
                IDEEventManager.Instance().CmdTrace -= OnEvent;
            }
        }
    }
}
