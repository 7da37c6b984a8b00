/*
 * Names the modes of the components panel: Normal, Replace and ServerModelsSearch.
 */
namespace Melnotro.Edp.ComponentSearch.View.ViewModels
{
    public enum ComponentsPanelMode
    {
        Normal,
        Replace,
        ServerModelsSearch
    }
}
