// Stand-in for the program's Melnotro.Edp.Search.Common.View.ViewModels.Details.GridItemSelectionInfo: a selected grid row to select again.
namespace Melnotro.Edp.Search.Common.View.ViewModels.Details
{
    public class GridItemSelectionInfo
    {
        public GridItemSelectionInfo(string itemGuid)
        {
            ItemGuid = itemGuid;
        }

        public string ItemGuid { get; }
    }
}
