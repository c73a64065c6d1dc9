using System;
using System.Threading;
using System.Threading.Tasks;
using QuavaNex.VisualStudio.Common.Infrastructure.CommandLine;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;

namespace QuavaNex.VisualStudio.IDE.Application.Shell.ViewModels
{
    /// <summary>
    /// Dependencies of a module
    /// </summary>
    public class DependencyToolViewModel
    {
        private readonly CommandPromptClientFactory _factory;

        public DependencyToolViewModel(CommandPromptClientFactory factory)
        {
            _factory = factory;
        }

        public Task ReadDependenciesAsync(Module module, string architecture, CancellationTokenSource tokenSource)
        {
            throw new NotImplementedException("Start: the package Visual Studio loads, its tool windows and command, the IDE services, dependencies");
        }
    }
}
