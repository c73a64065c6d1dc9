namespace QuavaNex.VisualStudio.CATNewBase
{
    /// <summary>
    /// Creation of a new element of the workspace
    /// </summary>
    public abstract class NewCreateAdaptor
    {
        public abstract void Execute();
    }
}
