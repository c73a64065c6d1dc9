using System;
using System.Collections.Generic;

namespace QuavaNex.VisualStudio.CATSCMBase
{
    /// <summary>
    /// Recently used workspaces, kept in the user's settings folder
    /// </summary>
    public class WsMRU
    {
        public static WsMRU Instance
        {
            get { throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine"); }
        }

        public static WsOpenInfo CurrentWorkspaceInfo { get; set; }

        public List<WsOpenInfo> NonScmWsRU { get; set; }

        public void Save()
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }
    }
}
