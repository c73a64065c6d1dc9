using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuavaNex.VisualStudio.CATSCMBase;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// Page of the open / new workspace dialogs: workspace path, tool level, image and options
    /// </summary>
    public class OpenWsPane : UserControl
    {
        public TextBox _TESolution;
        public CheckBox _CBDisableRT;
        public CheckBox _32BitCB;

        public OpenWsPane(List<WsOpenInfo> mru, string tckList, int mode)
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }

        public string HelpIndex { get; set; }

        public string CurrentWorkspace { get; private set; }

        public string CurrentTool { get; private set; }

        public string CurrentImage { get; private set; }

        public bool IsValid()
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }

        public List<WsOpenInfo> GetNewMruList()
        {
            throw new NotImplementedException("Explorer forms: tree control, open/new workspace, component finder, progress and status bar, resources");
        }
    }
}
