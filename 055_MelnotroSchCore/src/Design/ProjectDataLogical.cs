namespace Melnotro.Sch.Core.Design
{
    /// <summary>
    /// A project made of one sheet of another project: the compiler's logical view of that sheet,
    /// compiled on its own.
    /// </summary>
    public class ProjectDataLogical : ProjectData
    {
        public ProjectDataLogical(SchematicData schematic, ProjectData project)
            : base(schematic, project, new ProjectUtils.ProjectCopyOptions())
        {
        }
    }
}
