/*
 * Wraps a module model object as a node in the workspace explorer tree and builds that node's
 * right-click menu. The constructor takes the node's display name from the module and sets a fixed
 * icon string. The menu is built in groups, each followed by a separator: build and link, then
 * delete, then solution, source-check and an optional license-gated entry, then explore, command
 * prompt and dependencies. Every menu item gets a newly built command object from WsXMkMenu, and
 * no item holds a reference to this node.
 */
namespace QuavaNex.VisualStudio.CATWSViewBase.WsExplorer
{
  using System;
  using System.Windows.Controls;
  using System.Windows.Media.Imaging;

  ////////////////////////////////////////////////////////////////////////
  // Class : WsXModule ///////////////////////////////////////////////////
  ////////////////////////////////////////////////////////////////////////

  public class WsXModule : WsExploreElement
  {
    /// <summary>
    /// Holds the same object as AssocElement, already cast to CatModule so the constructor can read
    /// Name without casting again.
    /// </summary>
    private Model.CatModule module;
    public WsXModule(Model.CatWsViewObject newmodule,
                     WsExploreElement parent)
    {
      AssocElement = newmodule;
      module = newmodule as Model.CatModule;
      // A null argument and an object that is not a CatModule both fail the cast above. Both cases
      // raise ArgumentNullException naming "newmodule".
      if (module == null) throw new ArgumentNullException("newmodule");

      Parent = parent;
      Icon = "//application:,,,/CATWSDialog;component/Resources/scm_module.gif";
      DisplayName = module.Name;
    }

    /// <summary>
    /// Appends entries to Menu without clearing it first, so anything Menu already holds stays in
    /// front of these entries. Icons are loaded from pack URIs inside the CATWSViewBase assembly.
    /// </summary>
    public override void FillContextualMenu()
    {
      // BUILD
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.BuildWithMkmk, Command = new WsXMkMenu.MkmkPanel1ItemCommand(), Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gear_1.png")) } });
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.LinkModule, Command = new WsXMkMenu.MkmkLnkItemCommand(), Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gear_2.png")) } });
      Menu.Items.Add(new Separator());

      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Delete, Command = new WsXMkMenu.DeleteItemCommand(), Icon = new Image() { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/delete_16x.png")) } });
      Menu.Items.Add(new Separator());

      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.AddToSolution, Command = new WsXMkMenu.AddToSlnItemCommand() });
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.RefreshSolution, Command = new WsXMkMenu.RefreshSlnItemCommand(), Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/Refresh.bmp")) } });
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.CheckSources, Command = new WsXMkMenu.CheckItemCommand() });
      // This entry is added only when CatLicenseManager.IsInternal returns true. Otherwise the
      // group goes straight to its closing separator.
      if (CATWSInterop.CatLicenseManager.IsInternal())
      { 
         Menu.Items.Add(new MenuItem() { Header = "Achitecture DMU", Command = new WsXMkMenu.ArchiDMUItemCommand() });
      }
      Menu.Items.Add(new Separator());

      // MISC
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Explore, Command = new WsXMkMenu.ExploreFromObjItemCommand() });
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.CommandPrompt, Command = new WsXMkMenu.BuildTimePromptItemCommand() });
      Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.ShowDependencies, Command = new WsXMkMenu.DependenciesItemCommand() });
    }
  }
}
