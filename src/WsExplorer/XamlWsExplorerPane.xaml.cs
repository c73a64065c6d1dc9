/*
 * Provides the WPF explorer pane: a tree view bound to the root of a WsExplorerPaneModel, plus a
 * combo box of toolbar adaptors (engines). Choosing an adaptor deactivates the previous one,
 * activates the new one and rebinds the tree to that adaptor's model. Tree selection is stored in
 * the static Selection and pushed to the Visual Studio property window through SelectionContainer
 * and ITrackSelection. Commands raised through CatEventManager are dispatched to tree refresh,
 * build or run command prompts, Explorer, queue-window activation or combo resynchronisation. The
 * model, the current engine and the selection are static, so every instance of the pane shares
 * them and each new constructor call replaces the model.
 */
namespace QuavaNex.VisualStudio.CATWSViewBase.WsExplorer
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;
  using System.Text.RegularExpressions;
  using System.Windows;
  using System.Windows.Controls;
  using CATSCMBase;
  using CATWSInterop;
  using QuavaNex.VisualStudio.CATWSViewBase.Model;
  using Microsoft.VisualStudio.Shell;
  using Microsoft.VisualStudio.Shell.Interop;

  public partial class XamlWsExplorerPane : UserControl
  {
    // Selection
    private readonly SelectionContainer _selectionContainer = new SelectionContainer();
    /// <summary>
    /// Supplied by the host through TrackSelection. It stays null until then, so selection changes
    /// are not reported.
    /// </summary>
    private ITrackSelection _trackSelection;
    public static IEnumerable<WsExploreElement> selection;

    /// <summary>
    /// The setter stores the lazy Cast sequence built over the tree's SelectedItems. Reading it
    /// therefore copies the tree's selection as it is at read time, not as it was when assigned.
    /// </summary>
    public static IEnumerable<WsExploreElement> Selection
    {
      // The copy means callers cannot change the stored sequence. If nothing was ever assigned,
      // the List constructor receives null and throws.
      get { return new List<WsExploreElement>(selection); }
      set { selection = value; }
    }

    // Model
    private static WsExplorerPaneModel _Xmodel = null;

    // Toolbar engines
    private static CATWSViewToolBarAdaptor _curEngine;

    // Constructor
    public XamlWsExplorerPane(WsExplorerPaneModel model)
    {
      // Assigned before InitializeComponent and stored in a static field, so it overwrites the
      // model used by any earlier pane.
      _Xmodel = model;
      InitializeComponent();

      if (_Xmodel != null)
        _WSTreeView.DataContext = _Xmodel.Root;

      // Registering to CAT Events
      CatEventManager.Instance().CmdRequested += new EventHandler<CatEventArgs>(this.OnCatEventRequest);

#region DefaultEngine

      // Setting the default engine
      if (String.IsNullOrEmpty(CatToolServices.Instance.GetEnvValue("TCK_NAME")))
      {
        // setting default model :
        CatToolServices.Instance.TckInit("");
      }

      // This runs before AddAdaptors, so the combo holds only the items declared in markup. It is
      // hidden when it has exactly one entry, since there is then nothing to choose.
      if (_EngineTSCBx != null)
      {
        if (_EngineTSCBx.Items.Count > 0) _EngineTSCBx.SelectedIndex = 0;
        _EngineTSCBx.Visibility = (_EngineTSCBx.Items.Count == 1) ? Visibility.Hidden : Visibility.Visible;
      }
#endregion DefaultEngine
    }

    /// <summary>
    /// Replaces the combo's contents with the given adaptors. Each distinct adaptor is initialised
    /// once per call, because duplicates are skipped before Initialize. Setting SelectedIndex to 0
    /// after the Clear changes the selection from -1 and raises the combo's SelectionChanged event.
    /// </summary>
    public void AddAdaptors(IEnumerable<CATWSViewToolBarAdaptor> adaptors)
    {
      if (adaptors == null)
        throw new ArgumentNullException("adaptors");

#region Adaptors
      // Without a combo the adaptors are neither stored nor initialised.
      if (_EngineTSCBx == null) return;
      _EngineTSCBx.Items.Clear();
      _EngineTSCBx.IsEnabled = true;
      foreach (CATWSViewToolBarAdaptor adaptor in adaptors)
      {
        if (_EngineTSCBx.Items.Contains(adaptor)) continue;

        adaptor.Initialize();
        _EngineTSCBx.Items.Add(adaptor);
      }
      if (_EngineTSCBx.Items.Count > 0) _EngineTSCBx.SelectedIndex = 0;

      _EngineTSCBx.Visibility = (_EngineTSCBx.Items.Count == 1) ? Visibility.Hidden : Visibility.Visible;
      // One adaptor gives a hidden combo 1 unit wide. Zero or several adaptors give a visible
      // combo 200 units wide.
      _EngineTSCBx.Width = _EngineTSCBx.Items.Count == 1 ? 1 : 200;
#endregion
    }

    ///////////////////// Toolbar and determination of the modele

    public static WsExploreElement Root
    {
      // Root and CurrentWorkspace read and write the same model property, and both return null
      // when no model is set.
      get { return (_Xmodel != null) ? _Xmodel.CurrentWorkspace : null; }
      set { if (_Xmodel != null) _Xmodel.CurrentWorkspace = value; }
    }

    public static WsExploreElement CurrentWorkspace
    {
      get { return (_Xmodel != null) ? _Xmodel.CurrentWorkspace : null; }
      set { if (_Xmodel != null) _Xmodel.CurrentWorkspace = value; }
    }

    public static WsExplorerPaneModel Modele
    {
      get { return _Xmodel; }
      set { _Xmodel = value; }
    }


#region Commands

    /// <summary>
    /// Shows the wait cursor while the model rebuilds its root. Exceptions go to
    /// CatLogManager.SendMail and are not rethrown, so the cursor is restored afterwards.
    /// </summary>
    public static void RefreshTreeView()
    {
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
      try
      {
        if (_Xmodel != null)
          _Xmodel.SetRootElement();
      }
      catch (Exception exc)
      {
        CatLogManager.SendMail(exc);
      }
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
    }

#region new/open Commands

    private void New_Click(object sender, RoutedEventArgs e)
    {
       Debug.Assert(_EngineTSCBx!=null,"No engine associated to the toolbar");
       // The list holds only the current engine, which is null until an adaptor has been selected.
       var adaptors = new List<CATWSViewToolBarAdaptor> { _curEngine };
       const string directory = "";
       CatGenericCommands.NewWorkspace(adaptors, directory);
    }

    private void Open_Click(object sender, RoutedEventArgs e)
    {
      var adaptors = new List<CATWSViewToolBarAdaptor> { _curEngine };
      const string directory = "";
      CatGenericCommands.OpenWorkspace(adaptors, directory);
    }

#endregion new/open Commands

#region Engines

    /// <summary>
    /// Notification for combo box item change
    /// </summary>
    private void tsCbChoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // The previous engine is deactivated before the new selection is read, even when the new
      // selection turns out to be null.
      if (_curEngine != null)
        _curEngine.DeActivate();

      Debug.Assert(this._EngineTSCBx != null, "No engine associated to the toolbar");
      if (_EngineTSCBx != null)
        _curEngine = _EngineTSCBx.SelectedItem as CATWSViewToolBarAdaptor;

      // After Items.Clear the selection is null. In that case no engine is active and _Xmodel and
      // the tree binding keep their old values until an item is selected.
      if (_curEngine == null) return;
      _curEngine.Activate();
      if (_EngineTSCBx != null)
        _EngineTSCBx.Text = _curEngine.ToString();

      // Rebinding on the engine root if any
      _Xmodel = _curEngine._Xmodel;
      // If the adaptor has no model, _Xmodel becomes null and the static Root and Modele return
      // null, while the tree keeps showing the old root.
      if (_Xmodel != null)
        _WSTreeView.DataContext = _Xmodel.Root;
    }

#endregion Engines

#endregion /Commands

#region Treeview Select Event notification

    /// <summary>
    /// Every selected node goes into Selection, but only the first one refreshes its property pane
    /// and is handed to the property window.
    /// </summary>
    private void treeView1_SelectionChanged(object sender, EventArgs e)
    {
      if (_WSTreeView.SelectedItems.Count > 0)
      {
        Selection = _WSTreeView.SelectedItems.Cast<WsExploreElement>();
        WsExploreElement element = Selection.First();

        if (element != null)
        {
          CatWsViewObject selected = element.AssocElement;
          if (selected != null) selected.RefreshPropertyPane();
        }

        // Property view management
        ArrayList selectedArrayList = new ArrayList { element.AssocElement };
        // Both lists hold that single object, so the property window can show and select only the
        // first selected element.
        ArrayList selectableArrayList = new ArrayList { element.AssocElement };

        if (SelectionContainer != null)
        {
          SelectionContainer.SelectedObjects = selectedArrayList;
          SelectionContainer.SelectableObjects = selectableArrayList;
          if (TrackSelection != null)
            TrackSelection.OnSelectChange(SelectionContainer);
        }

      }

    }

#endregion Treeview Select Event notification

#region commandes sur les elements cliqués

    /// <summary>
    /// Command ids not listed here are ignored. An ScmElementPath of "0" makes the prompt and
    /// explore handlers act on Root instead of the selection.
    /// </summary>
    private void OnCatEventRequest(object sender, CatEventArgs args)
    {
      if (args == null)
        throw new ArgumentNullException("args");

      switch (args.CmdId)
      {
        case CATCommands.CatCmdEventRefreshTree:
          RefreshTreeView();
          break;

        case CATCommands.CatCmdEventCmdPromptBt:
          CommandPromptBt(args.ScmElementPath);
          break;

        case CATCommands.CatCmdEventExploreMenu:
          Explore(args.ScmElementPath);
          break;

        case CATCommands.CatCmdEventCmdPromptRt:
          CommandPromptRt(args.ScmElementPath);
          break;

        case CATCommands.CatCmdEventQueueCmdWnd:
          {
            try
            {
              // Any failure while activating the queue window is swallowed.
              if (CatToolServices.Instance.QueueCmdWnd != null)
                CatToolServices.Instance.QueueCmdWnd.Activate();
            }
            catch (Exception) { }
          }
          break;

        // Keeps the combo in step with an adaptor activated elsewhere. Setting SelectedIndex runs
        // the same SelectionChanged path, and an IndexOf result of -1 leaves the combo unchanged.
        case CATCommands.CatCmdEventAdaptorActivated:
          var activatedEventArgs = args as CatActivateEventArgs;
          if (activatedEventArgs != null)
          {
            var activatedAdaptor = activatedEventArgs.Adaptor as CATWSViewToolBarAdaptor;
            if (_EngineTSCBx != null && activatedAdaptor != null)
            {
              int engineIndex = -1;
              try
              {
                engineIndex = _EngineTSCBx.Items.IndexOf(activatedAdaptor);
                if (engineIndex >= 0) _EngineTSCBx.SelectedIndex = engineIndex;
              }
              catch (Exception) { }
            }
          }
          break;
      }
    }

    /// <summary>
    /// Puts a caret before each of &amp; | &lt; &gt; ^ so that cmd treats them literally: "A&amp;B"
    /// becomes "A^&amp;B". A null or empty value is returned as it is.
    /// </summary>
    private static string EscapeForCmd(string value)
    {
      return String.IsNullOrEmpty(value) ? value : Regex.Replace(value, @"([&|<>^])", "^$1");
    }

    /// <summary>
    /// Opens one cmd window per target, with the working directory set to the element's path and
    /// the title set to Build_ plus the element's name.
    /// </summary>
    private void CommandPromptBt(String context)
    {
      if (_WSTreeView == null) return;
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

      List<WsExploreElement> selectedItems;
      if (context == "0")
      {
        selectedItems = new List<WsExploreElement>();
        selectedItems.Add(Root);
      }
      else
        selectedItems = new List<WsExploreElement>(Selection);
      foreach (WsExploreElement selectedItem in selectedItems)
      {
        CatWsViewObject selected = selectedItem.AssocElement;
        if (selected == null) continue;

        var process = new Process { StartInfo = { FileName = "cmd", UseShellExecute = false } };
        // The inherited environment is cleared and refilled from afterChangeDictionary, so the
        // shell sees only those variables.
        process.StartInfo.EnvironmentVariables.Clear();
        foreach (string key in CatToolServices.Instance.afterChangeDictionary.Keys)
          process.StartInfo.EnvironmentVariables[key] = CatToolServices.Instance.afterChangeDictionary[key];

        process.StartInfo.Arguments = " /k  cls";
        String fpath = "";
        String wksname = "";
        // With an empty FullPath the window opens in the current workspace path with an empty
        // name, giving the title "Build_".
        if (selected == null || String.IsNullOrEmpty(selected.FullPath))
          fpath = CatToolServices.Instance.CurrentWorkspacePath;
        else
        {
          fpath = selected.FullPath;
          wksname = selected.Name;
        }
        process.StartInfo.WorkingDirectory = fpath;
        // For name "Fw&1" the arguments become " /k  cls && Title Build_Fw^&1".
        process.StartInfo.Arguments += string.Format(" && Title Build_{0}", EscapeForCmd(wksname));
        process.Start();
        // Dispose only releases this Process object's resources; the started cmd window keeps
        // running.
        process.Dispose();
      }
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
    }

    /// <summary>
    /// Runs "Explorer" on each target's quoted FullPath through ExecuteDosCommand, with tracing
    /// turned off and the DOS command environment.
    /// </summary>
    private void Explore(String context)
    {
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

      List<WsExploreElement> selectedItems;
      if (context == "0")
      {
        selectedItems = new List<WsExploreElement>();
        selectedItems.Add(Root);
      }
      else selectedItems = new List<WsExploreElement>(Selection);

      foreach (WsExploreElement selectedItem in selectedItems)
      {
        CatWsViewObject selected = selectedItem.AssocElement;
        if (selected == null) continue;

        string command = "Explorer ";
        {
          CatWsViewObject catWsViewObject = selectedItem.AssocElement;
          if (catWsViewObject == null) continue;   // Should never happen thanks to the above null checking
          if (catWsViewObject != null) command += "\"" + catWsViewObject.FullPath + "\"";
        }
        var dosCommand = new CatDosCommand("Other", command, CATWSViewBase_nls.Explore)
        {
          RegisterTrace = false,
          ExecEnvironment = cmdEnvironment.CmdDosEnv
        };
        CatToolServices.Instance.ExecuteDosCommand(dosCommand);
      }
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
    }

    /// <summary>
    /// Unlike CommandPromptBt, this leaves EnvironmentVariables untouched, so the window inherits
    /// the current process environment, and its title is Run_ plus the element's name.
    /// </summary>
    private void CommandPromptRt(String context)
    {
      if (_WSTreeView == null) return;

      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
      List<WsExploreElement> selectedItems;
      if (context == "0")
      {
        selectedItems = new List<WsExploreElement>();
        selectedItems.Add(Root);
      }
      else
        selectedItems = new List<WsExploreElement>(Selection);
      foreach (WsExploreElement selectedItem in selectedItems)
      {
        CatWsViewObject selected = selectedItem.AssocElement;
        if (selected == null) continue;

        var process = new System.Diagnostics.Process { StartInfo = { FileName = "cmd" } };

        CatWsViewObject catWsViewObject = selectedItem.AssocElement;
        if (catWsViewObject != null)
        {
          // An empty FullPath leaves WorkingDirectory empty, and Process then starts in the
          // current directory.
          process.StartInfo.WorkingDirectory = catWsViewObject.FullPath;
          process.StartInfo.Arguments = string.Format(" /k Title Run_{0}", EscapeForCmd(catWsViewObject.Name));
        }
        else
          process.StartInfo.Arguments = " /k ";
        process.StartInfo.UseShellExecute = false;
        process.Start();
        process.Dispose();
      }
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
    }


#endregion commandes sur les elements cliqués

#region trackselection (rappel de selection ?)
    public SelectionContainer SelectionContainer
    {
      get
      {
        return _selectionContainer;
      }
    }

    public ITrackSelection TrackSelection
    {
      get
      {
        return _trackSelection;
      }
      // Assigning a tracker clears both selection lists and notifies it at once, which empties the
      // property window until the next tree selection.
      set
      {
        _trackSelection = value;
        if (_selectionContainer != null)
        {
          _selectionContainer.SelectableObjects = null;
          _selectionContainer.SelectedObjects = null;
          _trackSelection.OnSelectChange(_selectionContainer);
        }
      }
    }
#endregion trackselection (rappel de selection ?)
  }
}
