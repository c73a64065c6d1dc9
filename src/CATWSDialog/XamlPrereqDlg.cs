using System;
using System.Collections.Generic;
using System.Windows;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Prerequisite workspaces
    /// </summary>
    public class XamlPrereqDlg : Window
    {
        public XamlPrereqDlg(IEnumerable<string> pathList)
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }

        public bool CopyPrereq { get; set; }

        public string CopyPrereqPath { get; set; }

        public string Executable { get; private set; }

        public IEnumerable<string> PathList { get; private set; }

        public string copyTargetPath { get; private set; }
    }
}
