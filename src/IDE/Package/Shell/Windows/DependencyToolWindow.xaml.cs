using System.Windows;
using QuavaNex.VisualStudio.IDE.Application.Shell.ViewModels;

namespace QuavaNex.VisualStudio.IDE.Package.Shell.Windows
{
    /// <summary>
    /// Interaction logic for DependencyToolWindow.xaml: the dependencies of a module, as its view model reads them
    /// </summary>
    public partial class DependencyToolWindow : Window
    {
        private DependencyToolViewModel _dependencyTool;

        public DependencyToolWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// View model shown by the window (its data context)
        /// </summary>
        public DependencyToolViewModel DependencyTool
        {
            get { return _dependencyTool; }
            set
            {
                _dependencyTool = value;
                DataContext = value;
            }
        }
    }
}
