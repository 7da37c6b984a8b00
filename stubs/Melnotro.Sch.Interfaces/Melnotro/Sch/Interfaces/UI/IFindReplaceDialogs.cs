// Stand-in for the host's Melnotro.Sch.Interfaces.UI.IFindReplaceDialogs.
using Melnotro.Sch.Interfaces.Editor;
using Rt_Schematic;

namespace Melnotro.Sch.Interfaces.UI
{
    public interface IFindReplaceDialogs
    {
        bool ImportFromUserFind(IFindReplaceData findReplaceData);
        bool ImportFromUserReplace(IFindReplaceData findReplaceData);
        bool RunJumpComponentDialog(out string searchText, out TFindReplaceSheetScope documentScope);
        void RunTextFindNavigateDialog(RT_SchDataModel.IFindReplaceAsync findReplaceAsync, string searchText,
            RT_SchDataModel.IFoundObjects foundObjects, ref string lastNavigated, ref bool newSearch);
        void ShowSearchResult(int count, IFindReplaceData findReplaceData);
        void ShowReplaceResult(int count, IFindReplaceData findReplaceData, bool replaceAborted);
    }
}
