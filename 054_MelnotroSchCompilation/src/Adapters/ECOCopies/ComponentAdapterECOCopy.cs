using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Compilation.AdaptersUtils;

namespace Melnotro.Sch.Compilation.Adapters.ECOCopies
{
    // ----------------------------------------------------------------------------
    //   Summary:
    //      ComponentAdapterECOCopy - is used within ECO for a copy of ComponentAdapter,
    //          which was "filled" with its children (pins).
    //      It is needed for the "IO harness fix", when one harness pin is upgraded
    //          to an IO harness pin for netlisting, but not for ECO.
    // ----------------------------------------------------------------------------
    public class ComponentAdapterECOCopy : ComponentAdapter
    {
        // ------------------------------------------------------------------------
        //   Summary:
        //      Constructor of ComponentAdapterECOCopy
        // ------------------------------------------------------------------------
        public ComponentAdapterECOCopy(Layer3Id id, ComponentAdapter component, 
            IReadOnlyList<NetItemPinAdapter> overridePins) : base(id, component)
        {
            // The override list replaces the component's own pins for all pin queries below.
            this.overridePins = overridePins;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_Pins
        // ------------------------------------------------------------------------
        public override INetItem DM_Pins(int index)
        {
            return overridePins[index];
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_PinCount
        // ------------------------------------------------------------------------
        public override int DM_PinCount()
        {
            return overridePins.Count;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_AllPinCount
        // ------------------------------------------------------------------------
        public override int DM_AllPinCount()
        {
            // The all-pin count is derived from the override pins, not the pins of the wrapped
            // component.
            return PartAdapterUtils.GetAllPinCount(this, overridePins);
        }

        private readonly IReadOnlyList<NetItemPinAdapter> overridePins;
    }
}
