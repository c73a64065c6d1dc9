using EnvDTE;

namespace QuavaNex.VisualStudio.CATDSProjectEngine2012
{
    /// <summary>
    /// Settings of the C++ projects of the solution
    /// </summary>
    public interface IDsProjectEngine
    {
        void AssociateExeToPrj(Project project, string exePath);
    }
}
