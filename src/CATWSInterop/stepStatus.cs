namespace QuavaNex.VisualStudio.CATWSInterop
{
    /// <summary>
    /// Step of a command reported with its state
    /// </summary>
    public enum stepStatus
    {
        stepNone,
        stepCanceled
    }
}
