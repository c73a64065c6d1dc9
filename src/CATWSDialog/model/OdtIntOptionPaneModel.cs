using System;
using System.Collections.Generic;

namespace QuavaNex.VisualStudio.CATWSDialog.model
{
    /// <summary>
    /// Model of a wizard page
    /// </summary>
    public class OdtIntOptionPaneModel
    {
        public string NumberOfJobs { get; set; }

        public bool WithReplayMemoryCheck { get; set; }

        public bool WithCoverage { get; set; }

        public string OthersOptions { get; set; }

        public string GetOptions
        {
            get { throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images"); }
        }

        public void SaveOptions()
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }
    }
}
