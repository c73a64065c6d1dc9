using System;

namespace QuavaNex.VisualStudio.CATWSDialog
{
    /// <summary>
    /// 3DEXPERIENCE platform the mweb server works with
    /// </summary>
    public class ExpPlatformConfig
    {
        public static ExpPlatformConfig Get()
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }

        public string Server { get; set; }

        public string Space { get; set; }

        public string Dashboard { get; set; }

        public void Write()
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }
    }
}
