/*
 * Exposes a schematic selection filter through the ISelectionFilterAdapter contract, passing each
 * call straight through to the wrapped filter. Selection objects are returned as a new
 * SelectionObjectAdapter on every call, so two calls for the same index give distinct wrappers
 * over the underlying object.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.NewWorkflow
{
    public class SelectionFilterAdapter : ISelectionFilterAdapter
    {
        private readonly SCHInterfaces.ISch_SelectionFilter selectionFilter;

        /// <summary>
        /// The filter is stored as given with no null check, so every later call depends on it
        /// being set.
        /// </summary>
        public SelectionFilterAdapter(SCHInterfaces.ISch_SelectionFilter selectionFilter)
        {
            this.selectionFilter = selectionFilter;
        }

        public int GetStateSelectionObjectsCount()
        {
            return selectionFilter.GetState_SelectionObjectsCount();
        }

        public ISelectionObjectAdapter GetStateSelectionObjects(int index)
        {
            return new SelectionObjectAdapter(selectionFilter.GetState_SelectionObjects(index));
        }

        public bool GetIsSelectable(int selectionObjectId)
        {
            return selectionFilter.GetIsSelectable(selectionObjectId);
        }

        public void SetIsSelectable(int selectionObjectId, bool value)
        {
            selectionFilter.SetIsSelectable(selectionObjectId, value);
        }

        public void SetIsSelectableForAll(bool value)
        {
            selectionFilter.SetIsSelectableForAll(value);
        }

        public bool GetStateEnabled()
        {
            return selectionFilter.GetState_Enabled();
        }

        public void SetStateEnabled(bool value)
        {
            selectionFilter.SetState_Enabled(value);
        }

        public RT_ThreeStatesSettingStorage.IUserThreeStatesSettingStorage GetStateThreeStatesSettings()
        {
            return selectionFilter.GetState_ThreeStatesSettings();
        }

        /// <summary>
        /// If the data object is not a BaseSchDataObject, or its source object is not an
        /// IGraphicalObject, the filter receives null. The answer for that case comes from the
        /// filter itself.
        /// </summary>
        public bool IsSelectionAllowed(Melnotro.Designer.InteractiveProperties.Contracts.IDataObject dataObject)
        {
            return selectionFilter.IsSelectionAllowed((dataObject as BaseSchDataObject)?.GetSourceObject() as SCHInterfaces.IGraphicalObject);
        }
    }
}
