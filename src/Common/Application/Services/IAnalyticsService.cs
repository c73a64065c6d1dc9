using System.Threading.Tasks;

namespace QuavaNex.VisualStudio.Common.Application.Services
{
    /// <summary>
    /// Usage events of the tools
    /// </summary>
    public interface IAnalyticsService
    {
        Task SendEventAsync(string eventName);
    }
}
