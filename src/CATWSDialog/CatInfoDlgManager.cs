using System;
using EnvDTE;
using QuavaNex.VisualStudio.CATWSViewBase;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Status bar of Visual Studio
    /// </summary>
    public static class CatInfoDlgManager
    {
        /// <summary>
        /// Status bar of the DTE of the current service provider (null outside Visual Studio)
        /// </summary>
        public static StatusBar StatusBar
        {
            get
            {
                IServiceProvider provider = CatToolServices.Instance.ServiceProvider;
                var dte = provider != null ? provider.GetService(typeof(DTE)) as DTE : null;
                return dte != null ? dte.StatusBar : null;
            }
        }

        /// <summary>
        /// Shows the text in the status bar
        /// </summary>
        public static void UpdateStatusBar(string text)
        {
            StatusBar bar = StatusBar;
            if (bar != null)
                bar.Text = text;
        }

        /// <summary>
        /// Empties the status bar
        /// </summary>
        public static void ClearStatusBar()
        {
            StatusBar bar = StatusBar;
            if (bar != null)
                bar.Clear();
        }
    }
}
