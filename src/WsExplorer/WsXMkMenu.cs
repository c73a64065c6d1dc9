/*
 * Implements the workspace explorer's menu actions as WPF ICommand classes that read the shared
 * static XamlWsExplorerPane.Selection, check the kind of AssocElement behind each selected element
 * (workspace, framework or module) and hand the work to MkmkEngine, CatwsViewTools, queued or
 * synchronous CatDosCommand runs, or the Visual Studio automation model (DTE). Build and link
 * commands clear the error list first, and some end by running IntellisenseItemCommand when
 * CatwsViewTools.IntellisenseToBeUpdated is set. PrereqItemCommand is the only shown code that
 * sets that flag. Long operations post a status bar text and set ActionMngr.MacroAction, then
 * reset both. Most commands catch every exception and report it through CatLogManager.SendMail
 * instead of letting it reach WPF. Several commands run other commands directly, such as the
 * refresh, intellisense and solution extraction ones.
 */
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.CATWSDialog.model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.IO;
using EnvDTE;
using EnvDTE80;
using QuavaNex.VisualStudio.Common.Infrastructure;
using QuavaNex.VisualStudio.Common.Application;
using QuavaNex.VisualStudio.Common.Application.Services;
using Microsoft.VisualStudio.Shell;
using QuavaNex.VisualStudio.CATNewBase;

namespace QuavaNex.VisualStudio.CATWSViewBase.WsExplorer
{
    /// <summary>
    /// Holds only nested command classes and no instance state of its own. The one shared state
    /// declared here is the static result watcher in OdtItemItemCommand. Everything else comes from
    /// static services such as XamlWsExplorerPane, CatwsViewTools and CatToolServices.
    /// </summary>
    public class WsXMkMenu
    {
        /// <summary>
        /// Base Command
        /// </summary>
        public class BaseCommand
        {
            /// <summary>
            /// OnCanExecuteChanged event
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// Tells wheter or not this ICommand can be clicked, always returns true
            /// </summary>
            /// <param name="parameter">parameter must be and IRibbonElement object</param>
            /// <returns></returns>
            public bool CanExecute(object parameter)
            {
                // Every command derived from this base reports itself as always executable,
                // whatever the parameter or selection. So each Execute below must guard itself
                // against an empty selection or the wrong kind of element.
                return true;
            }
        }

        #region Extract

        /// <summary>
        /// Extract solution command
        /// </summary>
        public class ExtractItemCommand : BaseCommand, ICommand
        {
            #region ICommand Members
            /// <summary>
            /// ICommand Execute method
            /// </summary>
            /// <param name="parameter"></param>
            public void Execute(object parameter)
            {
                // The selection is a lazily enumerable view of the explorer pane's static
                // selection. Count and First each enumerate it again.
                IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;

                // Any exception in this block goes to SendMail, so a failure in LoadSolution never
                // reaches the WPF command infrastructure.
                try
                {
                    // An empty selection returns quietly. Without this check, First would throw
                    // InvalidOperationException, which the catch below would mail.
                    if (selection.Count() == 0)
                        return;

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;
                    // Only a workspace element loads a solution. A selected framework or module
                    // falls through and does nothing here.
                    CatWorkSpace csp = elem.AssocElement as CatWorkSpace;
                    if (csp != null)
                        CatwsViewTools.Instance().LoadSolution(csp);
                    // The DTE lookup only feeds the assertion. Debug.Assert is compiled only into
                    // debug builds, so in release builds this line just performs the service
                    // lookup and cast.
                    DTE dte = (DTE)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
                    Debug.Assert(dte != null, "Environment not set");
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
            #endregion
        }
        #endregion Extract
        #region Search

        /// <summary>
        /// Search Header Command
        /// </summary>
        public class SearchItemCommand : BaseCommand, ICommand
        {
            #region ICommand Members

            public void Execute(object parameter)
            {
                // CompoWindow can be null when the search tool window does not exist. In that case
                // the command does nothing rather than creating the window.
                EnvDTE.Window searchWindow = CatwsViewTools.Instance().CompoWindow;
                if (searchWindow != null)
                    searchWindow.Activate();
            }
            #endregion

        }

        #endregion Search
        #region Build

        /// <summary>
        /// Build Header Command
        /// </summary>
        public class BuildItemCommand : BaseCommand, ICommand
        {
            #region ICommand Members

            public void Execute(object parameter)
            {
            }
            #endregion
        }
        #endregion Build
        #region Mkmk
        /// <summary>
        /// Panel 1 compile command
        /// </summary>
        public class MkmkPanel1ItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Compiles exactly one selected element with options the user picks through the
            /// toolbar adaptor. MkmkAll1ItemCommand also falls back to this command when no options
            /// are saved on disk. Besides the catch-all that mails exceptions,
            /// InvalidOperationException is swallowed here without any report.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    // All open documents are saved first, so the build reads the edited sources
                    // and not the last saved copies.
                    CatwsViewTools.SaveAllDocuments();
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    // Zero selections and several selections are both rejected with the same error
                    // box. The rest of the method assumes a single target.
                    if (selection.Count() != 1)
                    {
                        System.Windows.Forms.MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceAndMakeOnlyOneSelection, CATWSViewBase_nls.Compile,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;

                    var viewObject = elem.AssocElement;
                    string options;

                    // The build only runs when GetCompilationOptions returns true and fills
                    // options. On false nothing is cleared and nothing is built.
                    if (CATWSViewToolBarAdaptor.GetCompilationOptions(out options))
                    {
                        // Clearing the error list before the build keeps errors from an earlier
                        // run from mixing with this one.
                        CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
                        // A workspace target gets " -a" appended to the user's options. For
                        // example, options "-u" become "-u -a". Frameworks and modules get the
                        // options unchanged.
                        if (viewObject is CatWorkSpace)
                            options += " -a";

                        // The third argument is true only when the mkmkflag setting equals exactly
                        // 1. Any other value, including 0, passes false.
                        MkmkEngine.Mkmk(viewObject.FullPath, options,
                               (CATSCMBase.Properties.Settings.Default.mkmkflag == 1));
                        // The flag is set after prerequisites change in PrereqItemCommand. It is
                        // cleared before the refresh runs, so the refresh happens once even if it
                        // fails.
                        if (CatwsViewTools.IntellisenseToBeUpdated)
                        {
                            CatwsViewTools.IntellisenseToBeUpdated = false;
                            // IntellisenseItemCommand reads the same selection, so intellisense is
                            // refreshed only when the selected element is a workspace.
                            new IntellisenseItemCommand().Execute(null);
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }

        /// <summary>
        /// Panel 1 compile command
        /// </summary>
        public class MkmkAll1ItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Builds every suitable selected element using options saved on disk, always adding "
            /// -a". Unlike the single-target build, it does not save open documents before
            /// building.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    // " -a" goes to every target here, including frameworks and modules, unlike
                    // the single-target build, which adds it only for a workspace.
                    string options = " -a";
                    // With no saved options, control passes to the single-target build, which asks
                    // for options and still requires exactly one selection. A multi-selection
                    // therefore ends in that command's error box.
                    if (!CATSCMBase.MkmkOptions.SavedOnDisk())
                    {
                        new MkmkPanel1ItemCommand().Execute(null);
                        return;
                    }

                    // Saved options are appended after " -a". For example, saved "-u" gives " -a
                    // -u".
                    options += (" " + CATSCMBase.MkmkOptions.Get().Options);
                    // The error list is cleared once for the whole batch, so errors from all
                    // targets accumulate in one list.
                    CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();

                    foreach (WsExploreElement elem in selection)
                    {
                        CatWsViewObject viewObject = elem.AssocElement;
                        // Only workspaces, frameworks and modules are built. Any other selected
                        // element is skipped without a message.
                        if (!(viewObject is CatWorkSpace ||
                            viewObject is CatFramework ||
                            viewObject is CatModule))
                            continue;

                        // Elements without a path on disk are skipped rather than passed to the
                        // engine.
                        if (viewObject.FullPath == null)
                            continue;

                        MkmkEngine.Mkmk(viewObject.FullPath, options,
                            (CATSCMBase.Properties.Settings.Default.mkmkflag == 1));
                    }
                    // The intellisense refresh runs at most once, after all targets are built, not
                    // once per target.
                    if (CatwsViewTools.IntellisenseToBeUpdated)
                    {
                        CatwsViewTools.IntellisenseToBeUpdated = false;
                        new IntellisenseItemCommand().Execute(null);
                    }
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }


        /// <summary>
        /// Panel1 Mklnk command
        /// </summary>
        public class MkmkLink1ItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Links each selected workspace, framework or module with the " -a" option.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
                    foreach (WsExploreElement elem in selection)
                    {
                        CatWsViewObject viewObject = elem.AssocElement;
                        if (!(viewObject is CatWorkSpace ||
                            viewObject is CatFramework ||
                            viewObject is CatModule))
                            continue;

                        if (viewObject.FullPath == null)
                            continue;
                        // The third argument is always false here. Instead, the runtime view is
                        // refreshed once after the loop, and only when mkmkflag is 1.
                        MkmkEngine.Mklnk(viewObject.FullPath, " -a", false);
                    }
                    // MkRtv runs once for the whole batch, after every target has been linked.
                    if (CATSCMBase.Properties.Settings.Default.mkmkflag == 1)
                        MkmkEngine.MkRtv("");
                    if (CatwsViewTools.IntellisenseToBeUpdated)
                    {
                        CatwsViewTools.IntellisenseToBeUpdated = false;
                        new IntellisenseItemCommand().Execute(null);
                    }
                }

                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }

        /// <summary>
        /// Panel1 MkmkCI command
        /// </summary>
        public class MkmkCIItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Runs MkCi with " -a" for every selected workspace or framework. Modules are skipped
            /// here, unlike in the build and link commands.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
                    foreach (WsExploreElement elem in selection)
                    {
                        CatWsViewObject viewObject = elem.AssocElement;
                        if (!(viewObject is CatWorkSpace ||
                            viewObject is CatFramework))
                            continue;

                        if (viewObject.FullPath == null)
                            continue;
                        // Each target gets the same fixed " -a" option. There is no user option
                        // step for this command.
                        MkmkEngine.MkCi(viewObject.FullPath, " -a");
                    }
                }

                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }

        /// <summary>
        /// Panel1 Clean Do command 
        /// </summary>
        public class MkmkRemoveDoItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Removes compiled objects for the first selected element. There is no count check, so
            /// an empty selection makes First throw InvalidOperationException, which reaches the
            /// catch and is mailed.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;

                    CatWsViewObject viewObject = elem.AssocElement;
                    // A workspace target cleans everything with "-a". Any other element passes its
                    // own name as the option. For example, a framework named "Fw1" gives "Fw1".
                    string options = (viewObject is CatWorkSpace ? "-a" : viewObject.Name);
                    CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.RemovingCompiledObjects);
                    CatToolServices.ActionMngr.MacroAction = CATWSViewBase_nls.RemovingCompiledObjects;
                    // The clean always runs from the current workspace path, whatever element is
                    // selected. The selected element only chooses the option.
                    MkmkEngine.CleanBuild(CatToolServices.Instance.CurrentWorkspacePath, options);
                    CatToolServices.ActionMngr.MacroAction = "";
                    CatInfoDlgManager.ClearStatusBar();
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }

        /// <summary>
        /// Panel1 Check Prerequisites command
        /// </summary>
        public class PrereqItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Lets the user edit the prerequisite list of the first selected element. It can then
            /// copy the start executable into the workspace, copy prerequisites locally, save the
            /// new list, raise the intellisense flag and recompute the runtime environment.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;

                    CatWsViewObject viewObject = elem.AssocElement;
                    // This path is used three times: to read, to copy and to write back the
                    // prerequisites.
                    string fullpath = viewObject.FullPath;

                    // The current prerequisite list seeds the dialog. The user's edited list
                    // replaces it later.
                    IEnumerable<string> pathList = MkmkEngine.MkGetPreq(fullpath);

                    // The copy option starts checked whenever a copy path from an earlier run is
                    // remembered, and the path field is prefilled with it.
                    XamlPrereqDlg prereqDlg = new XamlPrereqDlg(pathList);
                    if (!string.IsNullOrEmpty(CatwsViewTools.CopyPreqPath))
                        prereqDlg.CopyPrereq = true;
                    prereqDlg.CopyPrereqPath = CatwsViewTools.CopyPreqPath;

                    // ShowDialog returns a nullable bool. Only true continues, so Cancel or
                    // closing the window leaves everything unchanged.
                    if (prereqDlg.ShowDialog() == true)
                    {
                        // The chosen copy path is stored statically so the next run of this
                        // command prefills it.
                        CatwsViewTools.CopyPreqPath = prereqDlg.CopyPrereqPath;
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.PrerequisiteManagement);
                        CatToolServices.ActionMngr.MacroAction = CATWSViewBase_nls.PrerequisiteManagement;

                        string executable = prereqDlg.Executable;
                        pathList = prereqDlg.PathList;
                        string copyTargetPath = prereqDlg.copyTargetPath;
                        // The MkmkOS_VAR environment value is used as a directory level between a
                        // prerequisite root and code\bin.
                        string mkmkos_var = CatToolServices.Instance.GetEnvValue("MkmkOS_VAR");
                        char directorySeparator = Path.DirectorySeparatorChar;

                        // An empty executable name falls back to the Exe setting.
                        if (executable.Length < 1)
                            executable = CATSCMBase.Properties.Settings.Default.Exe;

                        // The extension check ignores case. For example, "App" becomes "App.exe",
                        // while "APP.EXE" stays as it is.
                        if (!executable.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                            executable += ".exe";

                        // The executable is recorded as the start program only when workspace info
                        // exists. The MRU list is saved either way.
                        CATSCMBase.WsOpenInfo info = CATSCMBase.WsMRU.CurrentWorkspaceInfo;
                        if (info != null)
                            info.StartProgram = executable;

                        CATSCMBase.WsMRU.Instance.Save();

                        // Prerequisites are searched in list order, and the first one that holds
                        // the executable wins because of the break below. Later roots are not
                        // checked.
                        foreach (string pathInList in pathList)
                        {
                            // Update start executable if possible.
                            string exePath = Path.Combine(pathInList, mkmkos_var, "code", "bin", executable);
                            // Example: root "P", OS value "X" and "App.exe" give
                            // P\X\code\bin\App.exe. If this file is missing under every root,
                            // nothing is copied.
                            if (File.Exists(exePath))
                            {
                                //Copy exe in ws static
                                string exeStaticPath = Path.Combine(elem.AssocElement.FullPath, mkmkos_var, "code", "bin");
                                if (!Directory.Exists(exeStaticPath))
                                    Directory.CreateDirectory(exeStaticPath);
                                // This is the same relative location under the selected element's
                                // own path, built with the platform directory separator.
                                exeStaticPath = exeStaticPath + directorySeparator + executable;

                                // An executable already in the workspace is never overwritten, so
                                // the first copy stays even if the prerequisite version changes.
                                if (!File.Exists(exeStaticPath))
                                {
                                    File.Copy(exePath, exeStaticPath);
                                }
                                break;
                            }
                        }

                        // The local copy step only runs when the dialog returned a target path.
                        if (!string.IsNullOrEmpty(copyTargetPath))
                        {
                            CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.CopyLocallyDirectoriesForBuildtime);
                            CatToolServices.ActionMngr.MacroAction = CATWSViewBase_nls.CopyLocallyDirectoriesForBuildtime;

                            // If the target directory is missing, the user is asked to create it.
                            // Answering No undoes the cursor and status changes and returns before
                            // MkSetPreq, so the new prerequisite list is not saved either.
                            if (!Directory.Exists(copyTargetPath))
                            {
                                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                                if (System.Windows.Forms.MessageBox.Show(CATWSViewBase_nls.TargetPathDoesnTExistDoYouWantToCreateIt, CATWSViewBase_nls.Warning,
                                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                                    Directory.CreateDirectory(copyTargetPath);
                                else
                                {
                                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                                    CatInfoDlgManager.ClearStatusBar();
                                    CatToolServices.ActionMngr.MacroAction = "";
                                    return;
                                }
                            }
                            // The target is removed from the list of sources, so the copy does not
                            // read from its own destination. IndexOf finds only the first
                            // occurrence, so only one copy of a repeated entry is removed.
                            var otherPrereqPaths = pathList.ToList();
                            var position = otherPrereqPaths.IndexOf(copyTargetPath);
                            if (position >= 0)
                                otherPrereqPaths.RemoveAt(position);
                            MkmkEngine.MkCopyPreq(fullpath, otherPrereqPaths, copyTargetPath);
                        }
                        CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.UpgradingPrerequisiteList);
                        CatToolServices.ActionMngr.MacroAction = CATWSViewBase_nls.UpgradingPrerequisiteList;
                        // The full list from the dialog is saved, including the copy target if it
                        // appears in it.
                        MkmkEngine.MkSetPreq(fullpath, pathList.ToList());
                        // Raising this flag makes the next build or link command refresh
                        // intellisense once.
                        CatwsViewTools.IntellisenseToBeUpdated = true;
                        CatInfoDlgManager.ClearStatusBar();
                        CatToolServices.ActionMngr.MacroAction = "";

                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.UpdatingEnvironment);
                        CatToolServices.ActionMngr.MacroAction = CATWSViewBase_nls.UpdatingEnvironment;
                        // The runtime environment is recomputed only after the new prerequisites
                        // are saved, because it depends on them.
                        MkmkEngine.ComputeRuntimeEnv();
                        CatInfoDlgManager.ClearStatusBar();
                    }

                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
                // MacroAction is cleared here too, after the try and catch, so it is reset even
                // when an exception was mailed.
                CatToolServices.ActionMngr.MacroAction = "";
            }
        }
        #endregion
        #region Refresh Runtime
        /// <summary>
        /// Resfresh Runtime View Command
        /// </summary>
        public class RefreshRtvItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Saves all documents, then regenerates the runtime view with an empty argument.
            /// InvalidOperationException is swallowed, and any other exception is mailed.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    CatwsViewTools.SaveAllDocuments();
                    MkmkEngine.MkRtv("");
                }
                catch (InvalidOperationException)
                {
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Refresh Command
        /// </summary>
        public class RefreshItemCommand : BaseCommand, ICommand
        {
            public void Execute(object parameter)
            {
                // Two requests are sent in this order: ActionRequest9 first, then RefreshView.
                // Both go through the event manager, and this command handles neither itself.
                CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.ActionRequest9, ""));
                CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.RefreshView, ""));
            }
        }

        #endregion

        #region Platform
        /// <summary>
        /// Platform selection command
        /// </summary>
        public class E4AllItemCommand : BaseCommand, ICommand
        {
            public void Execute(object parameter)
            {
                // The whole command is delegated to this engine call, with no selection check and
                // no exception handling.
                MWebEngine.Set3DExpPlatform();
            }
        }
        #endregion

        #region Intellisense
        /// <summary>
        /// Intellisense Panel1 Command
        /// </summary>
        public class IntellisenseItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Adds intellisense only for a selected workspace, with false as the second argument.
            /// The build, link and mkmk link commands call this with a null parameter, which is
            /// ignored.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    // The command reads the explorer selection directly, so callers cannot choose
                    // a target through the parameter.
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;

                    if (selection.Count() == 0)
                        return;

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;

                    CatWsViewObject viewObject = elem.AssocElement;
                    if (viewObject is CatWorkSpace)
                        CatwsViewTools.AddIntellisense(viewObject.FullPath, false);
                }

                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }
        #endregion

        #region Unit tests
        /// <summary>
        /// Replay unit tests command
        /// </summary>
        public class OdtItemItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// The static watcher is shared by all instances. Starting a new replay disposes the
            /// previous watcher, so only the latest run opens its result page.
            /// </summary>
            private static FileSystemWatcher _resultWatcher;

            public void Execute(object parameter)
            {
                // The analytics service can be missing. The usage event at the end is sent only
                // when the lookup returns an instance.
                IAnalyticsService analytics = Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(IAnalyticsService)) as IAnalyticsService;
                Trace.WriteLine("Create current thread: ", System.Threading.Thread.CurrentThread.ToString());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // The wizard always starts with the test selection page. Its model later supplies
                // the list file for ListArguments.
                XamlWizardDlg wizDlg = new XamlWizardDlg();
                wizDlg.Title = CATWSViewBase_nls.ODT_Replay_Selection;
                OdtSelectPaneModel selectModel = new OdtSelectPaneModel();
                XamlOdtSelectPane selectPane = new XamlOdtSelectPane(selectModel);
                wizDlg.AddWizardPage(new WizardPage(selectPane, selectModel));

                // The license check chooses the second wizard page. Non-internal licenses get the
                // generic options page and a single mkodt run. Internal licenses get the extended
                // page with job count, memory check and coverage modes.
                if (!CatLicenseManager.IsInternal())
                {
                    OdtOptionPaneModel optionModel = new OdtOptionPaneModel();
                    XamlOdtOptionPane optionPane = new XamlOdtOptionPane(optionModel);
                    wizDlg.AddWizardPage(new WizardPage(optionPane, optionModel));
                    wizDlg.StartDialog();
                    // Cancelling the wizard returns at once. No command is queued and no analytics
                    // event is sent.
                    if (wizDlg.ShowDialog() != true)
                        return;

                    CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.ReplayingUnitTests);
                    // Example: workspace W and list L give " mkodt  -d \"W\" -L \"L\"", and then
                    // the free text options are appended.
                    string cmdLine = " mkodt " + ListArguments(selectModel);
                    cmdLine += optionModel.OthersOptions;
                    optionModel.SaveOptions();

                    string resultDir = ResultDirectory();
                    // The watcher is armed before the command is queued, so an HTML file created
                    // by the run is not missed. The old result file is deleted first, so a fresh
                    // one triggers a new creation event.
                    WatchResultFolder(resultDir, Path.Combine(resultDir, "mkodt_result.html"));
                    // The command is queued, not run here, so the status bar is cleared right away
                    // while the tests are still running.
                    QueueTestCommand(cmdLine, CATWSViewBase_nls.ReplayUnitTest);
                    CatInfoDlgManager.ClearStatusBar();
                }
                else
                {
                    OdtIntOptionPaneModel intOptionModel = new OdtIntOptionPaneModel();
                    XamlOdtIntOptionPane intOptionPane = new XamlOdtIntOptionPane(intOptionModel);
                    wizDlg.AddWizardPage(new WizardPage(intOptionPane, intOptionModel));
                    wizDlg.StartDialog();
                    if (wizDlg.ShowDialog() != true)
                        return;

                    CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.ReplayingUnitTests);
                    // NumberOfJobs is compared as a string. Any value other than exactly "1", even
                    // an empty string, selects mkodtjobs.
                    bool severalJobs = intOptionModel.NumberOfJobs != "1";
                    string cmdLine;
                    // When both modes are checked, memory check wins, because coverage is only
                    // tested in the else branch.
                    if (intOptionModel.WithReplayMemoryCheck)
                    {
                        // The "set NAME=1 & command" form is cmd syntax: it sets the environment
                        // variable and then runs the chained command in the same shell.
                        cmdLine = (severalJobs ? "set MlkTrackerDeactivateNew=1 & mkodtjobs " : "set MlkTrackerDeactivateNew=1 & mkodt ")
                            + ListArguments(selectModel);
                        cmdLine += intOptionModel.OthersOptions;
                        cmdLine += " -B MemoryCheck";
                    }
                    else if (intOptionModel.WithCoverage)
                    {
                        cmdLine = (severalJobs ? " set MemoryCheckCoverage=1 & mkodtjobs " : " set MemoryCheckCoverage=1 & mkodt ")
                            + ListArguments(selectModel);
                        // Coverage runs add a MemoryCheck=nocheck option after the free text
                        // options.
                        cmdLine += intOptionModel.OthersOptions + " -B MemoryCheck=nocheck ";
                    }
                    else
                    {
                        cmdLine = (severalJobs ? " mkodtjobs " : " mkodt ") + ListArguments(selectModel);
                        // The plain mode takes the composed GetOptions value instead of the free
                        // text OthersOptions used by the other modes.
                        cmdLine += intOptionModel.GetOptions;
                    }
                    intOptionModel.SaveOptions();

                    string resultDir = ResultDirectory();
                    string resultFile = Path.Combine(resultDir, "mkodt_result.html");
                    // The replay is queued before any consolidation command, and the consolidation
                    // step is queued right after it.
                    QueueTestCommand(cmdLine, CATWSViewBase_nls.ReplayUnitTest);

                    string workspacePath = CatToolServices.Instance.CurrentWorkspacePath;
                    // The watched folder depends on the mode. Memory check and coverage watch
                    // their WebInfo folders for main.html, and the plain mode watches the mkodt
                    // result folder. The watcher filter is "*.html", so the first HTML file of any
                    // name created there triggers it.
                    if (intOptionModel.WithReplayMemoryCheck)
                    {
                        string webInfoDir = Path.Combine(workspacePath, "ToolsData", "TestAuto", "WebInfo");
                        WatchResultFolder(webInfoDir, Path.Combine(webInfoDir, "main.html"));
                        // With workspace W this gives " TAConsolidateMemoryCheckResults -input
                        // \"W\" -WsOfRun \"W\"". The same path is both input and run workspace.
                        string consolidate = " TAConsolidateMemoryCheckResults -input \"" + workspacePath
                            + "\" -WsOfRun \"" + workspacePath + "\"";
                        QueueTestCommand(consolidate, "Compute memory check");
                    }
                    else if (intOptionModel.WithCoverage)
                    {
                        // The workspace directory is created if it is missing before the coverage
                        // output folder below it is watched.
                        if (!Directory.Exists(workspacePath))
                            Directory.CreateDirectory(workspacePath);
                        string webInfoDir = Path.Combine(workspacePath, "ToolsData", "TestAuto", "WebInfoCov");
                        WatchResultFolder(webInfoDir, Path.Combine(webInfoDir, "main.html"));
                        string consolidate = " TAConsolidateCoverageResults -outputROOT \"" + workspacePath
                            + "\" -inputROOT \"" + workspacePath + "\"";
                        QueueTestCommand(consolidate, "Compute coverage");
                    }
                    else
                    {
                        WatchResultFolder(resultDir, resultFile);
                    }
                    CatInfoDlgManager.ClearStatusBar();
                }

                // The event is sent once the commands are queued. Execute does not wait for the
                // tests to run.
                if (analytics != null)
                    analytics.SendEventAsync("usage.rdTools.ideExtension2.VisualStudio.playTestsCompletedEvent");
            }

            private static string ListArguments(OdtSelectPaneModel selectModel)
            {
                // Example: workspace W and list file L give " -d \"W\" -L \"L\"". Both are quoted
                // so paths with spaces stay single arguments.
                return " -d \"" + CatToolServices.Instance.CurrentWorkspacePath + "\" -L \"" + selectModel.OdtListFile + "\"";
            }

            private static string ResultDirectory()
            {
                string mkmkos_var = CatToolServices.Instance.GetEnvValue("MkmkOS_VAR");
                // The result goes to W\ToolsData\TestAuto\mkodt\ followed by the MkmkOS_VAR value,
                // where W is the current workspace.
                return Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData", "TestAuto", "mkodt", mkmkos_var);
            }

            private static void QueueTestCommand(string cmdLine, string description)
            {
                // Test commands write to the "Tests" build pane and allow restart. They are queued
                // for later execution, unlike the synchronous ExecuteDosCommand calls elsewhere.
                CatDosCommand command = new CatDosCommand("SCM", cmdLine, description);
                command.OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Tests");
                command.EnableRestart = true;
                CatToolServices.Instance.AddInQueueDosCmd(command);
            }

            /// <summary>
            /// The folder must exist, because a FileSystemWatcher cannot watch a missing directory.
            /// The stale result file is removed so only a new file raises the event.
            /// </summary>
            private void WatchResultFolder(string folder, string resultFile)
            {
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                if (File.Exists(resultFile))
                    File.Delete(resultFile);

                // Only one watcher is kept at a time. The previous one is disposed even if it
                // never fired.
                if (_resultWatcher != null)
                    _resultWatcher.Dispose();
                FileSystemWatcher watcher = new FileSystemWatcher(folder, "*.html");
                // Only file name changes are watched, so creating an HTML file raises Created.
                // Rewriting an existing file in place does not.
                watcher.NotifyFilter = NotifyFilters.FileName;
                watcher.Created += fsw_Created;
                watcher.EnableRaisingEvents = true;
                _resultWatcher = watcher;
            }

            /// <summary>
            /// FileSystemWatcher raises Created on a thread pool thread, not the UI thread, unless
            /// a synchronizing object is set, and none is set here.
            /// </summary>
            private void fsw_Created(object sender, FileSystemEventArgs e)
            {
                // HTML files whose full path does not start with the current workspace path are
                // ignored, and the watcher stays active for a later match.
                if (!e.FullPath.StartsWith(CatToolServices.Instance.CurrentWorkspacePath))
                    return;

                DTE2 dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
                // The created HTML page is opened in the IDE's web browser window through the
                // View.WebBrowser command.
                if (dte != null && dte.ItemOperations != null)
                    dte.ExecuteCommand("View.WebBrowser", e.FullPath);

                FileSystemWatcher watcher = sender as FileSystemWatcher;
                if (watcher != null)
                {
                    // The watcher is one-shot: it is disabled and disposed after the first
                    // matching page, so later HTML files from the same run do not open more
                    // windows.
                    watcher.EnableRaisingEvents = false;
                    watcher.Dispose();
                }
            }
        }

        /// <summary>
        /// Replay impacted tests command
        /// </summary>
        public class OdtImpactItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Runs the impacted test replay synchronously in the Mkmk pane. A non-zero exit code
            /// shows the captured error trace in a message box. There is no try block here.
            /// </summary>
            public void Execute(object parameter)
            {
                CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.ReplayingImpactedTests);
                CatDosCommand command = new CatDosCommand("Mkmk", "mkodtconfig -r MethodImpactPromotion", CATWSViewBase_nls.ReplayImpactedTests);
                command.EnableRestart = true;
                command.OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk");
                if (CatToolServices.Instance.ExecuteDosCommand(command) != 0)
                    System.Windows.Forms.MessageBox.Show(command.Errtrace, CATWSViewBase_nls.ReplayImpactedTests, MessageBoxButtons.OK);
                CatInfoDlgManager.ClearStatusBar();
            }
        }
        #endregion

        #region Check source
        /// <summary>
        /// Check source command
        /// </summary>
        public class CheckItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Checks the sources of the first selected element. The check command and its
            /// arguments depend on whether the installed mkmk build counts as recent.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    // The error list is cleared before the selection is checked, so it is emptied
                    // even when nothing is selected.
                    CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;

                    CatWsViewObject viewObject = elem.AssocElement;
                    string mkmkBuild = CatToolServices.Instance.GetEnvValue("mkmkbuild");
                    // This is an ordinal comparison of strings, not numbers, and it applies only
                    // to values starting with 5 or 6. For example, "6300" counts as recent because
                    // '3' is greater than '2' at the second character. A value starting with any
                    // other digit is never recent.
                    bool recentBuild = (mkmkBuild.StartsWith("6") && string.Compare(mkmkBuild, "621512344", StringComparison.Ordinal) > 0)
                        || (mkmkBuild.StartsWith("5") && string.Compare(mkmkBuild, "502400000", StringComparison.Ordinal) > 0);

                    if (recentBuild)
                    {
                        // With the newer check, a workspace is checked from its own path with " -a
                        // ". Other elements are checked from their parent folder by name. For
                        // example, a framework at W\Fw1 gives MkCheckSource2("W", " Fw1").
                        if (viewObject is CatWorkSpace)
                            MkmkEngine.MkCheckSource2(viewObject.FullPath, " -a ");
                        else
                            MkmkEngine.MkCheckSource2(Path.GetDirectoryName(viewObject.FullPath), " " + viewObject.Name);
                    }
                    else
                    {
                        // With the older check, a workspace uses "-f *" and a framework "-f" plus
                        // its name. Every other element, such as a module, is checked under its
                        // own path for its src and LocalInterfaces contents.
                        if (viewObject is CatWorkSpace)
                            MkmkEngine.MkCheckSource(viewObject.FullPath, "-f *");
                        else if (viewObject is CatFramework)
                            MkmkEngine.MkCheckSource(viewObject.FullPath, "-f " + viewObject.Name);
                        else
                            MkmkEngine.MkCheckSource(viewObject.FullPath, "-s src\\* LocalInterfaces\\*");
                    }
                }
                catch (InvalidOperationException)
                {
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }
        #endregion

        #region Explore from object
        /// <summary>
        /// Explore from object command
        /// </summary>
        public class ExploreFromObjItemCommand : BaseCommand, ICommand
        {
            public void Execute(object parameter)
            {
                // Only raises the ExploreFromObject request. Whatever handles that request reads
                // the explorer state itself.
                CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.ExploreFromObject, ""));
            }
        }
        #endregion

        #region EditXml Command
        /// <summary>
        /// EditXml and navigate to identity card command
        /// </summary>
        internal class EditXmlItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Opens the identity card of the first selected framework. Any other element does
            /// nothing.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;

                    CatFramework framework = elem.AssocElement as CatFramework;
                    if (framework != null)
                    {
                        //File XML must exist!
                        string name = Path.Combine(framework.FullPath, "IdentityCard", "IdentityCard");
                        // The XML card is preferred. For example,
                        // W\Fw1\IdentityCard\IdentityCard.xml is opened through EditXmlId with the
                        // framework id. Only when it is missing is the .h file opened as a plain
                        // document. If neither exists, nothing happens.
                        if (File.Exists(name + ".xml"))
                            MkmkEngine.EditXmlId(framework.LsFwId);
                        else
                        {
                            name = name + ".h";
                            if (File.Exists(name))
                                CatNavig.OpenDoc(name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }
        #endregion

        #region ArchiDMU Command
        /// <summary>
        /// Framework ArchiDMU command
        /// </summary>
        internal class ArchiDMUItemCommand : BaseCommand, ICommand
        {
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;

                    CatWsViewObject viewObject = elem.AssocElement;
                    // Frameworks pass level 1 and modules level 2. A workspace or any other
                    // element does nothing.
                    if (viewObject is CatFramework)
                        CatNavig.WebArchitectureDmu(viewObject, 1);
                    else if (viewObject is CatModule)
                        CatNavig.WebArchitectureDmu(viewObject, 2);
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }

        #endregion

        #region RefreshSln Command
        /// <summary>
        /// RefreshSln command
        /// </summary>
        internal class RefreshSlnItemCommand : BaseCommand, ICommand
        {
            public void Execute(object parameter)
            {
                // Refreshing the solution does the same work as adding to it, including passing
                // the same parameter through.
                new AddToSlnItemCommand().Execute(parameter);
            }
        }

        #endregion
        #region AddToSln Command
        /// <summary>
        /// Adds elements to solution Command
        /// </summary>
        internal class AddToSlnItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Adds the selected frameworks to the solution again, together with their children
            /// that already have project items there, so existing content is added back along with
            /// the frameworks.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    List<WsExploreElement> consolidated = new List<WsExploreElement>();

                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;
                    // The Before and After events bracket the whole mass add. Listeners can hold
                    // back per-item work until the After event.
                    ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.BeforeAddMultipleFw));

                    // foreach selectedItem (CatWsViewObject)
                    var dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
                    // Example: framework "Fw1" matches project "FW_Fw1" by an exact,
                    // case-sensitive name. Each project item, such as "ModA", adds the first child
                    // of Fw1 whose display name is "ModA".
                    foreach (var selectedWsItem in selection)
                    {
                        var wsViewObject = selectedWsItem.AssocElement;

                        if (!(wsViewObject is CatFramework))
                            continue;

                        string projectFWName = "FW_" + wsViewObject.Name;
                        // Only elements whose AssocElement is a framework get this lookup. The
                        // break below stops after the first child match for each project item.
                        foreach (Project project in dte.Solution.Projects)
                        {
                            // Find the ws item project in solution
                            if (!string.Equals(project.Name, projectFWName, StringComparison.Ordinal))
                                continue;

                            // foreach items of this wsItem
                            foreach (ProjectItem projectItem in project.ProjectItems)
                            {
                                foreach (WsExploreElement wsItem in selectedWsItem.Children)
                                {
                                    // Find this item in the ws
                                    if (wsItem.DisplayName != projectItem.Name)
                                        continue;

                                    // Add Item to consolidated list
                                    consolidated.Add(wsItem);
                                    break;
                                }
                            }
                        }
                    }

                    // The matched children are appended to the shared static selection. Later
                    // commands see the enlarged selection, and an element can appear twice if it
                    // was already selected.
                    XamlWsExplorerPane.Selection = XamlWsExplorerPane.Selection.Concat(consolidated);

                    // Recursion level 0 with remove set to true. The add-all command uses level 1
                    // instead.
                    ExtractModuleOrFramework(0, true);
                    ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.AfterAddMultipleFw));
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }

            /// <summary>
            /// If no solution is open, it tries to load one first. It then hides the Solution
            /// Explorer during the batch, adds each selected element through AddToSolution2010 with
            /// the given recursion level and remove flag, and shows the Solution Explorer again.
            /// </summary>
            public void ExtractModuleOrFramework(int recurs, bool remove)
            {

                try
                {
                    DTE2 dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
                    // The fallback loads a solution only when the first selected element is a
                    // workspace. Otherwise the solution stays closed.
                    if (dte == null || !dte.Solution.IsOpen)
                        ExtractSolution();

                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    if (dte != null)
                    {
                        // Solution Explorer is activated and then hidden, so it is not redrawn
                        // during the mass add. It is reopened after the loop.
                        dte.ToolWindows.SolutionExplorer.Parent.Activate();
                        dte.ExecuteCommand("Window.Hide", "");

                        if (CatInfoDlgManager.StatusBar != null)
                            CatInfoDlgManager.StatusBar.Animate(true, vsStatusAnimation.vsStatusAnimationDeploy);

                        foreach (WsExploreElement elem in selection)
                        {
                            CatWsViewObject viewObject = elem.AssocElement;
                            if (viewObject == null)
                                continue;
                            //Assemble attached FW if needed!
                            string fullpath = viewObject.FullPath;
                            // The trim takes off as many trailing characters as the framework id
                            // is long. For example, "W\Fw1" with id "Fw1" becomes "W\".
                            if (fullpath != null && viewObject.LsFwId.Length > 0)
                                fullpath = fullpath.Substring(0, fullpath.Length - viewObject.LsFwId.Length);
                            // Each selected element is passed to AddToSolution2010 with the
                            // caller's recursion level and remove flag. Elements without an
                            // associated object were skipped just above.
                            CatwsViewTools.Instance().AddToSolution2010(viewObject, recurs, remove);
                        }
                        if (CatInfoDlgManager.StatusBar != null)
                            CatInfoDlgManager.StatusBar.Animate(false, vsStatusAnimation.vsStatusAnimationDeploy);

                        dte.ExecuteCommand("View.SolutionExplorer", "");
                    }
                    CatInfoDlgManager.ClearStatusBar();
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }

            /// <summary>
            /// Loads the solution of the first selected element only if it is a workspace. Any
            /// exception is mailed, so the caller continues.
            /// </summary>
            public void ExtractSolution()
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;

                    if (selection.Count() == 0)
                        return;

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;
                    CatWorkSpace csp = elem.AssocElement as CatWorkSpace;
                    if (csp != null)
                        CatwsViewTools.Instance().LoadSolution(csp);
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }
        #endregion
        #region AddAllToSln Command
        /// <summary>
        /// Adds elements to solution Command
        /// </summary>
        internal class AddAllToSlnItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Adds everything under the selection with recursion level 1. The Before and After
            /// events keep listeners in batch mode while the extraction runs.
            /// </summary>
            public void Execute(object parameter)
            {
                ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.BeforeAddMultipleFw));
                ExtractModuleOrFramework(1, true);
                ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.AfterAddMultipleFw));
            }

            /// <summary>
            /// Follows the same steps as AddToSlnItemCommand.ExtractModuleOrFramework: load a
            /// solution if needed, hide Solution Explorer, add each element, then show it again.
            /// </summary>
            public void ExtractModuleOrFramework(int recurs, bool remove)
            {

                try
                {
                    DTE2 dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
                    if (dte == null || !dte.Solution.IsOpen)
                        ExtractSolution();

                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    if (dte != null)
                    {
                        dte.ToolWindows.SolutionExplorer.Parent.Activate();
                        dte.ExecuteCommand("Window.Hide", "");

                        if (CatInfoDlgManager.StatusBar != null)
                            CatInfoDlgManager.StatusBar.Animate(true, vsStatusAnimation.vsStatusAnimationDeploy);

                        foreach (WsExploreElement elem in selection)
                        {
                            CatWsViewObject viewObject = elem.AssocElement;
                            if (viewObject == null)
                                continue;
                            //Assemble attached FW ?
                            string fwId = viewObject.LsFwId;
                            string fullpath = viewObject.FullPath;
                            if (fullpath != null && fwId.Length > 0)
                                fullpath = fullpath.Substring(0, fullpath.Length - fwId.Length);
                            CatwsViewTools.Instance().AddToSolution2010(viewObject, recurs, remove);
                        }
                        if (CatInfoDlgManager.StatusBar != null)
                            CatInfoDlgManager.StatusBar.Animate(false, vsStatusAnimation.vsStatusAnimationDeploy);

                        dte.ExecuteCommand("View.SolutionExplorer", "");
                    }
                    CatInfoDlgManager.ClearStatusBar();

                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }

            /// <summary>
            /// Loads the solution of the first selected element when it is a workspace, the same as
            /// the ExtractSolution method in AddToSlnItemCommand.
            /// </summary>
            public void ExtractSolution()
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;
                    CatWorkSpace csp = elem.AssocElement as CatWorkSpace;
                    if (csp != null)
                        CatwsViewTools.Instance().LoadSolution(csp);
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }
        #endregion
        /// <summary>
        /// Remove all fw from sln Command
        /// </summary>
        public class RemoveAllFwItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Removes the selected frameworks, and their per-module projects, or single module
            /// items from the open solution. The selection is matched by relative path against
            /// project and item names.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    DTE2 dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
                    // If no solution is open, ExtractSolutionItemCommand is run first. It opens
                    // one only when the first selected element is a workspace.
                    if (dte == null || !dte.Solution.IsOpen)
                        new WsXMkMenu.ExtractSolutionItemCommand().Execute(null);

                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;
                    if (dte != null)
                    {
                        dte.ToolWindows.SolutionExplorer.Parent.Activate();
                        dte.ExecuteCommand("Window.Hide", "");

                        // Disable auto rendering solution event for performance
                        ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.BeforeMass_AddRemove_FW));

                        // Project files of each framework are looked up under W\ToolsData\
                        // followed by the IDE version folder, where W is the current workspace.
                        string fwPath = Path.Combine(CatToolServices.Instance.CurrentWorkspacePath, "ToolsData",
                            CatToolServices.VisualVersion);
                        foreach (WsExploreElement elem in selection)
                        {
                            // The branch depends on the explorer element's own type, WsXFramework
                            // or WsXModule, not on the type of its AssocElement.
                            if (elem is WsXFramework)
                            {
                                // Example: relative path "Fw1" with files ModA and ModB with the
                                // project extension in that folder gives the names ["Fw1", "ModA",
                                // "ModB"].
                                List<string> pathList = new List<string>() { elem.RelativePath };
                                var fpath = Path.Combine(fwPath, elem.RelativePath);
                                if (Directory.Exists(fpath))
                                {
                                    var frames = Directory.GetFiles(fpath, '*' + CatwsViewTools.ProjectExtension);
                                    pathList.AddRange(frames.Select(s => Path.GetFileNameWithoutExtension(s)));
                                }

                                Solution sln = dte.Solution;
                                if (sln != null)
                                {
                                    foreach (string path in pathList)
                                    {
                                        string name = path;
                                        string name2 = "FW_" + name;
                                        Projects projects = sln.Projects;
                                        // The first project named exactly like the entry, or like
                                        // the entry prefixed with "FW_", is removed. The break
                                        // leaves the loop right after Remove changes the
                                        // collection being enumerated.
                                        foreach (Project projA in projects)
                                        {
                                            string strName = projA.Name;
                                            if (strName != name && strName != name2)
                                                continue;

                                            sln.Remove(projA);
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (elem is WsXModule)
                            {
                                List<string> pathList = new List<string>() { elem.RelativePath };
                                var fpath = Path.Combine(fwPath, Path.GetDirectoryName(elem.RelativePath));

                                Solution sln = dte.Solution;
                                if (sln != null)
                                {
                                    foreach (string path in pathList)
                                    {
                                        string name = path;
                                        // A module path must split on backslashes into exactly two
                                        // parts. For example, "Fw1\ModA" looks in project "FW_Fw1"
                                        // (or a project named "Fw1\ModA") for item "ModA". Paths
                                        // with more or fewer levels are skipped.
                                        string[] tnames = name.Split('\\');
                                        if (tnames.Count() != 2) continue;
                                        string name2 = "FW_" + tnames[0];
                                        Projects projects = sln.Projects;
                                        foreach (Project projA in projects)
                                        {
                                            string strName = projA.Name;
                                            if (strName != name && strName != name2)
                                                continue;

                                            string name3 = tnames[1];
                                            foreach (ProjectItem item in projA.ProjectItems)
                                            {
                                                string prjName = item.Name;
                                                if (prjName != name3)
                                                    continue;
                                                // Only the first matching item is deleted. The two
                                                // breaks then stop both the item loop and the
                                                // project loop for this path.
                                                item.Delete();
                                                break;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Solution Explorer is shown again only in the branch where it was hidden.
                        dte.ExecuteCommand("View.SolutionExplorer", "");
                    }

                    // Re-Enable auto rendering solution event for performance
                    ScmEventManager.Instance().SendOnEvent(new ScmEventArgs("", "", AdlCommands.AfterMass_AddRemove_FW));

                    // The progress bar is set to 100 of 100 and turned off before the status text
                    // is cleared.
                    if (CatInfoDlgManager.StatusBar != null)
                        CatInfoDlgManager.StatusBar.Progress(false, "", 100, 100);
                    CatInfoDlgManager.ClearStatusBar();
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }

        /// <summary>
        /// Extract solution command
        /// </summary>
        public class ExtractSolutionItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Loads the solution for a selected workspace. RemoveAllFwItemCommand also calls it
            /// when no solution is open.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;
                    CatWorkSpace csp = elem.AssocElement as CatWorkSpace;
                    if (csp != null)
                        CatwsViewTools.Instance().LoadSolution(csp);
                    DTE dte = (DTE)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
                    Debug.Assert(dte != null, "Environment not set");
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }


        #region DeleteItem (DeleteItemCommand)
        /// <summary>
        /// Delete files and folders from the ws - command
        /// </summary>
        public class DeleteItemCommand : BaseCommand, ICommand
        {
            #region ICommand Members
            /// <summary>
            /// </summary>
            /// <param name="parameter"></param>
            public void Execute(object parameter)
            {
                // Deletes the selected elements after confirmation. It first removes matching
                // projects from the solution, then deletes each element through its view object,
                // then refreshes the view.
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    DTE2 dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));

                    // The confirmation text lists each display name on its own line. For example,
                    // Fw1 and Fw2 give "Fw1\nFw2\n" with a trailing newline.
                    string items = selection.Aggregate("", (current, item) => current + (item.DisplayName + System.Environment.NewLine));

                    // Nothing is changed unless the user confirms. The solution is left alone too.
                    if (!XamlConfirmPanel.Show(CATWSViewBase_nls.ConfirmDelete, CATWSViewBase_nls.AreYouSureYouWantToDelete0, items))
                        return;

                    // Solution projects are removed before the folders are deleted.
                    // RemoveAllFwItemCommand reads the same static selection.
                    new RemoveAllFwItemCommand().Execute(null);
                    foreach (WsExploreElement elem in selection)
                    {
                        var viewObject = elem.AssocElement;
                        if (viewObject == null)
                            continue;
                        viewObject.Delete();
                    }
                    // The tree is refreshed once, after all selected elements are deleted.
                    new RefreshItemCommand().Execute(null);
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
            #endregion

        }
        #endregion

        #region Copy Framework command
        /// <summary>
        /// Copy framework command
        /// </summary>
        public class CopyFwItemCommand : BaseCommand, ICommand
        {
            #region ICommand Members

            /// <summary>
            /// ICommand Execute method
            /// </summary>
            /// <param name="parameter"></param>
            public void Execute(object parameter)
            {
                // Copies a framework through a wizard. The selected element's prerequisites seed
                // the model, and each command line the model produces is run synchronously in the
                // Mkmk pane.
                IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                if (selection.Count() == 0)
                    return;


                WsExploreElement elem = selection.First();
                if (elem == null)
                    return;

                string path = elem.AssocElement.FullPath;

                // The framework name stays empty when the first selection is not a framework. The
                // wizard model then starts without a name.
                string fwName = "";
                var framework = elem.AssocElement as CatFramework;
                if (framework != null)
                    fwName = framework.Name;

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // Prerequisites are read from the selected element's path, whatever its kind.
                var pathList = MkmkEngine.MkGetPreq(path);
                CopyFrameworkModel copyModel = new CopyFrameworkModel(pathList, fwName);
                XamlWizardDlg wizDlg = new XamlWizardDlg();
                wizDlg.Title = "Contoso - Copy Framework";

                XamlCopyFramework page1 = new XamlCopyFramework(copyModel);
                wizDlg.AddWizardPage(new WizardPage(page1, copyModel));
                wizDlg.StartDialog();
                if (wizDlg.ShowDialog() == true)
                {
                    CatInfoDlgManager.UpdateStatusBar(CATWSViewBase_nls.CopyFramework);
                    CatToolServices.ActionMngr.MacroAction = CATWSViewBase_nls.CopyFramework;
                    // The model's command lines run in order. A non-zero exit shows the error
                    // trace but does not stop the remaining commands.
                    var commands = copyModel.CommandLine;
                    foreach (var item in commands)
                    {
                        CatDosCommand command = new CatDosCommand("Mkmk", item, CATWSViewBase_nls.AttachSomeFrameworks);
                        command.OutputPane = CatwsViewTools.Instance().GetBuildOutputPane("Mkmk");
                        if (CatToolServices.Instance.ExecuteDosCommand(command) != 0)
                            System.Windows.Forms.MessageBox.Show(command.Errtrace, CATWSViewBase_nls.CopyFramework, MessageBoxButtons.OK);
                    }
                    CatInfoDlgManager.ClearStatusBar();
                    // The explorer refresh and the MacroAction reset only happen when the wizard
                    // was confirmed.
                    new RefreshItemCommand().Execute(null);
                    CatToolServices.ActionMngr.MacroAction = "";
                }
            }
            #endregion
        }
        #endregion


        #region NewFW command
        /// <summary>
        /// NewFW command
        /// </summary>
        public class NewFwItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Creates a new framework under the one selected element. Like the single-target
            /// build, it rejects zero or several selections with the same message box.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() != 1)
                    {
                        System.Windows.Forms.MessageBox.Show(CATWSViewBase_nls.PleaseOpenAWorkspaceAndMakeOnlyOneSelection, CATWSViewBase_nls.Compile,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    WsExploreElement elem = selection.First();
                    if (elem == null)
                        return;

                    CatWsViewObject viewObject = elem.AssocElement;
                    if (viewObject != null)
                    {
                        // The selected element's path becomes the creation root, whatever kind of
                        // element it is. The view is refreshed after creation.
                        NewFwCreate newfw = new NewFwCreate(viewObject.FullPath);
                        newfw.Execute();
                        new RefreshItemCommand().Execute(null);
                    }
                }
                catch (InvalidOperationException)
                {
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }

        #endregion

        #region New Data command
        /// <summary>
        /// New data command
        /// </summary>
        internal class NewDataItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Runs the new-data creation for each selected framework. Other elements are skipped.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    foreach (WsExploreElement elem in selection)
                    {
                        var viewObject = elem.AssocElement as CatFramework;
                        if (viewObject != null)
                        {
                            NewDataCreate newdata = new NewDataCreate(viewObject.FullPath);
                            newdata.Execute();
                        }
                    }
                    // The tree is refreshed once through the pane, not through the refresh request
                    // events of RefreshItemCommand.
                    XamlWsExplorerPane.RefreshTreeView();
                }
                catch (InvalidOperationException)
                {
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }

        #endregion

        #region New Data/Module command
        /// <summary>
        /// New Module command
        /// </summary>
        internal class NewModuleItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Runs the new-module creation for each selected framework. Non-framework elements are
            /// skipped.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    foreach (WsExploreElement elem in selection)
                    {
                        var viewObject = elem.AssocElement as CatFramework;
                        if (viewObject != null)
                        {
                            NewModCreate newmod = new NewModCreate(viewObject.FullPath);
                            newmod.Execute();
                        }
                    }
                    // A single tree refresh covers every module created in the loop.
                    XamlWsExplorerPane.RefreshTreeView();
                }
                catch (InvalidOperationException)
                {
                }
                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }

        #endregion

        #region BuildTime Prompt Command and Win..Helper
        /// <summary>
        /// Displays a prompt
        /// </summary>
        internal class BuildTimePromptItemCommand : BaseCommand, ICommand
        {
            public void Execute(object parameter)
            {
                // Only raises ActionRequest6. The prompt itself is shown by whatever handles that
                // request.
                CatEventManager.Instance().SendRequestEvent(new CatEventArgs("", "", CATCommands.ActionRequest6, ""));
            }
        }
        #endregion

        #region MkmkLnk command
        /// <summary>
        /// MkmkLnk command
        /// </summary>
        internal class MkmkLnkItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Works like MkmkLink1ItemCommand, but passes an empty option string instead of " -a".
            /// It also refreshes the runtime view when mkmkflag is 1 and runs the pending
            /// intellisense refresh.
            /// </summary>
            public void Execute(object parameter)
            {
                try
                {
                    IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                    if (selection.Count() == 0)
                        return;

                    CatwsViewTools.Instance().ErrorListPvd.Tasks.Clear();
                    foreach (WsExploreElement elem in selection)
                    {
                        CatWsViewObject viewObject = elem.AssocElement;
                        if (!(viewObject is CatWorkSpace ||
                            viewObject is CatFramework ||
                            viewObject is CatModule))
                            continue;

                        if (viewObject.FullPath == null)
                            continue;
                        // Each target is linked with no extra options, and the third argument is
                        // false. The runtime view refresh follows once after the loop.
                        MkmkEngine.Mklnk(viewObject.FullPath, "", false);
                    }
                    if (CATSCMBase.Properties.Settings.Default.mkmkflag == 1)
                        MkmkEngine.MkRtv("");
                    if (CatwsViewTools.IntellisenseToBeUpdated)
                    {
                        CatwsViewTools.IntellisenseToBeUpdated = false;
                        new IntellisenseItemCommand().Execute(null);
                    }
                }

                catch (Exception ex)
                {
                    CatLogManager.SendMail(ex);
                }
            }
        }
        #endregion

        #region Dependencies command
        /// <summary>
        /// Dependencies command
        /// </summary>
        internal class DependenciesItemCommand : BaseCommand, ICommand
        {
            /// <summary>
            /// Being async void, Execute returns to WPF at the first await. Failures from
            /// ShowDependencies are shown in a message box, not mailed.
            /// </summary>
            public async void Execute(object parameter)
            {
                IEnumerable<WsExploreElement> selection = XamlWsExplorerPane.Selection;
                if (selection.Count() == 0)
                    return;

                WsExploreElement elem = selection.First();
                if (elem == null)
                    return;

                // Only a module shows dependencies. A workspace or framework selection returns
                // without a message.
                CatModule cmod = elem.AssocElement as CatModule;
                if (cmod == null)
                    return;

                try
                {
                    // The awaited call continues on the captured context, so the message box in
                    // the catch is raised from that context.
                    await MkMenus.Instance().ShowDependencies(cmod);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, CATWSViewBase_nls.ShowDependencies, MessageBoxButtons.OK);
                }
            }
        }
        #endregion
    }
}
