/*
 * Starts, monitors and stops a local preview web server, and configures a remote dashboard for the
 * workspace's web projects. Starting the server first makes sure a tray notification icon exists.
 * It then launches the server only if no running java.exe process already carries the server's
 * package name in its command line. The icon's menu either opens the server console in the IDE's
 * web browser or stops the server by sending a client command to its control URL. Both URLs are
 * built from the computer name, the DNS domain and a port read from the environment. Dashboard
 * setup lets the user pick a remote server, rewrites the start URLs of the web projects and saves
 * the choice, which Run3DExpPltfrm later opens through the shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;
using QuavaNex.VisualStudio.CATSCMBase;
using QuavaNex.VisualStudio.CATWSDialog;
using QuavaNex.VisualStudio.Common.Application.Services;
namespace QuavaNex.VisualStudio.CATWSViewBase
{
		public class MWebEngine
		{
				/// <summary>
				/// Shared tray icon, created lazily by InitializeNotifier, shown when the server
				/// starts and hidden after a stop.
				/// </summary>
				public static NotifyIcon _serverNotifyIcon;
				/// <summary>
				/// Define the WebApp server command type that can be send by the user interface
				/// </summary>
				public enum serverCmdType
				{ /// <summary>
						/// Command for getting the workspace decription file data
						/// </summary>
						GetWorkspaceData,
						/// <summary>
						/// Command for getting the log file content
						/// </summary>
						GetLogContent,
						/// <summary>
						///Command for clearing the log file content
						/// </summary>
            ClearLogContent,
            /// <summary>
            /// Command for getting the Apps console content
            /// </summary>
            GetAppsContent,
            /// <summary>
            /// Command for stopping and killing the server
            /// </summary>
            StopServer,
            /// <summary>
            /// Command for getting the server status: is is running or stopped
            /// </summary>
            GetServerStatus,
		};

    /// <summary>
    /// Start the preview server.
    /// </summary>
    /// <param name="autoupdate">if True then file dependency auto build is activated</param>
    public static void StartPreviewServer(Boolean autoupdate = true)
    {
      // The icon has to exist before the balloon tip below is shown, so it is created even when
      // the server turns out to be running already.
      InitializeNotifier();

      if (PreviewServerAlreadyStarted())
      {
        MessageBox.Show("Preview server started already.");
      }
      else
      {
        // The workspace path is quoted so that a path with spaces stays one argument; with
        // autoupdate the line reads mkWebAppServer "<path>" -autobuild.
        var server = "mkWebAppServer \"" + CatToolServices.Instance.CurrentWorkspacePath + "\"";
        if (autoupdate)
          server += " -autobuild "; // start with auto build 

        var dos = new System.Diagnostics.Process();
        dos.StartInfo = CatToolServices.Instance.PsiInit;
        dos.StartInfo.CreateNoWindow = true;
        dos.StartInfo.WorkingDirectory = CatToolServices.Instance.CurrentWorkspacePath;
        // Each entry of the changed-environment dictionary is copied into the child process and
        // overrides an inherited variable of the same name.
        foreach (string dosKey in CatToolServices.Instance.afterChangeDictionary.Keys)
          dos.StartInfo.EnvironmentVariables[dosKey] = CatToolServices.Instance.afterChangeDictionary[dosKey];
        // The whole server command line is passed as arguments, behind a leading call.
        dos.StartInfo.Arguments = String.Format("call {0}", server);
        dos.Start();
        // Shows the hint for 500 ms; the launched process is not waited on.
        _serverNotifyIcon.ShowBalloonTip(500);
      }

    }

    public static void InitializeNotifier()
    {
      // Only the first call builds the icon and its menu, so each menu handler is attached once.
      if (_serverNotifyIcon == null)
      {
        _serverNotifyIcon = new NotifyIcon();
        _serverNotifyIcon.Icon = CATWSViewBase.WS;
        _serverNotifyIcon.Text = "FENDELOR Preview Server";
        _serverNotifyIcon.Visible = true;
        _serverNotifyIcon.BalloonTipTitle = "Manage preview server";
        _serverNotifyIcon.BalloonTipText = "Click here to manage the preview server";
        _serverNotifyIcon.ContextMenu = new ContextMenu();
        _serverNotifyIcon.ContextMenu.MenuItems.Add(new MenuItem("Show traces", manageServer));
        _serverNotifyIcon.ContextMenu.MenuItems.Add(new MenuItem("Stop server", stopServer));
      };
      // Set again on every call because stopping the server hides the icon.
      _serverNotifyIcon.Visible = true;
    }

    /// <summary>
    /// Menu handler that does nothing when no server process is found; otherwise it stops the
    /// server through its control URL.
    /// </summary>
    public static void stopServer(Object sender, EventArgs args)
    {
      if (!PreviewServerAlreadyStarted())
      {
        return;
      }
      string port = CatToolServices.Instance.GetEnvValue("CATMkWebAppServerPort");
      // Falls back to port 8176 when the variable is unset or empty.
      if (String.IsNullOrEmpty(port)) port = "8176";

      String serverUrl = String.Format("http://{0}.{1}:{2}",
          CatToolServices.Instance.GetEnvValue("COMPUTERNAME"),
          CatToolServices.Instance.GetEnvValue("USERDNSDOMAIN"), port);
      MWebEngine.StopPreviewServer(serverUrl);

      if (_serverNotifyIcon != null)
        _serverNotifyIcon.Visible = false;
    }

    /// <summary>
    /// Menu handler for showing traces: it opens the console page in the IDE's web browser window,
    /// but only when a server process is running and the DTE automation object and its
    /// ItemOperations are available.
    /// </summary>
    private static void manageServer(Object sender, EventArgs args)
    {
      if (!PreviewServerAlreadyStarted())
      {
        return;
      }
      string port = CatToolServices.Instance.GetEnvValue("CATMkWebAppServerPort");
      if (String.IsNullOrEmpty(port)) port = "8176";

      String serverConsoleUrl = String.Format("http://{0}.{1}:{2}/CATMkWebAppServerConsole/index.html",
          CatToolServices.Instance.GetEnvValue("COMPUTERNAME"),
          CatToolServices.Instance.GetEnvValue("USERDNSDOMAIN"), port);
      DTE2 dte = (DTE2)CatToolServices.Instance.ServiceProvider.GetService(typeof(DTE));
      if (dte != null && dte.ItemOperations != null)
        dte.ExecuteCommand("View.WebBrowser", serverConsoleUrl);
    }
   
    #region MWeb Utils
    /// <summary>
    /// Runs the client tool against the server URL with the control path appended, through the
    /// shared command runner, and then hides the tray icon.
    /// </summary>
    public static void StopPreviewServer(String serverUrl)
    {
      string arg = "mkWebAppClient -url " + serverUrl + "/MkWebAppServerControl/StopServer";
      var args = new CatDosCommand("mweb", arg, "Stop preview server");
      CatToolServices.Instance.ExecuteDosCommand(args);
      _serverNotifyIcon.Visible = false;
    }

    /// <summary>
    /// Lets the user pick a remote server from the list file written by FindE4AllServers and
    /// applies the choice only when the dialog returns OK.
    /// </summary>
    public static void Set3DExpPlatform()
    {
      string port = CatToolServices.Instance.GetEnvValue("CATMkWebAppServerPort");
      if (String.IsNullOrEmpty(port)) port = "8176";
      System.Net.NetworkInformation.IPGlobalProperties
        ipproperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
      String serverUrl = String.Format("http://{0}.{1}", ipproperties.HostName,ipproperties.DomainName);
      var rsLstFile = MkmkEngine.FindE4AllServers("OP_3DEXPERIENCE", "");
      var pop = new SetDebugPropertiesForm();
      pop.elementHostControl.Child = new SetDebugPropertiesWPFUserControl(rsLstFile);
      if (pop.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        var rs = pop.getSelection();
        // Only a Yes answer also sets the test environment; the start pages and the saved
        // configuration are updated either way.
        if (System.Windows.Forms.MessageBox.Show("Is it your ENOVIA Environment for test cases ?", "3D Experience platform",
            MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
          MkmkEngine.MkSetEnoviaEnv(rs);
        UpdateStartingPages(rs);
        var experience = ExpPlatformConfig.Get();
        experience.Server =  rs.name;
        experience.Space = rs.spaceUrl;
        experience.Dashboard = rs.dashBoardUrl;

        // Saves server, space and dashboard so that Run3DExpPltfrm can read them later.
        experience.Write();

      }
      // The list file is deleted whether or not the dialog was confirmed.
      File.Delete(rsLstFile);
    }

    /// <summary>
    /// Opens the saved dashboard URL through the shell; any failure is shown in a message box
    /// instead of being thrown.
    /// </summary>
    public static void Run3DExpPltfrm()
    {
      ExpPlatformConfig experience = ExpPlatformConfig.Get();

      if (!String.IsNullOrEmpty(experience.Dashboard))
      {
        System.Diagnostics.Process p = new System.Diagnostics.Process();
        try
        {
          p.StartInfo.UseShellExecute = true;
          p.StartInfo.FileName = experience.Dashboard;
          p.Start();
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
        }
      }
      else MessageBox.Show("Sorry but 3D Dasshboard is not defined on server " + experience.Server);
    }

    /// <summary>
    /// Visits each top-level project item whose name ends in .mweb (any case) and whose object is a
    /// project, and swaps the part of its external start URL that comes before #app: for the new
    /// dashboard URL.
    /// </summary>
    public static void UpdateStartingPages(RemoteSite rs)
    {
      DTE2 dte = CatToolServices.Instance.ServiceProvider.GetService(typeof(EnvDTE.DTE)) as DTE2;
      foreach (Project proj in dte.Solution.Projects)
      {
        foreach (ProjectItem pitem in proj.ProjectItems)
        {
          if (pitem.Name.EndsWith(".mweb", StringComparison.InvariantCultureIgnoreCase))
          {
            Project mwebProj = pitem.Object as Project;
            if (mwebProj != null)
            {
              string startUrl = mwebProj.Properties.Item("WebApplication.StartExternalUrl").Value as string;
              int index = startUrl.IndexOf("#app:");
              // index > 0 requires a non-empty prefix. For example, with "base#app:X" the index is
              // 4, so "base" is replaced and "#app:X" is kept. Replace swaps every occurrence of
              // that prefix.
              if (index > 0)
              {
                string before = startUrl.Substring(0,index);
                startUrl = startUrl.Replace(before, rs.dashBoardUrl);
                mwebProj.Properties.Item("WebApplication.StartExternalUrl").Value = startUrl;
              }
            }
          }

        }
      }
    }
    #endregion
    /// <summary>
    /// Queries WMI for java.exe processes and returns true as soon as one command line contains the
    /// server's package name; each result object is disposed once it has been read.
    /// </summary>
    public static Boolean PreviewServerAlreadyStarted()
    {
      // Check for the preview server
      string sQuery = string.Format("select CommandLine from Win32_Process where Name='{0}'",
                                   "java.exe");
      using (ManagementObjectSearcher objSrch =
        new ManagementObjectSearcher(sQuery))
      using (ManagementObjectCollection objColl = objSrch.Get())
      {
        foreach (var queryObj in objColl)
        {
          using (queryObj)
          {
            var commandLine = queryObj["CommandLine"];
            if (commandLine != null && commandLine.ToString().Contains("quavanex.mkwebappserver")) return true;
          }
        }
      }
      return false;
    }
  }
}
