/*
 * Declares read access to compiled project data, its options, variants and annotations, plus a
 * provider of the original project that ICompiledData exposes through OrigProjectProvider.
 */
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Data.Project.Project;
using RT_Workspace;

namespace Melnotro.Sch.Core.Model
{
    public interface ICompiledData
    {
        ProjectData Project { get; }
        ProjectOptions ProjectOptions { get; }
        IReadOnlyList<ProjectVariant> ProjectVariants { get; }
        Annotations Annotations { get; }
        IOriginalProjectProvider OrigProjectProvider { get; }
    }

    public interface IOriginalProjectProvider
    {
        IProject OriginalProject { get; }
    }
}
