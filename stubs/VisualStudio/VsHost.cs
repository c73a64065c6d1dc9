// Stand-in for the Visual Studio host (Visual Studio cannot run here): the service provider that the extension
// reaches through CatToolServices.Instance.ServiceProvider. GetService(typeof(DTE)) and typeof(_DTE) give one DTE;
// any other service type gives one stand-in of that type. Each stand-in is a StandIn object (see StandIn.cs).
// The output window tells the kind Visual Studio gives it (EnvDTE.Constants.vsWindowKindOutput).
using System;
using System.Collections.Generic;
using EnvDTE;

namespace VisualStudioStandIn
{
    public class VsHost : IServiceProvider
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public VsHost()
        {
            Dte = StandIn.Create<DTE>();
            _services[typeof(DTE)] = Dte;
            _services[typeof(_DTE)] = Dte;
            // the output window tells its kind, by which the extension finds its frame to show it
            StandIn.Of(((EnvDTE80.DTE2)Dte).ToolWindows.OutputWindow.Parent).Handlers["get_ObjectKind"] = args => Constants.vsWindowKindOutput;
        }

        public DTE Dte { get; private set; }

        public object GetService(Type serviceType)
        {
            object service;
            if (!_services.TryGetValue(serviceType, out service))
            {
                service = StandIn.Create(serviceType);
                _services[serviceType] = service;
            }
            return service;
        }

        /// <summary>
        /// The output window pane of that name, as the extension gets it
        /// </summary>
        public OutputWindowPane Pane(string name)
        {
            object panes = Dte;
            foreach (string property in new[] { "ToolWindows", "OutputWindow", "OutputWindowPanes" })
                panes = StandIn.Of(panes).Child(property);
            return (OutputWindowPane)StandIn.Of(panes).Child("Item", name);
        }

        /// <summary>
        /// What was written to the output window pane of that name
        /// </summary>
        public string PaneText(string name)
        {
            return StandIn.Of(Pane(name)).Text("OutputString");
        }
    }
}
