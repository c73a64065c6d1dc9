using System;
using System.Collections.Generic;

namespace QuavaNex.VisualStudio.CATWSDialog.model
{
    /// <summary>
    /// Model of a wizard page
    /// </summary>
    public class CopyFrameworkModel
    {
        public CopyFrameworkModel(List<string> pathList, string fwName)
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }

        public IEnumerable<string> CommandLine { get; private set; }
    }
}
