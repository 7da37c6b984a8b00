/*
 * Presents a PCB selection filter through ISelectionFilterAdapter by forwarding each call to the
 * wrapped filter, and wraps each selection object it returns in a SelectionObjectAdapter.
 * IsSelectionAllowed first resolves a data object to a PCB primitive and only then asks the
 * filter.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow
{
    public class SelectionFilterAdapter : ISelectionFilterAdapter
    {
        public SelectionFilterAdapter(PCBInterfaces.IPCB_SelectionFilter pcbSelectionFilter)
        {
            this.pcbSelectionFilter = pcbSelectionFilter;
        }

        public int GetStateSelectionObjectsCount()
        {
            return pcbSelectionFilter.GetState_SelectionObjectsCount();
        }

        public ISelectionObjectAdapter GetStateSelectionObjects(int argIndex)
        {
            // Creates a new wrapper on each call, so two calls with the same index return
            // different adapter instances over the same object.
            return new SelectionObjectAdapter(pcbSelectionFilter.GetState_SelectionObjects(argIndex));
        }

        public bool GetIsSelectable(int argSelectionObjectId)
        {
            return pcbSelectionFilter.GetIsSelectable(argSelectionObjectId);
        }

        public void SetIsSelectable(int argSelectionObjectId, bool argValue)
        {
            pcbSelectionFilter.SetIsSelectable(argSelectionObjectId, argValue);
        }

        public void SetIsSelectableForAll(bool argValue)
        {
            pcbSelectionFilter.SetIsSelectableForAll(argValue);
        }

        public bool GetStateEnabled()
        {
            return pcbSelectionFilter.GetState_Enabled();
        }

        public void SetStateEnabled(bool argValue)
        {
            pcbSelectionFilter.SetState_Enabled(argValue);
        }

        public RT_ThreeStatesSettingStorage.IUserThreeStatesSettingStorage GetStateThreeStatesSettings()
        {
            return pcbSelectionFilter.GetState_ThreeStatesSettings();
        }

        /// <summary>
        /// Document data objects are always allowed. Other objects are resolved to a primitive, and
        /// those that have none are allowed without asking the filter.
        /// </summary>
        public bool IsSelectionAllowed(IDataObject dataObject)
        {
            if (dataObject is PcbBaseDocumentDataObject)
            {
                return true;
            }

            // Prefers the true source object of a BasePcbDataObject and falls back to
            // GetSourceObject when that source is absent or not a primitive.
            var primitive = (dataObject as BasePcbDataObject)?.GetTrueSourceObject() as RT_PCB.IPCB_Primitive ?? dataObject.GetSourceObject() as RT_PCB.IPCB_Primitive;
            return primitive == null || pcbSelectionFilter.IsSelectionAllowed(primitive);
        }
        
        private readonly PCBInterfaces.IPCB_SelectionFilter pcbSelectionFilter;
    }
}
