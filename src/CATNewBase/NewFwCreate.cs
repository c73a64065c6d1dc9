using System;

namespace QuavaNex.VisualStudio.CATNewBase
{
    /// <summary>
    /// Creates a framework in a workspace
    /// </summary>
    public class NewFwCreate : NewCreateAdaptor
    {
        public NewFwCreate(string fullPath)
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }

        public override void Execute()
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }
    }
}
