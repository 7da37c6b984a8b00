/*
 * Adds only a narrower ParentObject and its own ObjectId to the linear dimension object. The
 * inherited units, text and rotation members still use the linear class's IPCB_LinearDimension
 * view. The diameter parent satisfies that view, since the constructor passes it to that base.
 */
using Melnotro.Designer.InteractiveProperties;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLinearDiameterDimensionDataObject : PcbLinearDimensionDataObject
    {
        public PcbLinearDiameterDimensionDataObject() : base() { }
        public PcbLinearDiameterDimensionDataObject(IPCB_LinearDiameterDimension parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        protected new IPCB_LinearDiameterDimension ParentObject => base.ParentObject as IPCB_LinearDiameterDimension;

        public override int ObjectId => 3019;
    }
}
