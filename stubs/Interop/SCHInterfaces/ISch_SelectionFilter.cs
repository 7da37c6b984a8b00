// Stand-in for the host's interop interface SCHInterfaces.ISch_SelectionFilter.
namespace SCHInterfaces
{
    public interface ISch_SelectionFilter
    {
        bool GetState_Enabled();
        void SetState_Enabled(bool value);
        bool IsSelectionAllowed(IGraphicalObject graphicalObject);
        RT_ThreeStatesSettingStorage.IUserThreeStatesSettingStorage GetState_ThreeStatesSettings();
        int GetState_SelectionObjectsCount();
        ISch_SelectionObject GetState_SelectionObjects(int index);
        bool GetIsSelectable(int selectionObjectId);
        void SetIsSelectable(int selectionObjectId, bool value);
        void SetIsSelectableForAll(bool value);
    }
}
