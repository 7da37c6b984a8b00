// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.CurrentLoadResult.
namespace PDNA.DataModel.ResultDataModel
{
    public class CurrentLoadResult : LoadResult
    {
    }
}
