/*
 * Builds command prompt clients from the delegate given at construction.
 */
using System;

namespace QuavaNex.VisualStudio.Common.Infrastructure.CommandLine
{
    /// <summary>
    /// Makes the command prompt clients
    /// </summary>
    public class CommandPromptClientFactory
    {
        private readonly Func<CommandPromptClient> _create;

        public CommandPromptClientFactory(Func<CommandPromptClient> create)
        {
            _create = create;
        }

        public CommandPromptClient Create()
        {
            // Calls the delegate on every Create, so whether clients are new or shared depends on
            // that delegate.
            return _create();
        }
    }
}
