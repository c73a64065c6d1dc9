/*
 * Presents a workspace model object as an explorer tree node that starts expanded.
 * FillChildrenList builds the whole framework subtree in one pass. It asks the workspace for its
 * framework paths, makes a CatFramework model and a WsXFramework node for each, and fills each
 * framework node's own children before attaching it. FillContextualMenu appends the workspace
 * actions in order: solution and search, a Build submenu, prerequisites and runtime view, refresh,
 * framework creation and copy, delete, a Test submenu, source checks and IntelliSense, and
 * explore. Some entries appear only when CatLicenseManager.IsInternal returns true.
 */
namespace QuavaNex.VisualStudio.CATWSViewBase.WsExplorer
{
  using System;
  using System.Windows.Controls;
  using System.Windows.Media.Imaging;

  ////////////////////////////////////////////////////////////////////////
  // Class : WsXWorkspace ////////////////////////////////////////////////
  ////////////////////////////////////////////////////////////////////////

  public class WsXWorkspace : WsExploreElement
  {
    /// <summary>
    /// The same object as AssocElement, typed as CatWorkSpace so that Name, FullPath and
    /// GetListOfFrameworks can be called directly.
    /// </summary>
    private Model.CatWorkSpace workspace;
    /// <summary>
    /// The optional parentElement is not read by this constructor, so Parent keeps whatever value
    /// the base type gives it.
    /// </summary>
    public WsXWorkspace(Model.CatWsViewObject assocElement, WsExploreElement parentElement = null)
    {
      workspace = assocElement as Model.CatWorkSpace;
      // A null argument and a non-workspace object both fail the cast and raise
      // ArgumentNullException naming "assocElement".
      if (workspace == null) throw new ArgumentNullException("assocElement");

      AssocElement = assocElement;
      Icon = "//application:,,,/CATWSDialog;component/Resources/scm_workspace.gif";
      DisplayName = workspace.Name;
      IsExpanded = true;
    }

    /// <summary>
    /// Appends to Children without clearing it, so calling it twice adds a second copy of every
    /// framework node.
    /// </summary>
    public override void FillChildrenList()
    {
      String[] listOfFrameworks;
      Int32 nbFrameworks = 0;
      workspace.GetListOfFrameworks(out listOfFrameworks, out nbFrameworks);
      // With a count of zero the method returns before listOfFrameworks is ever enumerated.
      if (nbFrameworks == 0) return;

      foreach (String newFrameworkPath in listOfFrameworks)
      {
        // Only the last path segment is kept: "C:\ws\MyFw" gives "MyFw". A path ending in a
        // separator gives an empty name.
        String frameworkName = System.IO.Path.GetFileName(newFrameworkPath);
        // The framework model is rebuilt from the workspace's own FullPath plus the extracted
        // name, and it gets a back-reference to the workspace model, not to this node.
        Model.CatFramework newFramework = new Model.CatFramework(workspace.FullPath, frameworkName, this.workspace);

        WsXFramework xfmwkElt = new WsXFramework(newFramework, this);
        // Children are filled before the node is added. The framework's subtree is therefore
        // complete when it appears under the workspace.
        xfmwkElt.FillChildrenList();
        this.Children.Add(xfmwkElt);
      }
    }

    public override void FillContextualMenu()
    {
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.OpenSolution, Command = new WsXMkMenu.ExtractItemCommand() });
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Search_file, Command = new WsXMkMenu.SearchItemCommand() });
      Menu.Items.Add(new Separator());
      // The submenu is added to Menu before its entries are filled. This works because the same
      // MenuItem instance is then populated.
      MenuItem buildSubMenu = new MenuItem { Header = CATWSViewBase_nls.Build };
      Menu.Items.Add(buildSubMenu);

        buildSubMenu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.BuildWithMkmk, Command = new WsXMkMenu.MkmkPanel1ItemCommand(), Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gear_11.png")) } });
        buildSubMenu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.BuildAllWithMkmk, Command = new WsXMkMenu.MkmkAll1ItemCommand(), Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gear_31.png")) } });
        buildSubMenu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.LinkAll, Command = new WsXMkMenu.MkmkLink1ItemCommand(), Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gear_21.png")) } });
        buildSubMenu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.BuildIDCard, Command = new WsXMkMenu.MkmkCIItemCommand(), Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gearID.png")) } });
        buildSubMenu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.CleanBuild, Command = new WsXMkMenu.MkmkRemoveDoItemCommand() });

      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Prerequisites, Command = new WsXMkMenu.PrereqItemCommand() });
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.RefreshRuntimeview, Command = new WsXMkMenu.RefreshRtvItemCommand() });
      Menu.Items.Add(new Separator());

      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Refresh, Command = new WsXMkMenu.RefreshItemCommand(), Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/Refresh.bmp")) } });
      Menu.Items.Add(new Separator());


      // The server entry and its separator are added together only for internal licenses, so
      // external users do not get two separators in a row.
      if (CATWSInterop.CatLicenseManager.IsInternal())
      { 
        Menu.Items.Add(new MenuItem() { Header = "Define 3DEXPERIENCE Server", Command = new WsXMkMenu.E4AllItemCommand(), });
        Menu.Items.Add(new Separator());
      }

      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.NewFramework, Command = new WsXMkMenu.NewFwItemCommand() });
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.CopyFramework, Command = new WsXMkMenu.CopyFwItemCommand() });
      Menu.Items.Add(new Separator());

      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Delete, Command = new WsXMkMenu.DeleteItemCommand(), Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/delete_16x.png")) } });
      Menu.Items.Add(new Separator());

      // Tests
      MenuItem testMenu = new MenuItem { Header = CATWSViewBase_nls.Test };
      // The Test submenu always holds RunTests. The impacted-tests entry is added below it only
      // for internal licenses.
      Menu.Items.Add(testMenu);
        testMenu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.RunTests, Command = new WsXMkMenu.OdtItemItemCommand() });
      if (CATWSInterop.CatLicenseManager.IsInternal())
      { 
        testMenu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.RunImpactedODTs, Command = new WsXMkMenu.OdtImpactItemCommand() });
      }

      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.CheckSources, Command = new WsXMkMenu.CheckItemCommand() });
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.GenerateIntellisense, Command = new WsXMkMenu.IntellisenseItemCommand(), Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/CheckSpellingHS.png")) } });

      Menu.Items.Add(new Separator());

      // Misc
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Explore, Command = new WsXMkMenu.ExploreFromObjItemCommand() });
    }
  }
}
