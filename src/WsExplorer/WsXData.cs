/*
 * Tree node for a framework's data entry: it wraps a CatData, shows its name with a data icon, and
 * offers delete, explore and command-prompt actions through its context menu.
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
    public class WsXData : WsExploreElement
    {
        CatData data;                               // Associated object Catdata
        public WsXData(CatWsViewObject newdata, WsExploreElement parent)
        {
            if (newdata == null)
                throw new ArgumentNullException("newdata");
            // The displayed name is read from this cast, so newdata is expected to be a CatData;
            // the null check above only covers a missing argument.
            data = newdata as CatData;

            Parent = parent;
            AssocElement = newdata;
            Icon = "pack://application:,,,/CATWSDialog;component/Resources/scm_data.gif";
            DisplayName = data.Name;
        }

        /// <summary>
        /// Runs each time the base CtxtMenu getter is read, right after that getter empties Menu,
        /// so these items are rebuilt on every opening instead of piling up.
        /// </summary>
        public override void FillContextualMenu()
        {
            Menu.Items.Add(new MenuItem() 
            { Header = CATWSViewBase_nls.Delete,
                Command = new WsXMkMenu.DeleteItemCommand(),
                Icon = new System.Windows.Controls.Image()
                {
                    Source = new BitmapImage(new Uri("pack://application:,,,/CATWSViewBase;component/Resources/delete_16x.png"))
                }
            });

            Menu.Items.Add(new Separator());
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.Explore, Command = new WsXMkMenu.ExploreFromObjItemCommand() });
            Menu.Items.Add(new MenuItem() { Header = CATWSViewBase_nls.CommandPrompt, Command = new WsXMkMenu.BuildTimePromptItemCommand() });

        }

    }
}
