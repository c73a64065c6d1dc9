using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace QuavaNex.VisualStudio.IDE.Package
{
    /// <summary>
    /// The package Visual Studio loads
    /// </summary>
    [Guid("5F1C5E2A-3B7D-4C8E-9A41-2D6B0E7F9C13")]
    public sealed class IDEPackage : AsyncPackage
    {
    }
}
