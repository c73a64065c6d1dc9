using System;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Confirmation of an action on a list of items
    /// </summary>
    public static class XamlConfirmPanel
    {
        public static bool Show(string title, string message, string items)
        {
            throw new NotImplementedException("WPF: task list dialogs, the WPF explorer and new/open forms, wizard pages, images");
        }
    }
}
