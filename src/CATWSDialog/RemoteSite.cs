using System;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// A 3DEXPERIENCE server
    /// </summary>
    public class RemoteSite
    {
        public string name;
        public string spaceUrl;
        public string dashBoardUrl;
    }
}
