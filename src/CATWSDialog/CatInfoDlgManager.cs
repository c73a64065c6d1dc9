using System;
using EnvDTE;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Status bar of Visual Studio
    /// </summary>
    public static class CatInfoDlgManager
    {
        public static StatusBar StatusBar
        {
            get { throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources"); }
        }

        public static void UpdateStatusBar(string text)
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }

        public static void ClearStatusBar()
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }
    }
}
