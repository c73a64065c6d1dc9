using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuavaNex.VisualStudio.Common.Infrastructure.CommandLine;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;

namespace QuavaNex.VisualStudio.IDE.Application.Shell.ViewModels
{
    /// <summary>
    /// Dependencies of a module
    /// </summary>
    public class DependencyToolViewModel : INotifyPropertyChanged
    {
        private const string LinkWith = "LINK_WITH";
        private const string CommonOs = "COMMON";
        private const string WindowsOs = "Windows_NT";

        private readonly CommandPromptClientFactory _factory;
        private string _moduleName = "";
        private bool _isReading;

        public DependencyToolViewModel(CommandPromptClientFactory factory)
        {
            _factory = factory;
            Dependencies = new ObservableCollection<DependencyViewModel>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Dependencies of the module read last, in the order of its Imakefile.mk
        /// </summary>
        public ObservableCollection<DependencyViewModel> Dependencies { get; private set; }

        /// <summary>
        /// Name of the module whose dependencies are listed
        /// </summary>
        public string ModuleName
        {
            get { return _moduleName; }
            private set
            {
                _moduleName = value;
                OnPropertyChanged("ModuleName");
            }
        }

        /// <summary>
        /// True while the dependencies are being located
        /// </summary>
        public bool IsReading
        {
            get { return _isReading; }
            private set
            {
                _isReading = value;
                OnPropertyChanged("IsReading");
            }
        }

        /// <summary>
        /// Lists the modules the Imakefile.mk of the module links with (LINK_WITH, in the parts of all OS, of Windows
        /// and of the architecture), each located with "where" in a command prompt of the factory or reported missing.
        /// Stops without error when the token is cancelled (a new read has started).
        /// </summary>
        public async Task ReadDependenciesAsync(Module module, string architecture, CancellationTokenSource tokenSource)
        {
            CancellationToken token = tokenSource.Token;
            ModuleName = module.Name;
            Dependencies.Clear();
            IsReading = true;
            try
            {
                List<string> names = ReadLinkWith(Path.Combine(module.Path, "Imakefile.mk"), architecture);
                if (names.Count == 0)
                    return;
                CommandPromptClient prompt = _factory.Create();
                foreach (string name in names)
                {
                    if (token.IsCancellationRequested)
                        return;
                    string dllName = name + ".dll";
                    string location = await Task.Run(() => prompt.Where(dllName), token);
                    if (token.IsCancellationRequested)
                        return;
                    Dependencies.Add(new DependencyViewModel(name, location));
                }
            }
            catch (OperationCanceledException)
            {
                // a new read has started: this one ends here
            }
            finally
            {
                if (!token.IsCancellationRequested)
                    IsReading = false;
            }
        }

        /// <summary>
        /// Names given to LINK_WITH in an Imakefile.mk, in the lines that apply to all (before any "OS =" line or
        /// after "OS = COMMON"), to Windows where the workspace is built ("OS = Windows_NT") and to the architecture
        /// ("OS = arch"); continued lines ("\") and comments ("#") as mkmk reads them, references such as
        /// $(LINK_WITH) left out
        /// </summary>
        private static List<string> ReadLinkWith(string imakeFile, string architecture)
        {
            var names = new List<string>();
            if (!File.Exists(imakeFile))
                return names;

            bool osApplies = true;
            string statement = "";
            foreach (string rawLine in File.ReadAllLines(imakeFile))
            {
                string line = rawLine;
                int comment = line.IndexOf('#');
                if (comment >= 0)
                    line = line.Substring(0, comment);
                line = line.TrimEnd();
                if (line.EndsWith("\\", StringComparison.Ordinal))
                {
                    statement += line.Substring(0, line.Length - 1) + " ";
                    continue;
                }
                statement += line;

                int equal = statement.IndexOf('=');
                if (equal > 0)
                {
                    string key = statement.Substring(0, equal).Trim();
                    string value = statement.Substring(equal + 1);
                    if (key.Equals("OS", StringComparison.OrdinalIgnoreCase))
                    {
                        string os = value.Trim();
                        osApplies = os.Equals(CommonOs, StringComparison.OrdinalIgnoreCase) ||
                                    os.Equals(WindowsOs, StringComparison.OrdinalIgnoreCase) ||
                                    os.Equals(architecture, StringComparison.OrdinalIgnoreCase);
                    }
                    else if (osApplies && key.Equals(LinkWith, StringComparison.Ordinal))
                    {
                        names.AddRange(value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                            .Where(name => !name.StartsWith("$", StringComparison.Ordinal)));
                    }
                }
                statement = "";
            }
            return names.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
