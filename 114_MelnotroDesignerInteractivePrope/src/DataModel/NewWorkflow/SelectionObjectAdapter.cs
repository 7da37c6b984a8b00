/*
 * Exposes one schematic selection object through the ISelectionObjectAdapter contract. Each getter
 * and setter forwards directly to the wrapped object's state accessors, so reads and writes act on
 * that object rather than on state held here.
 */
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.NewWorkflow
{
    public class SelectionObjectAdapter : ISelectionObjectAdapter
    {
        private readonly SCHInterfaces.ISch_SelectionObject selectionObject;

        /// <summary>
        /// SelectionFilterAdapter creates one of these for each index requested.
        /// </summary>
        public SelectionObjectAdapter(SCHInterfaces.ISch_SelectionObject selectionObject)
        {
            this.selectionObject = selectionObject;
        }

        public int GetStateSelectionObjectId()
        {
            return selectionObject.GetState_SelectionObjectId();
        }

        public string GetStateName()
        {
            return selectionObject.GetState_Name();
        }

        public bool GetStateEnabled()
        {
            return selectionObject.GetState_Enabled();
        }

        public void SetStateEnabled(bool value)
        {
            selectionObject.SetState_Enabled(value);
        }
    }
}
