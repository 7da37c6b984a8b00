/*
 * Names the three workspace states the unmanaged filters view tells apart.
 */
namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    public enum UnmanagedFiltersViewType
    {
        WorkspaceConnected,
        NoWorkspace,
        IsNotConnectedToWorkspace
    }
}
