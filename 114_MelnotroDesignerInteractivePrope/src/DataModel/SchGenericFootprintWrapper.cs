/*
 * Footprint wrapper that also keeps the implementation it was built from as a typed
 * ISch_Implementation, exposed through FootPrintImplementation. All other behavior comes from
 * SchFootprintWrapper, whose constructor loads the data before this property is set.
 */
using System.ComponentModel;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;
using RT_Library;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchGenericFootprintWrapper : SchFootprintWrapper, ISchGenericFootprint
    {
        public SchGenericFootprintWrapper(ISch_Implementation footPrintImplementation, IWrapperGroupEditDataObject<SchFootprintWrapper> dataObject)
            : base(footPrintImplementation, dataObject)
        {
            FootPrintImplementation = footPrintImplementation;
        }


        public ISch_Implementation FootPrintImplementation { get; }

    }
}
