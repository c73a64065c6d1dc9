using EnvDTE;
using Microsoft.VisualStudio.VCProjectEngine;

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

        /// <summary>
        /// Sets the include directories of the C++ compiler in every configuration of the project
        /// </summary>
        public static void ChangePrjIncludePath(Project project, string includePath)
        {
            var vcProject = project.Object as VCProject;
            if (vcProject == null)
                return;

            foreach (VCConfiguration configuration in (IVCCollection)vcProject.Configurations)
            {
                var compilerTool = ((IVCCollection)configuration.Tools).Item("VCCLCompilerTool") as VCCLCompilerTool;
                if (compilerTool != null)
                    compilerTool.AdditionalIncludeDirectories = includePath;
            }
        }

        /// <summary>
        /// Sets the program the debugger starts in every configuration of the project
        /// </summary>
        public void AssociateExeToPrj(Project project, string exePath)
        {
            var vcProject = project.Object as VCProject;
            if (vcProject == null)
                return;

            foreach (VCConfiguration configuration in (IVCCollection)vcProject.Configurations)
            {
                var debugSettings = configuration.DebugSettings as VCDebugSettings;
                if (debugSettings != null)
                    debugSettings.Command = exePath;
            }
        }
    }
}
