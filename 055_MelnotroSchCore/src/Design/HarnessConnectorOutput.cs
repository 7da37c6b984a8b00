/*
 * Represents the output entry of a harness connector. It reads its harness type from the owning
 * connector instead of storing one, and takes its position from the connector's data.
 */
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public class HarnessConnectorOutput : HarnessEntry, IHasHarnessType
    {
        /// <summary>
        /// The stored type is empty; GetHarnessType and IsHarnessTypeDefined are overridden so that
        /// empty value is never consulted.
        /// </summary>
        public HarnessConnectorOutput(Layer2Id id)
            : base(id, string.Empty)
        {
        }

        public HarnessConnectorOutput(HarnessConnectorOutput harnessEntry)
            : base(harnessEntry)
        {
        }

        public void SetSchData(ISchDataHarnessConnector newSchData)
        {
            // Location, side and the primary connection position all come from the connector's
            // data, so this is called with that data rather than with data of the entry's own.
            Location = SchematicUtils.GetHarnessConnectorOutputLocation(newSchData);
            Orientation = newSchData.GetSide();
            DistanceFromTop = newSchData.GetPrimaryConnectionPosition();
        }

        public override string GetHarnessType()
        {
            return OwnerObject.GetHarnessType();
        }

        public override bool IsHarnessTypeDefined()
        {
            // cannot preset harness type on output entry
            return true;
        }
    }
}
