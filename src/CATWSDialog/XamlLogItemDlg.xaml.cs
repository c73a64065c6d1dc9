using System.Windows;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Interaction logic for XamlLogItemDlg.xaml: window showing the trace of a command
    /// </summary>
    public partial class XamlLogItemDlg : Window
    {
        private XamlLogItemDlg(string message, string title)
        {
            InitializeComponent();
            Title = title;
            _messageTxt.Text = message;
        }

        /// <summary>
        /// Shows a message (the trace of a command) in a read-only window; the task list calls it from the
        /// thread that ends a command, so the window is created on the thread of the user interface
        /// </summary>
        public static void DisplayMessage(string message, string title)
        {
            Application.Current.Dispatcher.Invoke(() => new XamlLogItemDlg(message, title).Show());
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
