namespace QuavaNex.VisualStudio.CATWSInterop
{
    /// <summary>
    /// Environment a command is run with
    /// </summary>
    public enum cmdEnvironment
    {
        /// <summary>the TCK environment of the current workspace</summary>
        CmdDosEnv,
        /// <summary>the plain environment of Visual Studio</summary>
        DOS
    }
}
