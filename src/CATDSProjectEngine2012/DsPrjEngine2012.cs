using System;
using EnvDTE;

namespace QuavaNex.VisualStudio.CATDSProjectEngine2012
{
    /// <summary>
    /// Settings of the C++ projects through the VC project model
    /// </summary>
    public class DsPrjEngine2012 : IDsProjectEngine
    {
        private static readonly DsPrjEngine2012 _instance = new DsPrjEngine2012();

        public static DsPrjEngine2012 Instance()
        {
            return _instance;
        }

        public static void ChangePrjIncludePath(Project project, string includePath)
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }

        public void AssociateExeToPrj(Project project, string exePath)
        {
            throw new NotImplementedException("Model: workspace objects, settings and MRU, new framework/module/data, project engine");
        }
    }
}
