using System;

namespace QuavaNex.VisualStudio.Common.Infrastructure.CommandLine
{
    /// <summary>
    /// Commands of the Windows command prompt
    /// </summary>
    public class CommandPromptClient
    {
        public CommandPromptClient(CommandLineClient client)
        {
            throw new NotImplementedException("Start: the package Visual Studio loads, its tool windows and command, the IDE services, dependencies");
        }
    }
}
