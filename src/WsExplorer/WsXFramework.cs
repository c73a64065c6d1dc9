/*
 * Tree node for a framework in the workspace explorer: it wraps a CatFramework and fills its
 * children with one module node per module, followed by one data node per data entry. The parent
 * creates the node, then FillChildrenList fills it. The context menu is rebuilt from scratch each
 * time the base CtxtMenu getter is read, which clears Menu before calling FillContextualMenu.
 */
using System;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Windows.Controls;
using QuavaNex.VisualStudio.CATWSInterop;
using QuavaNex.VisualStudio.CATWSViewBase.Model;
using QuavaNex.VisualStudio.CATWSViewBase.WsExplorer;
using QuavaNex.VisualStudio.CATSCMBase;
using System.Windows;
using QuavaNex.VisualStudio.IDE.Application;
using EnvDTE80;
using EnvDTE;

namespace QuavaNex.VisualStudio.CATWSViewBase.WsExplorer
{
    public class WsXFramework : WsExploreElement
    {

        /// <summary>
        /// Same object as AssocElement, typed as CatFramework for the module and data queries.
        /// </summary>
        CatFramework framework;         // Objet associé, Framework

        public WsXFramework(CatWsViewObject newframework, WsExploreElement parent)
        {
            if (newframework == null)
                throw new ArgumentNullException("newframework");
 
            AssocElement = newframework;
            Parent = parent;
            
            // Name and FullPath are read from this cast result, so the argument is expected to be
            // a CatFramework.
            framework = newframework as CatFramework;
            Icon = "pack://application:,,,/CATWSDialog;component/Resources/scm_framework.gif";
            DisplayName = framework.Name;
        }

        /// <summary>
        /// Construit la liste des modules et Data internes à cette framework
        /// </summary>
        public override void FillChildrenList()
        {
            string[] modArray;
            int count;

            // Create CatModules
            framework.GetListOfModules(out modArray, out count);
            // Loops up to count, the number reported by the call, rather than the array length.
            // Children is only appended to, so calling this twice without Clear adds every node
            // again.
            for (int i = 0; i < count; i++)
            {
                // Each module gets the framework's path and the framework itself as owner; the
                // tree node gets this node as Parent, so expanding it also expands this node.
                CatModule cr = new CatModule(framework.FullPath, modArray[i], framework);
                Children.Add(new WsXModule(cr, this));
            }

            // Create CatData
            string[] dat;
            // Data entries come from a static call on the framework path and are added after the
            // modules, so modules are listed first. count is reused from the module loop and
            // overwritten here.
            CatFramework.GetListOfData(framework.FullPath,  out dat, out count);
            for (int i = 0; i < count; i++)
            {
                CatData cr = new CatData(framework.FullPath, dat[i], framework);
                WsXData d = new WsXData(cr, this);
                d.FillChildrenList();
                Children.Add(d);

            }
        }

       public override void FillContextualMenu()
        {
           Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.EditIdCard, Command = new WsXMkMenu.EditXmlItemCommand() });
           Menu.Items.Add(new Separator());

            // Build Commands
           MenuItem mi = new MenuItem() { Header = CATWSViewBase_nls.Build };
           // Build is a submenu that holds the five mkmk commands below, each with its own gear
           // icon.
           Menu.Items.Add(mi);
           
           mi.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.BuildWithMkmk, Command = new WsXMkMenu.MkmkPanel1ItemCommand(),
                Icon = new System.Windows.Controls.Image(){ Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gear_1.png"))}});
           mi.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.BuildAllWithMkmk, Command = new WsXMkMenu.MkmkAll1ItemCommand(),
                Icon = new System.Windows.Controls.Image(){ Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gear_3.png"))
           }});
           mi.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.LinkAll, Command = new WsXMkMenu.MkmkLink1ItemCommand(),
                Icon = new System.Windows.Controls.Image() { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gear_2.png")) }});

           mi.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.BuildIDCard, Command = new WsXMkMenu.MkmkCIItemCommand(),
                               Icon = new System.Windows.Controls.Image() { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gearID.png")) }
                    });
           mi.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.CleanBuild, Command = new WsXMkMenu.MkmkRemoveDoItemCommand(),
               Icon = new System.Windows.Controls.Image() { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/gearclean.png")) }
           });

           

            // Separators split the menu into groups: creation, deletion, solution handling,
            // checks, then exploration.
            Menu.Items.Add(new Separator());
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.NewModule, Command = new WsXMkMenu.NewModuleItemCommand() });
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.NewData, Command = new WsXMkMenu.NewDataItemCommand() });

            Menu.Items.Add(new Separator());
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Delete, Command = new WsXMkMenu.DeleteItemCommand(),                Icon = new System.Windows.Controls.Image() { Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/delete_16x.png")) }            });

            Menu.Items.Add(new Separator());
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.AddAllToSolution,
                Command = new WsXMkMenu.AddAllToSlnItemCommand() });
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.AddToSolution,
                Command = new WsXMkMenu.AddToSlnItemCommand() });
            Menu.Items.Add(new MenuItem()
            {
                Header = CATWSViewBase_nls.RefreshSolution,
                Command = new WsXMkMenu.RefreshSlnItemCommand(),
                Icon = new System.Windows.Controls.Image()
                {
                        Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/refresh.bmp"))
                }
            });

            Menu.Items.Add(new Separator());
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.CheckSources, Command = new WsXMkMenu.CheckItemCommand() });
            // This entry is added only when the license manager reports an internal setup, and its
            // header is a literal string rather than a resource string.
            if (CatLicenseManager.IsInternal())
            {
                Menu.Items.Add(new MenuItem() { Header = "Achitecture DMU", Command = new WsXMkMenu.ArchiDMUItemCommand() });
            }

            Menu.Items.Add(new Separator());
            // The same explore and command-prompt pair that data nodes offer closes the menu.
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Explore, Command = new WsXMkMenu.ExploreFromObjItemCommand() });
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.CommandPrompt, Command = new WsXMkMenu.BuildTimePromptItemCommand() });

        }
    }
}
