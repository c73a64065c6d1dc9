/*
 * Runs the open-workspace and new-workspace commands for the toolbar adaptors. Each method gets
 * the DTE2 automation object, shows the workspace explorer window and pumps pending messages. It
 * then raises a before-event through the CatEventManager singleton, runs a dialog or an adaptor,
 * and raises an after-event carrying the workspace name and result code. Results are 0 for success
 * and -1 for failure. A missing DTE returns -1 before any event is sent. Exceptions during the
 * work are caught, passed to CatLogManager.SendMail and turned into -1.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using System.Windows.Forms;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

using EnvDTE80;

using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATSCMBase;

namespace QuavaNex.VisualStudio.CATWSViewBase
{
  /// <summary>
  /// Class that executes the commands launched by V5 PP Button or 3DS adaptor buttons
  /// </summary>
  public static class CatGenericCommands
  {
	/// <summary>
	/// Method launched by V5 button to open the workspace
	/// </summary>
	/// <param name="adaptors"></param>
	/// <param name="workspaceName"></param>
	/// <returns></returns>
    public static int OpenWorkspace(List<CATWSViewToolBarAdaptor> adaptors, string workspaceName)
    {
      if (adaptors == null)
      {
        // A null list throws before the IDE is touched or any event is raised.
        throw new ArgumentNullException("adaptors", CATWSViewBase_nls.is_null);
      }


      // Starts at 0, so a cancelled open dialog, or a single adaptor that is not an
      // IOpenWorkspace, still reports success.
      int e = 0;

      DTE2 ide = (DTE2)ServiceProvider.GlobalProvider.GetService(typeof(SDTE));
      if (ide == null)
      {
        return -1;
      }

      //Ouvre la fenetre de l'explorer des espaces de travail
      ide.ExecuteCommand("View.WorkspaceExplorer3DS", "");
      // Lets the newly opened explorer window handle its queued messages before the modal work
      // below begins.
      System.Windows.Forms.Application.DoEvents();

      CatEventManager.Instance().SendBeforeEvent(new CatEventArgs("", "", CATCommands.catOpenWorkspace, ""));

      try
      {
          // The dialog is used when no name is given or the adaptor count is not exactly one.
          // Example: name "A" with two adaptors still shows the dialog, while "A" with one adaptor
          // opens directly through that adaptor.
          if ((string.IsNullOrEmpty(workspaceName)) || (adaptors.Count != 1))
          {
              CatOpenForm dialog = new CatOpenForm(adaptors, workspaceName);
              try
              {
                  // On cancel, workspaceName keeps the value passed in, and that value is what the
                  // after-event reports.
                  if (dialog.ShowDialog() == DialogResult.OK)
                      workspaceName = dialog.WsName;
              }
              finally
              {
                  dialog.Dispose();
              }
          }
          else
          {
              IOpenWorkspace obj = adaptors[0] as IOpenWorkspace;
              if (obj != null)
              {
                  // The adaptor's wizard control is shown only while OnActivateOpenTabs runs, then
                  // hidden again.
                  System.Windows.Forms.Control cont = obj.GetWizardOpenCont();
                  cont.Show();
                  obj.OnActivateOpenTabs(workspaceName);
                  cont.Hide();
              }
              // OnFinishOpenTask may replace workspaceName through ref; the after-event then
              // carries the replaced name.
              if (obj != null)
                  obj.OnFinishOpenTask(ref workspaceName);
          }
      }
      catch (Exception ex)
      {
        e = -1;
        Debug.Assert(false);
        MessageBox.Show(CATWSViewBase_nls.UnexpectedError + ex.Message, CATWSViewBase_nls.OpenWorkspace, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        CatLogManager.SendMail(ex, null);
      }

      // Sent on both success and failure, pairing with the before-event above.
      CatEventManager.Instance().SendAfterEvent(new CatAfterEventArgs(workspaceName, "", CATCommands.catOpenWorkspace, e));

      return e;
    }

	/// <summary>
	/// Method launched by V5 button to create a new workspace
	/// </summary>
	/// <param name="adaptors"></param>
	/// <param name="workspaceName"></param>
	/// <returns></returns>
    public static int NewWorkspace(List<CATWSViewToolBarAdaptor> adaptors, string workspaceName)
    {
      if (adaptors == null)
      {
        throw new ArgumentNullException("adaptors", CATWSViewBase_nls.is_null);
      }
	  
      // The incoming name is discarded, so the new-workspace dialog always starts with an empty
      // name.
      workspaceName = "";
      // Starts at -1, so only an OK result from the dialog counts as success.
      int e = -1;

      DTE2 ide = (DTE2)ServiceProvider.GlobalProvider.GetService(typeof(SDTE));
      if (ide == null)
      {
        return -1;
      }

      //Ouvre la fenetre de l'explorer des espaces de travail
      ide.ExecuteCommand("View.WorkspaceExplorer3DS", "");
      System.Windows.Forms.Application.DoEvents();

      CatEventManager.Instance().SendBeforeEvent(new CatEventArgs("", "", CATCommands.catNewWorkspace, ""));

      try
      {
        // The license is checked only when the user is not internal.
        if (!CatLicenseManager.IsInternal() && !CatLicenseManager.VerifyLicense())
        {
          MessageBox.Show(CATWSViewBase_nls.SorryNoLicenseFoundForThisFunctionality, CATWSViewBase_nls.NewWorkspace, MessageBoxButtons.OK,
            MessageBoxIcon.Exclamation);

          // This early return sends its own after-event so listeners still receive one for the
          // before-event already raised.
          CatEventManager.Instance().SendAfterEvent(new CatAfterEventArgs(workspaceName, "", CATCommands.catNewWorkspace, e));

          return e;
        }

        CatNewForm dialog = new CatNewForm(adaptors, workspaceName);
        try
        {
          if (dialog.ShowDialog() == DialogResult.OK)
          {
            workspaceName = dialog.WsName;
            e = 0;
          }

          dialog.Visible = false;
        }
        finally
        {
          dialog.Dispose();
        }
	  }
      catch (Exception ex)
      {
        e = -1;
        // Unlike OpenWorkspace, failures here show no message box and only go to the log mail.
        CatLogManager.SendMail(ex, null);
      }

      CatEventManager.Instance().SendAfterEvent(new CatAfterEventArgs(workspaceName, "", CATCommands.catNewWorkspace, e));

      return e;
    }
  }
}
