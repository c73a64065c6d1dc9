using System.Xml.Linq;

namespace QuavaNex.VisualStudio.CATWSDialog.model
{
    /// <summary>
    /// mkodt options of the internal replay (mkodtjobs): number of jobs, memory check, coverage,
    /// kept in ODTOptions.xml beside the options of the public pane
    /// </summary>
    public class OdtIntOptionPaneModel : OdtOptionPaneModel
    {
        private string _numberOfJobs = "1";

        /// <summary>
        /// Number of mkodt jobs run at once ("1": one mkodt)
        /// </summary>
        public string NumberOfJobs
        {
            get { return _numberOfJobs; }
            set { _numberOfJobs = string.IsNullOrWhiteSpace(value) ? "1" : value.Trim(); }
        }

        /// <summary>
        /// Replay with the memory check (-B MemoryCheck)
        /// </summary>
        public bool WithReplayMemoryCheck { get; set; }

        /// <summary>
        /// Replay measuring the code coverage (MemoryCheckCoverage=1)
        /// </summary>
        public bool WithCoverage { get; set; }

        /// <summary>
        /// The options added to the mkodt / mkodtjobs command line: the number of jobs (-j), then the user's options
        /// </summary>
        public string GetOptions
        {
            get { return (NumberOfJobs != "1" ? " -j " + NumberOfJobs : "") + OthersOptions; }
        }

        protected override void ReadOptions(XElement root)
        {
            NumberOfJobs = (string)root.Element("NumberOfJobs");
            WithReplayMemoryCheck = (bool?)root.Element("WithReplayMemoryCheck") ?? false;
            WithCoverage = (bool?)root.Element("WithCoverage") ?? false;
        }

        protected override void WriteOptions(XElement root)
        {
            root.SetElementValue("NumberOfJobs", NumberOfJobs);
            root.SetElementValue("WithReplayMemoryCheck", WithReplayMemoryCheck);
            root.SetElementValue("WithCoverage", WithCoverage);
        }
    }
}
