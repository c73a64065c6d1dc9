using System;
using System.Collections.Generic;

namespace QuavaNex.VisualStudio.Common.Infrastructure.CommandLine
{
    /// <summary>
    /// Environment the command lines are run with
    /// </summary>
    public class CommandLineInfoHandler
    {
        public IDictionary<string, string> EnvironmentVariables { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
