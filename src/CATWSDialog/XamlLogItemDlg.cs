using System;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Window showing the trace of a command
    /// </summary>
    public static class XamlLogItemDlg
    {
        public static void DisplayMessage(string message, string title)
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }
    }
}
