using System.IO;

namespace QuavaNex.VisualStudio.Common.Infrastructure.CommandLine
{
    /// <summary>
    /// Commands of the Windows command prompt
    /// </summary>
    public class CommandPromptClient
    {
        private readonly CommandLineClient _client;

        public CommandPromptClient(CommandLineClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Runs a command in the command prompt (cmd /c)
        /// </summary>
        /// <param name="command">the command line</param>
        /// <param name="output">what the command wrote on its standard output</param>
        /// <returns>its exit code</returns>
        private int Execute(string command, out string output)
        {
            // Everything after "/c" is handed to cmd, which runs it and exits, so the returned
            // code is that of the command line as cmd parsed it.
            return _client.Run("cmd", "/c " + command, out output);
        }

        /// <summary>
        /// Locates a file in the folders of the PATH ("where")
        /// </summary>
        /// <param name="fileName">name of the file</param>
        /// <returns>the full path of the first file found, null when none was found</returns>
        public string Where(string fileName)
        {
            string output;
            // the name is one argument, quoted for the command prompt (a quote in it doubled)
            if (Execute("where \"" + fileName.Replace("\"", "\"\"") + "\"", out output) != 0)
                return null;
            using (var reader = new StringReader(output))
            {
                string line;
                // "where" prints one match per line in search order; blank lines are skipped, and
                // trimming also drops a trailing carriage return.
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                        return line.Trim();
                }
            }
            // Reached when "where" succeeded but printed only blank lines.
            return null;
        }
    }
}
