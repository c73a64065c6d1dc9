using System.Diagnostics;
using System.Threading.Tasks;

namespace QuavaNex.VisualStudio.Common.Application.Services
{
    /// <summary>
    /// Usage events of the tools. Plain stand-in: the analytics server these events were sent to is not part of
    /// this product, so each event is only written to the trace.
    /// </summary>
    public class AnalyticsService : IAnalyticsService
    {
        public Task SendEventAsync(string eventName)
        {
            Trace.WriteLine("Analytics event: " + eventName);
            return Task.CompletedTask;
        }
    }
}
