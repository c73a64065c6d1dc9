using System;
using System.Diagnostics;

namespace QuavaNex.VisualStudio.CATSCMBase
{
    /// <summary>
    /// Error reports. They were mailed to the maker's support; no mail server is reachable from this product,
    /// so the report is written to the trace instead (a plain stand-in of the mail).
    /// </summary>
    public static class CatLogManager
    {
        public static void SendMail(Exception ex, string info = null)
        {
            if (ex == null) return;
            System.Diagnostics.Trace.TraceError("CATWSViewBase error report{0}:{1}{2}",
                string.IsNullOrEmpty(info) ? "" : " (" + info + ")", Environment.NewLine, ex);
        }
    }
}
