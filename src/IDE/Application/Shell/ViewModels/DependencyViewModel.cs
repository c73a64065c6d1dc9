namespace QuavaNex.VisualStudio.IDE.Application.Shell.ViewModels
{
    /// <summary>
    /// A module the dependencies window lists: a LINK_WITH entry of the Imakefile.mk and where it was found
    /// </summary>
    public class DependencyViewModel
    {
        public DependencyViewModel(string name, string location)
        {
            Name = name;
            Location = location;
        }

        /// <summary>
        /// Name of the module, as LINK_WITH gives it
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Full path of the module's dll, null when it was not found
        /// </summary>
        public string Location { get; private set; }

        /// <summary>
        /// True when the module's dll was found on the PATH of the prerequisites
        /// </summary>
        public bool IsFound
        {
            get { return !string.IsNullOrEmpty(Location); }
        }
    }
}
