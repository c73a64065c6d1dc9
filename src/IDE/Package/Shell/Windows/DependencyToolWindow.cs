using System.Windows;
using QuavaNex.VisualStudio.IDE.Application.Shell.ViewModels;

namespace QuavaNex.VisualStudio.IDE.Package.Shell.Windows
{
    /// <summary>
    /// Window of the dependencies of a module
    /// </summary>
    public class DependencyToolWindow : Window
    {
        public DependencyToolViewModel DependencyTool { get; set; }
    }
}
