// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.ResistorLoadResult.
namespace PDNA.DataModel.ResultDataModel
{
    public class ResistorLoadResult : LoadResult
    {
    }
}
