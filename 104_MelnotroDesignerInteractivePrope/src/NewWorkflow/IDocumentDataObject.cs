/*
 * Adapter contracts for a document data object that exposes a PCB selection filter. The filter
 * lists its selection objects by index and reads or sets selectability by selection object id. It
 * toggles its own enabled state and each object's enabled state, exposes three-state settings
 * storage, and decides whether a given data object may be selected.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_ThreeStatesSettingStorage;

namespace Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow
{
    public interface IDocumentDataObject : IDataObject
	{
        ISelectionFilterAdapter GetPcbSelectionFilter();
    }

    public interface ISelectionFilterAdapter
    {
        int GetStateSelectionObjectsCount();
        ISelectionObjectAdapter GetStateSelectionObjects(int argIndex);
        bool GetIsSelectable(int argSelectionObjectId);
        void SetIsSelectable(int argSelectionObjectId, bool argValue);
        void SetIsSelectableForAll(bool argValue);
        bool GetStateEnabled();
        void SetStateEnabled(bool argValue);
        IUserThreeStatesSettingStorage GetStateThreeStatesSettings();
        bool IsSelectionAllowed(IDataObject dataObject);
    }

    public interface ISelectionObjectAdapter
    {
        int GetStateSelectionObjectId();
        string GetStateName();
        bool GetStateEnabled();
        void SetStateEnabled(bool argValue);
    }
}
