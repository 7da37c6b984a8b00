/*
 * Names the categories that a project entry can belong to.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Enums
{
    public enum ProjectCategoryType
    {
        Template,
        Connection,
        Vcs
    }
}
