/*
 * Kinds of object a command acts on, read case-insensitively from the ObjectKind parameter.
 */
namespace Melnotro.VersionControl.Commands
{
    public enum OperationTarget
    {
        Unspecified,
        Project,
        FocusedProject,
        FocusedDocument,
        Document,
        PanelDocument,
        Folder
    }
}
