using System.Windows.Controls;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// List of the 3DEXPERIENCE servers written by mkListEnoviaEnv -xml
    /// </summary>
    public class SetDebugPropertiesWPFUserControl : UserControl
    {
        private readonly ListBox _sitesList = new ListBox();

        /// <summary>
        /// Lists the servers of the file, the first one selected
        /// </summary>
        public SetDebugPropertiesWPFUserControl(string remoteSiteListFile)
        {
            foreach (RemoteSite site in RemoteSite.ReadList(remoteSiteListFile))
                _sitesList.Items.Add(new ListBoxItem { Content = site.name + "  (" + site.spaceUrl + ")", Tag = site });
            if (_sitesList.Items.Count > 0)
                _sitesList.SelectedIndex = 0;
            var panel = new DockPanel { Margin = new System.Windows.Thickness(8) };
            var title = new TextBlock { Text = "3DEXPERIENCE server:", Margin = new System.Windows.Thickness(0, 0, 0, 4) };
            DockPanel.SetDock(title, Dock.Top);
            panel.Children.Add(title);
            panel.Children.Add(_sitesList);
            Content = panel;
        }

        /// <summary>
        /// The server picked (null when none)
        /// </summary>
        public RemoteSite SelectedSite
        {
            get
            {
                var item = _sitesList.SelectedItem as ListBoxItem;
                return item != null ? item.Tag as RemoteSite : null;
            }
        }
    }
}
