/*
 * Read-only contract for a group's layout: group, tab and caption names, plus flags for filling
 * space, dialog-mode handling and tab stops.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts.Views;

public interface IGroupDefinition
{
    bool FillAvailableSpace { get; }
    bool HideInDialogMode { get; }
    bool AdditionalDialogContent { get; }
    string GroupName { get; }
    string TabName { get; }
    string Caption { get; }
    bool TabStopHeader { get; }
}
