/*
 * Names the modes in which the project open dialog can run.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Enums
{
    public enum OpenDialogMode
    {
        OpenProject,
        OpenOnly,
        Edit
    }
}
