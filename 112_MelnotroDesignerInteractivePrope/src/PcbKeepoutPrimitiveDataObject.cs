/*
 * Chooses the layers a keepout-capable primitive may be placed on: ordinary primitives use the
 * base list, and keepouts are limited to signal layers plus the keepout layer.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using IPCB_Primitive = RT_PCB.IPCB_Primitive;
using System.Collections.Generic;
using System.Linq;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public abstract partial class PcbKeepoutPrimitiveDataObject : PcbPrimitiveWithLocationDataObject, ILayerLocatedDataObject, IKeepoutDataObject
    {
        #region ILayerLocatedDataObject overloads

        /// <summary>
        /// Example: a keepout on a board with two signal layers is offered those two layers,
        /// followed by the keepout layer last.
        /// </summary>
        public override IEnumerable<IPCB_LayerObject> GetAvailableLayers()
        {
            if (!this.Keepout)
                return base.GetAvailableLayers();

            return EnumerateSignalLayers().Concat(new List<IPCB_LayerObject>() { GetKeepoutLayer() });
        }

        #endregion
    }
}
