/*
 * Presents one PCB selection object through ISelectionObjectAdapter by forwarding its id, name and
 * enabled state. It holds no state of its own, so SetStateEnabled changes the wrapped object
 * directly.
 */
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow
{
    public class SelectionObjectAdapter : ISelectionObjectAdapter
    {
        public SelectionObjectAdapter(PCBInterfaces.IPCB_SelectionObject pcbSelectionObject)
        {
            this.pcbSelectionObject = pcbSelectionObject;
        }
        
        public int GetStateSelectionObjectId()
        {
            return pcbSelectionObject.GetState_SelectionObjectId();
        }

        public string GetStateName()
        {
            return pcbSelectionObject.GetState_Name();
        }

        public bool GetStateEnabled()
        {
            return pcbSelectionObject.GetState_Enabled();
        }

        public void SetStateEnabled(bool argValue)
        {
            pcbSelectionObject.SetState_Enabled(argValue);
        }

        /// <summary>
        /// The only state; every member reads or writes through it.
        /// </summary>
        private readonly PCBInterfaces.IPCB_SelectionObject pcbSelectionObject;
    }
}
