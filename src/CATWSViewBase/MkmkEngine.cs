/*
 * Wraps workspace build tools such as mkmk, mklnk, mkrtv, mkCheckSource and mkscc as static entry
 * points that each build a command line and hand it to CatToolServices as a CatDosCommand. Each
 * command is either queued through AddInQueueDosCmd or run through ExecuteDosCommand. Output goes
 * to named build output panes and, for compile-style commands, to the error list through
 * ErrorListPvd. Two nested command subclasses parse tool output: MkmkDosCmd hands each line to
 * CatToolServices.ParseCompilLine, while MkmkCheckSourceDosCmd parses "path(line): error" lines
 * itself and stops the tool after more than 100 errors. MkCheckSource2 also reads an XML report
 * from the workspace's ToolsData folder and turns its entries into task items, and the remaining
 * methods handle prerequisites, environment dialogs and copying settings between workspaces.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.Common.Application.Services;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
    // Static class
    public sealed class MkmkEngine
    {
        /// <summary>
        /// Runs mkGetPreq and returns its trace output as a list of paths, one per line; sourcePath
        /// must not be null.
        /// </summary>
        public static List<string> MkGetPreq(string sourcePath)
        {
            if (sourcePath == null) throw new ArgumentNullException("sourcePath");

            List<string> pathList = new List<string>();
            CatDosCommand cmd = new CatDosCommand("TCK", "mkGetPreq", CATWSViewBase_nls.GetPrerequisitePaths);
            CatToolServices.Instance.ExecuteDosCommand(cmd);

            // The loop starts at index 1, so the first non-empty line of the trace is dropped and
            // every later line becomes one entry: a trace of "header", "C:\A", "C:\B" gives
            // ["C:\A", "C:\B"]. Blank lines are removed by the split, and a trace with one line or
            // none gives an empty list.
            string[] paths = cmd.Trace.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            for (int j = 1; j < paths.Length; j++) pathList.Add(paths[j]);

            return pathList;
        }

        /// <summary>
        /// Passes the prerequisite list to the tool as a single -p argument and returns the
        /// command's error trace. For ["C:\A", "C:\B"] the command text is mkGetPreq -p
        /// "C:\A;C:\B;", with a semicolon after every entry; an empty list gives mkGetPreq -p "".
        /// The command runs in sourcePath and reports to the Mkmk pane and the error list.
        /// </summary>
        public static string MkSetPreq(string sourcePath, List<string> pathList)
        {
            if (sourcePath == null) throw new ArgumentNullException("sourcePath");
            if (pathList == null) throw new ArgumentNullException("pathList");

            string csvPaths = pathList.Aggregate<string, string>("mkGetPreq -p \"", (current, cs) => current + (cs + ";"));
            csvPaths += "\"";

            CatDosCommand cmd = new CatDosCommand("TCK", csvPaths, CATWSViewBase_nls.SetPrerequisitePaths) { WorkingPath = sourcePath };
            cmd.OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk");
            cmd.ErrorListPvd = CatwsViewTools.Instance().ErrorListPvd;
            CatToolServices.Instance.ExecuteDosCommand(cmd);

            // After the command has run, the current workspace path is inserted at the front of
            // the caller's own list, so the caller sees its list changed; a second call with the
            // same list would send that workspace path as well.
            pathList.Insert(0, CatToolServices.Instance.CurrentWorkspacePath);

            return cmd.Errtrace;
        }

        /// <summary>
        /// Builds one mkcopypreq command that copies prerequisite files from every path except the
        /// target into target. For paths ["C:\A", "C:\T"] and target "C:\T" the text is mkcopypreq
        /// -p "C:\A;" -t "C:\T". The comparison is ordinal string equality, so a target spelled
        /// with different case or a trailing slash is not filtered out.
        /// </summary>
        public static void MkCopyPreq(string sourcePath, IEnumerable<string> paths, string target)
        {
            if (sourcePath == null) throw new ArgumentNullException("sourcePath");
            if (paths == null) throw new ArgumentNullException("paths");
            if (target == null) throw new ArgumentNullException("target");

            string csvPaths = "mkcopypreq -p \"";
            foreach (string v in paths) if (v != target) csvPaths = csvPaths + v + ";";
            csvPaths += "\"";
            csvPaths = csvPaths + " -t \"" + target + "\"";

            // The target folder is created first if missing; CreateDirectory also builds any
            // missing parent folders.
            if (!Directory.Exists(target)) Directory.CreateDirectory(target);

            CatDosCommand cmd = new CatDosCommand("TCK", csvPaths, CATWSViewBase_nls.LocalCopyOfPrerequisiteFiles) { WorkingPath = sourcePath, OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk") };
            //Show Output window
            IVsWindowFrame f = cmd.OutputPane as IVsWindowFrame;
            // The pane is shown only when the pane object also implements IVsWindowFrame;
            // otherwise the command is queued without bringing any window up.
            if (f != null) f.Show();
            cmd.Category = "MISC";
            // queue internal command
            CatToolServices.Instance.AddInQueueDosCmd(cmd);
        }

        /// <summary>
        /// Queues mkrtv with an optional argument string: "" gives mkrtv and "-a" gives mkrtv -a.
        /// EnableRestart and the MISC category are handed to the queue along with the command.
        /// </summary>
        public static void MkRtv(string option = "")
        {
            string cmd = "mkrtv";

            if (!string.IsNullOrEmpty(option)) cmd = cmd + " " + option;

            CatDosCommand cdc = new CatDosCommand("Mkmk", cmd, CATWSViewBase_nls.RefreshTheRuntimeView)
            {
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkrtv"),
                Category = "MISC",
                EnableRestart = true
            };

            //Show Output pane window
            IVsWindowFrame f = cdc.OutputPane as IVsWindowFrame;
            if (f != null) f.Show();

            CatToolServices.Instance.AddInQueueDosCmd(cdc);
        }

        /// <summary>
        /// Queues a build of sourcePath. Open documents are saved first, so the tool compiles what
        /// the editor holds.
        /// </summary>
        public static void Mkmk(string sourcePath, string option, bool addMkRtv=false)
        {
            if (sourcePath == null) throw new ArgumentNullException("sourcePath");
            if (option == null) throw new ArgumentNullException("option");
            IAnalyticsService ans = Package.GetGlobalService(typeof(IAnalyticsService)) as IAnalyticsService;

            CatwsViewTools.SaveAllDocuments();

            // When the mkmkbranch environment value is non-empty, -brief is added unless the
            // option text already contains it anywhere as a substring. With option "-a" and the
            // value set, the command is mkmk -a -brief; with addMkRtv it becomes mkmk -a -brief &&
            // mkrtv, so in the shell mkrtv runs only if mkmk succeeds.
            bool isMkmkBranch = !string.IsNullOrEmpty(CatToolServices.Instance.GetEnvValue("mkmkbranch"));
            if (isMkmkBranch && !option.Contains("-brief")) option += " -brief";

            string cmd = "mkmk " + option;
            if (addMkRtv) cmd += " && mkrtv";
            CatDosCommand cdc = new MkmkDosCmd(CATWSViewBase_nls.Build, cmd, CATWSViewBase_nls.BuildCode)
            {
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk"),
                WorkingPath = sourcePath,
                ErrorListPvd = CatwsViewTools.Instance().ErrorListPvd,
                EnableRestart = true,
                Category = "MKMK"
            };
            // MkmkDosCmd parses each output line for compiler diagnostics that feed the error
            // list.
            CatToolServices.Instance.AddInQueueDosCmd(cdc);

            // The usage event is sent right after queuing, and only when the analytics service was
            // found; a missing service is skipped without error.
            if (ans != null) ans.SendEventAsync("usage.rdTools.ideExtension.VisualStudio.buildWorkspaceCompletedEvent");
        }

        public static void EditXmlId(string fwName)
        {
            // An empty framework name is rejected with ArgumentNullException, just like null;
            // otherwise mkice -F name is queued.
            if (string.IsNullOrEmpty(fwName)) throw new ArgumentNullException("fwName");

            string cmd = "mkice -F " + fwName;
            CatDosCommand cdc = new MkmkDosCmd(CATWSViewBase_nls.EditIdCard, cmd, CATWSViewBase_nls.EditId) { OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk"), Category = "MKMK", EnableRestart = true };

            CatToolServices.Instance.AddInQueueDosCmd(cdc);
        }

        public static void MkCheckSource(string path, string option)
        {
            // A null option selects every item through "*", giving mkCheckSource * -msdev with a
            // trailing space.
            if (option == null) option = "*";

            string cmd = "mkCheckSource " + option + " -msdev ";

            // MkmkCheckSourceDosCmd turns each diagnostic line of the tool into a task item and
            // stops the tool after more than 100 errors.
            CatDosCommand cdc = new MkmkCheckSourceDosCmd(CATWSViewBase_nls.CheckingCode, cmd, CATWSViewBase_nls.CheckingCode)
            {
                WorkingPath = path,
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("MkCheck"),
                ErrorListPvd = CatwsViewTools.Instance().ErrorListPvd,
                Category = "MISC",
                EnableRestart = true
            };

            CatToolServices.Instance.AddInQueueDosCmd(cdc);
        }

        /// <summary>
        /// Runs mkscc through ExecuteDosCommand with IsModal set, then loads the checker's XML
        /// report and turns each listed error into a task item. A null option becomes "*", as in
        /// MkCheckSource.
        /// </summary>
        public static void MkCheckSource2(string path, string option)
        {
            if (option == null) option = "*";

            string cmd = "mkscc " + option + " -msdev ";

            CatDosCommand cdc = new MkmkCheckSourceDosCmd(CATWSViewBase_nls.CheckingCode, cmd, CATWSViewBase_nls.CheckingCode)
            {
                WorkingPath = path,
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("MkCheck"),
                ErrorListPvd = CatwsViewTools.Instance().ErrorListPvd,
                Category = "MISC",
                EnableRestart = true,
                IsModal = true
            };

            //Update the errors in Error List
            CatToolServices.Instance.ExecuteDosCommand(cdc);

            try
            {
                // The report is read from ToolsData\mkcsc\msdev.xml under the current workspace;
                // if the file is absent, nothing more is done.
                string tdiagXml = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", "mkcsc", "msdev.xml");
                if (File.Exists(tdiagXml))
                {
                    string xml = File.ReadAllText(tdiagXml);
                    var doc = new System.Xml.XmlDocument();
                    // Clearing XmlResolver stops the document from resolving external entities or
                    // DTDs while it loads.
                    doc.XmlResolver = null;
                    doc.LoadXml(xml);

                    // cpp and java map an errorType to a message template, one map per language
                    // section of the report. Dictionary.Add throws on a repeated errorType, and
                    // that exception, like any other in this block, is swallowed by the empty
                    // catch at the end, so none of the remaining entries is reported.
                    Dictionary<string, string> cpp = new Dictionary<string, string>();
                    Dictionary<string, string> java = new Dictionary<string, string>();

                    var nodeList = doc.SelectNodes("Root/cpp1/ErrorDescription/Description");
                    if (nodeList != null)
                    {
                        foreach (System.Xml.XmlNode node in nodeList)
                        {
                            if (node.Attributes != null)
                                cpp.Add(node.Attributes["errorType"].InnerText, node.Attributes["desc"].InnerText);
                        }
                    }

                    nodeList = doc.SelectNodes("Root/java1/ErrorDescription/Description");
                    if (nodeList != null)
                    {
                        foreach (System.Xml.XmlNode node in nodeList)
                        {
                            if (node.Attributes != null)
                                java.Add(node.Attributes["errorType"].InnerText, node.Attributes["desc"].InnerText);
                        }
                    }

                    string rootwspace = CatToolServices.Instance.CurrentWorkspacePath;

                    // A "Warning" severity becomes a low-priority task and any other value becomes
                    // high. Each param attribute is split on semicolons and used as the format
                    // arguments of the template: template "{0} not found in {1}" with param
                    // "Foo;Bar" yields "Foo not found in Bar". An errorType missing from the map,
                    // or a missing attribute, throws and ends the whole report processing through
                    // the outer catch.
                    nodeList = doc.SelectNodes("Root/cpp1/ErrorList/Error");
                    if (nodeList != null)
                    {
                        foreach (System.Xml.XmlNode node in nodeList)
                        {
                            var severity = (node.Attributes != null && node.Attributes["severity"].InnerText == "Warning")
                                                            ? vsTaskPriority.vsTaskPriorityLow
                                                            : vsTaskPriority.vsTaskPriorityHigh;

                            if (node.Attributes == null) continue;
                            string[] prm = node.Attributes["param"].InnerText.Split(';');
                            string mess = string.Format(cpp[node.Attributes["errorType"].InnerText], prm);
                            string srcPath = node.Attributes["src"].InnerText;
                            // Source paths in the report are relative: "./Fw/Mod/a.cpp" becomes
                            // "Fw\Mod\a.cpp" and is then combined with the workspace root, so the
                            // task item points at the file in the workspace.
                            srcPath = srcPath.Replace('/', '\\');
                            srcPath = srcPath.Replace(".\\", "");
                            srcPath = Path.Combine(rootwspace, srcPath);
                            cdc.OutputPane.OutputTaskItemString(srcPath + "\n" + mess + "\n", severity, "BuildCompile",
                                          vsTaskIcon.vsTaskIconCompile, srcPath, Convert.ToInt32(node.Attributes["line"].InnerText),
                                          "[mkCheck] " + mess, true);
                        }
                    }

                    // Same processing as the C++ list, using the java templates.
                    nodeList = doc.SelectNodes("Root/java1/ErrorList/Error");
                    if (nodeList != null)
                    {
                        foreach (System.Xml.XmlNode node in nodeList)
                        {
                            var severity = (node.Attributes != null && node.Attributes["severity"].InnerText == "Warning")
                                                            ? vsTaskPriority.vsTaskPriorityLow
                                                            : vsTaskPriority.vsTaskPriorityHigh;
                            if (node.Attributes == null) continue;
                            string[] prm = node.Attributes["param"].InnerText.Split(';');
                            string mess = string.Format(java[node.Attributes["errorType"].InnerText], prm);
                            string srcPath = node.Attributes["src"].InnerText;
                            srcPath = srcPath.Replace('/', '\\');
                            srcPath = srcPath.Replace(".\\", "");
                            srcPath = Path.Combine(rootwspace, srcPath);
                            cdc.OutputPane.OutputTaskItemString(srcPath + "\n" + mess + "\n", severity, "BuildCompile",
                                          vsTaskIcon.vsTaskIconCompile, srcPath, Convert.ToInt32(node.Attributes["line"].InnerText),
                                          "[mkCheck] " + mess, true);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Command with its own parser, which reads lines of the form path(line): error text and
        /// reports them as task items, counting errors in _nberrors.
        /// </summary>
        private class MkmkCheckSourceDosCmd : CatDosCommand
        {
            /// <summary>
            /// Counts lines classified as error or fatal error for this command instance; warnings
            /// are not counted.
            /// </summary>
            int _nberrors;
            public MkmkCheckSourceDosCmd(string name, string cmd, string description)
                    : base(name, cmd, description)
            {
            }

            /// <summary>
            /// Standard error is parsed exactly like standard output, so diagnostics written to
            /// either stream reach the task list.
            /// </summary>
            public override void Process_ErrorDataReceived(object sendingprocess, DataReceivedEventArgs outline)
            {
                Process_OutputDataReceived(sendingprocess, outline);
            }

            public override void Process_OutputDataReceived(object sendingprocess, DataReceivedEventArgs outline)
            {
                if (outline == null) throw new ArgumentNullException("outline");
                if (string.IsNullOrEmpty(outline.Data)) return;

                // Every non-empty line is echoed to the pane before it is filtered, so lines that
                // are not diagnostics still appear in the output.
                OutputPane.OutputString(outline.Data + Environment.NewLine);

                string _line = outline.Data;
                if (_line == null) return;
                string lowerline = _line.ToLowerInvariant();
                // Only lines containing ": error ", ": warning " or ": fatal error ", in any case,
                // go on to the task list.
                if (!lowerline.Contains(": error ") && !lowerline.Contains(": warning ")
                    && !lowerline.Contains(": fatal error "))
                    return;

                // Text before the first "(" is the file path, and the text up to the next ")" is
                // the line number. For "C:\src\a.cpp(12): error X" the path is "C:\src\a.cpp" and
                // the line is 12; a line without either parenthesis is left out of the task list.
                int index = _line.IndexOf("(", StringComparison.OrdinalIgnoreCase);
                if (index < 0) return;

                string path = _line.Substring(0, index);
                _line = _line.Substring(index + 1);

                index = _line.IndexOf(")", StringComparison.OrdinalIgnoreCase);
                if (index < 0) return;
                int line = 1;
                // TryParse assigns line in every case, writing 0 when the text between the
                // parentheses is not a number.
                Int32.TryParse(_line.Substring(0, index), out line);

                var severity = vsTaskPriority.vsTaskPriorityHigh;
                // The message start is taken ten characters past the closing parenthesis, or
                // twelve for a warning, since "warning" is two letters longer than "error".
                // Math.Min keeps the start inside the string, so a short line gives an empty
                // message.
                index += 10;

                // A line counts as a warning only if it contains ": warning"; error and fatal
                // error lines both raise _nberrors.
                if (lowerline.IndexOf(": warning", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    severity = vsTaskPriority.vsTaskPriorityLow;
                    index += 2;
                }
                else
                    _nberrors++;

                OutputPane.OutputTaskItemString(outline.Data, severity, "BuildCompile",
                                                vsTaskIcon.vsTaskIconSquiggle, path, line,
                                                "[MkCheck] " + _line.Substring(Math.Min(index, _line.Length)), true);

                // Up to 100 errors the tool keeps running; the 101st error brings the error list
                // to the front and stops the process.
                if (_nberrors <= 100) return;

                if (ErrorListPvd != null) ErrorListPvd.BringToFront();

                System.Diagnostics.Process proc = sendingprocess as System.Diagnostics.Process;
                try
                {
                    if (proc != null)
                    {
                        // The handlers are detached before the kill, so no further lines from this
                        // process reach the parser. WaitForExit gives the process up to one second
                        // before its object is closed, and any failure here is written to the
                        // trace instead of propagating.
                        proc.OutputDataReceived -= Process_OutputDataReceived;
                        proc.ErrorDataReceived -= Process_ErrorDataReceived;
                        proc.Kill();
                        proc.WaitForExit(1000);
                        proc.Close();
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceError(e.Message);
                }
            }
        }

        // DosCommand dedicated to MkMk
        private class MkmkDosCmd : CatDosCommand
        {
            /// <summary>
            /// Error count kept across all output lines of this command and updated by
            /// CatToolServices.ParseCompilLine through ref.
            /// </summary>
            int _nberrors;
            public MkmkDosCmd(string name, string cmd, string description)
                    : base(name, cmd, description)
            {
            }

            /// <summary>
            /// Only standard output is overridden here; error-stream lines go through the base
            /// class handler.
            /// </summary>
            public override void Process_OutputDataReceived(object sendingprocess, DataReceivedEventArgs outline)
            {
                if (outline == null) throw new ArgumentNullException("outline");
                if (string.IsNullOrEmpty(outline.Data)) return;
                OutputPane.OutputString(outline.Data + Environment.NewLine);
                CatToolServices.ParseCompilLine(outline.Data, ref _nberrors, this);
                // Errtrace gets a dot for each line handled while the count stands at exactly one.
                if (_nberrors == 1) Errtrace += ".";
            }
        }

        /// <summary>
        /// The private constructor prevents instances; every member is reached through the type.
        /// </summary>
        private MkmkEngine()
        {
        }

        /// <summary>
        /// Saves all documents, then queues mklnk in sourcePath, with output parsed like a build.
        /// The default option gives the command text "mklnk " with a trailing space.
        /// </summary>
        public static void Mklnk(string sourcePath, string option = "", bool addMkRtv=false)
        {
            if (sourcePath == null) throw new ArgumentNullException("sourcePath");
            CatwsViewTools.SaveAllDocuments();

            string cmd = "mklnk " + option;
            CatDosCommand cdc = new MkmkDosCmd(CATWSViewBase_nls.Link, cmd, CATWSViewBase_nls.LinkCode)
            {
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk"),
                ErrorListPvd = CatwsViewTools.Instance().ErrorListPvd,
                WorkingPath = sourcePath,
                Category = "MKMK",
                EnableRestart = true
            };
            CatToolServices.Instance.AddInQueueDosCmd(cdc);
        }

        /// <summary>
        /// Runs mkRemoveDo in sourcePath through ExecuteDosCommand rather than the queue, and
        /// without saving documents first. A null option concatenates as an empty string, giving
        /// "mkRemoveDo ".
        /// </summary>
        public static void CleanBuild(string sourcePath, string option)
        {
            if (sourcePath == null) throw new ArgumentNullException("sourcePath");

            string cmd = "mkRemoveDo " + option;
            CatDosCommand cdc = new MkmkDosCmd("MkMk", cmd, CATWSViewBase_nls.RemovingCompiledObjects)
            {
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk"),
                ErrorListPvd = CatwsViewTools.Instance().ErrorListPvd,
                WorkingPath = sourcePath,
                Category = "MKMK",
                EnableRestart = true
            };
            CatToolServices.Instance.ExecuteDosCommand(cdc);
        }

        /// <summary>
        /// Saves all documents and queues mkCI in sourcePath, with output parsed by MkmkDosCmd.
        /// </summary>
        public static void MkCi(string sourcePath, string option)
        {
            if (sourcePath == null) throw new ArgumentNullException("sourcePath");
            CatwsViewTools.SaveAllDocuments();

            string cmd = "mkCI " + option;
            CatDosCommand cdc = new MkmkDosCmd(CATWSViewBase_nls.CompileId, cmd, CATWSViewBase_nls.LinkCode)
            {
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk"),
                ErrorListPvd = CatwsViewTools.Instance().ErrorListPvd,
                WorkingPath = sourcePath,
                Category = "MKMK",
                EnableRestart = true
            };
            CatToolServices.Instance.AddInQueueDosCmd(cdc);
        }

        public static void MkSetEnoviaEnv(RemoteSite rs)
        {
            // A null site does nothing; otherwise the site's name becomes the -i argument.
            if (rs == null) return;
            string _site = rs.name;
            // no shell for mkSetEnoviaEnv => mkSetEnoviaEnv -force -i site
            string cmd = "mkSetEnoviaEnv -force -i " + _site;
            CatDosCommand cdc = new MkmkDosCmd("MkMk", cmd, "set Enovia Environment")
            {
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk"),
                Category = "MKMK",
                EnableRestart = true
            };
            CatToolServices.Instance.ExecuteDosCommand(cdc);
        }

        /// <summary>
        /// Lists servers into a temporary file and returns that file's path for the caller to read.
        /// For configName "C1" and ownerName "O1" the command is mkListEnoviaEnv -filter
        /// "Config=C1&amp;Owner=O1" -xml &gt;tmp, where the shell redirection writes the XML to
        /// tmp; with no owner, the &amp;Owner part is left out.
        /// </summary>
        public static string FindE4AllServers(string configName, string ownerName)
        {
            string tmp = CatToolServices.GetTempFile("EnoviaEnv");
            string cmd = string.Format("mkListEnoviaEnv -filter \"Config={0}", configName);
            if (!string.IsNullOrEmpty(ownerName)) cmd += string.Format("&Owner={0}", ownerName);
            cmd += string.Format("\" -xml >{0}", tmp);
            CatDosCommand cdc = new CatDosCommand("SCM", cmd, "List of server E4All")
            {
                OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("mWeb"),
            };
            CatToolServices.Instance.ExecuteDosCommand(cdc);
            return tmp;
        }

        // call RuntimeEnvironment computing after any change on env.dat and updating
        public static void ManageEnvironment()
        {
            // Shows the environment variable dialog; the runtime environment is recomputed only
            // when OK is chosen and OverwriteEnvironment reports more than zero changes. The
            // dialog is disposed in finally, even if either step throws.
            EnvVarDlg _dlg = new EnvVarDlg();
            try
            {
                if (_dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // recompute only if modified
                    if (_dlg.OverwriteEnvironment() > 0) ComputeRuntimeEnv();
                }
            }
            finally
            {
                _dlg.Dispose();
            }
        }

        //=========================================================================
        // Import settings from an other workspace (ods tableau, mkmk options,...)
        //=========================================================================
        public static void ImportSettings()
        {
            // called from GUI
            using (ImportSettingsDlg dlg = new ImportSettingsDlg())
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Options is a bit mask: 1 copies env.dat from both ToolsData and
                // ToolsData\VisualStudio, 2 copies mkmkOptions.xml and 4 copies ODTOptions.xml.
                // With Options 5, both env.dat files and ODTOptions.xml are copied. Source files
                // that do not exist are skipped, and existing targets are overwritten.
                try
                {
                    var cwd = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData");
                    var fwd = Path.Combine(dlg.workspaceOrigin, "ToolsData");
                    // The origin must contain a ToolsData folder; otherwise a message is shown and
                    // nothing is copied.
                    if (!Directory.Exists(fwd))
                    {
                        System.Windows.Forms.MessageBox.Show("Sorry, but this is not a workspace path :\n" + dlg.workspaceOrigin);
                        return;
                    }
                    string src;
                    if ((dlg.Options & 1) > 0)
                    {
                        src = Path.Combine(fwd, "env.dat");
                        if (File.Exists(src)) File.Copy(src, Path.Combine(cwd, "env.dat"), true);
                        src = Path.Combine(fwd, "VisualStudio", "env.dat");
                        if (File.Exists(src)) File.Copy(src, Path.Combine(cwd, "VisualStudio", "env.dat"), true);
                    }

                    // Both roots move into their VisualStudio subfolders here, so the option files
                    // for bits 2 and 4 are read and written there.
                    fwd = Path.Combine(fwd, "VisualStudio");
                    cwd = Path.Combine(cwd, "VisualStudio");

                    if ((dlg.Options & 2) > 0)
                    {
                        src = Path.Combine(fwd, "mkmkOptions.xml");
                        if (File.Exists(src)) File.Copy(src, Path.Combine(cwd, "mkmkOptions.xml"), true);
                    }
                    if ((dlg.Options & 4) > 0)
                    {
                        src = Path.Combine(fwd, "ODTOptions.xml");
                        if (File.Exists(src)) File.Copy(src, Path.Combine(cwd, "ODTOptions.xml"), true);
                    }
                }
                catch (Exception ex)
                {
                    // Any I/O failure, such as a missing target folder, stops the import at that
                    // file; copies already made stay in place.
                    System.Windows.Forms.MessageBox.Show("Sorry, but the settings were not all imported :\n" + ex.Message);
                }
            }
        }

        // the good way to call mkenv with ADMIN_V6R..
        public static void ComputeRuntimeEnv()
        {
            // The status bar text and the action dialog are shown before CreateRuntimeEnvironment
            // and cleared after it returns.
            CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.UpdatingEnvironment);
            CatwsViewTools.CurActionDlg.MacroAction = CATWSViewBase_nls.UpdatingEnvironment;
            CatwsViewTools.CurActionDlg.Show();
            // Do the work for mkenv
            CatToolServices.Instance.CreateRuntimeEnvironment();
            CatInfoDlgManager.ClearStatusBar();
            CatwsViewTools.CurActionDlg.NoShow();
        }
    }
}
