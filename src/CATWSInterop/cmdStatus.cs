namespace QuavaNex.VisualStudio.CATWSInterop
{
    /// <summary>
    /// State of a command in the task list
    /// </summary>
    public enum cmdStatus
    {
        cmdQueued,
        cmdRunning,
        cmdOngoing,
        cmdCancelled,
        cmdEnded
    }
}
