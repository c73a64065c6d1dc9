/*
 * Describes one opened workspace: its tool, image, custom solution, runtime and 32-bit flags, and
 * start program. WsMRU stores lists of these as XML.
 */
using System;

namespace QuavaNex.VisualStudio.CATSCMBase
{
    /// <summary>
    /// A workspace as it was opened: kept in the list of recently used workspaces
    /// </summary>
    [Serializable]
    public class WsOpenInfo
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild entries from the file,
        /// then fills each property through its setter.
        /// </summary>
        public WsOpenInfo()
        {
        }

        public WsOpenInfo(string workspace, string tool, string image, string customSolution, bool disableRuntime, bool is32Bit, string startProgram)
        {
            Workspace = workspace;
            Tool = tool;
            Image = image;
            CustomSolution = customSolution;
            DisableRuntime = disableRuntime;
            Is32Bit = is32Bit;
            StartProgram = startProgram;
        }

        public string Workspace { get; set; }

        public string Tool { get; set; }

        public string Image { get; set; }

        public string CustomSolution { get; set; }

        public bool DisableRuntime { get; set; }

        public bool Is32Bit { get; set; }

        public string StartProgram { get; set; }
    }
}
