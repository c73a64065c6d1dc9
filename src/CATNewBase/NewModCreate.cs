using System;

namespace QuavaNex.VisualStudio.CATNewBase
{
    /// <summary>
    /// Creates a module in a framework
    /// </summary>
    public class NewModCreate : NewCreateAdaptor
    {
        public NewModCreate(string fullPath)
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }

        public override void Execute()
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }
    }
}
