namespace Melnotro.Sch.SignalCreator.ModelUtils
{
     using Melnotro.Sch.Core.Design;
     using Melnotro.Sch.SignalCreator.Model;

    /// <summary>
    /// Static class that holds related methods for the <see cref="CompilationType"/> class.
    /// </summary>
    public static class CompilationTypeUtils
    {
        /// <summary>
        /// Gets <see cref="CompilationType"/> based on <see cref="ProjectData"/> type.
        /// </summary>
        public static CompilationType GetCompilationType(ProjectData project)
        {
            // Any project other than a ProjectDataLogical, including null, is treated as physical.
            if (project is ProjectDataLogical)
            {
                return CompilationType.eLogical;
            }

            return CompilationType.ePhysical;
        }
    }
}
