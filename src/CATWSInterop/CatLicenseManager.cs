using System.Diagnostics;

namespace QuavaNex.VisualStudio.CATWSInterop
{
    /// <summary>
    /// Licence checks. The licence server is not reachable from this product: every check refuses.
    /// </summary>
    public static class CatLicenseManager
    {
        /// <summary>
        /// True only for the maker's own users
        /// </summary>
        public static bool IsInternal()
        {
            return false;
        }

        /// <summary>
        /// Asks the licence server for a licence; no server answers, so no licence is granted.
        /// </summary>
        public static bool VerifyLicense()
        {
            Trace.WriteLine("CatLicenseManager: no licence server reachable, licence refused");
            return false;
        }
    }
}
