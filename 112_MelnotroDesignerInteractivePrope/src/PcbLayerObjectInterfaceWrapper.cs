/*
 * Wraps a PCB layer object so that it displays as its layer name; when nothing is wrapped,
 * ToString returns the EmptyValue text instead.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLayerObjectInterfaceWrapper : BaseExtrernalInterfaceWrapper
    {
        public PcbLayerObjectInterfaceWrapper (object wrappedObject)
            : base (wrappedObject)
        {
        }

        public PcbLayerObjectInterfaceWrapper(string emptyValue)
            : base(emptyValue)
        {
        }

        public override string ToString()
        {
            return WrappedObject == null ? EmptyValue : (WrappedObject as RT_PCB.IPCB_LayerObject).GetState_LayerName();
        }
    }
}
