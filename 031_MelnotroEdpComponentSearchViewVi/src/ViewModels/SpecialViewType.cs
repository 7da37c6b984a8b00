/*
 * Names the kinds of special view, with None meaning no special view.
 */
namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    public enum SpecialViewType
    {
        None,
        FirstWorkspaceConnection,
        GenericComponents,
        EmptyWorkspaceLibrary,
        NoDataInCategory,
        OfflineModeInfo
    }
}
