using System;
using System.Windows;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Interaction logic for XamlConfirmPanel.xaml: confirmation of an action on a list of items
    /// </summary>
    public partial class XamlConfirmPanel : Window
    {
        private XamlConfirmPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks to confirm an action; message is a format whose {0} receives the items (one a line), named on one line
        /// </summary>
        /// <returns>true when the user answers Yes</returns>
        public static bool Show(string title, string message, string items)
        {
            string[] names = items.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            XamlConfirmPanel panel = new XamlConfirmPanel();
            panel.Title = title;
            panel._messageTxt.Text = string.Format(message, string.Join(", ", names));
            return panel.ShowDialog() == true;
        }

        private void YesBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
