namespace QuavaNex.VisualStudio.Common.Package.Services
{
    /// <summary>
    /// Messages shown to the user
    /// </summary>
    public interface IMessageService
    {
        void ShowError(string message);
    }
}
