/*
 * Bus naming violation for a section that mixes generic labels with numeric low-first or
 * high-first labels. The constructor collects naming objects, and the matching kind names, in a
 * fixed order: low, then high, then generic. The description names the section after the first
 * collected object and lists the kinds found.
 */
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Edp.Interfaces.WorkspaceManager;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Buses
{
    public class MixedGenericAndNumericBusLabels : BusNamingViolationBase
    {
        private readonly List<string> busKindsStrings = new List<string>();

        public MixedGenericAndNumericBusLabels(TErrorKind errorKind, CompiledData compiledData, ConnectionLink connectionLink, Dictionary<Rt_Util.TBusKind, List<CoreObject>> busKindToNamingObjects) : base(errorKind, compiledData, connectionLink)
        {
            // Low and high groups are optional here, and a missing kind is skipped together with
            // its name.
            if (busKindToNamingObjects.TryGetValue(Rt_Util.TBusKind.btLow, out List<CoreObject> coreObjectsLow))
            {
                this.NamingObjects.AddRange(coreObjectsLow);
                this.busKindsStrings.Add(Consts.cBusKindStrings[Rt_Util.TBusKind.btLow]);
            }
            if (busKindToNamingObjects.TryGetValue(Rt_Util.TBusKind.btHigh, out List<CoreObject> coreObjectsHigh))
            {
                this.NamingObjects.AddRange(coreObjectsHigh);
                this.busKindsStrings.Add(Consts.cBusKindStrings[Rt_Util.TBusKind.btHigh]);
            }
            // The generic group is required, because this indexer throws if the key is absent. For
            // example, input with only high and generic groups yields the kind names [high,
            // generic].
            this.NamingObjects.AddRange(busKindToNamingObjects[Rt_Util.TBusKind.btGeneric]);
            this.busKindsStrings.Add(Consts.cBusKindStrings[Rt_Util.TBusKind.btGeneric]);

        }

        public override string Description()
        {
            // NamingObjects[0] comes from the low group if present, otherwise the high group,
            // otherwise the generic group. It throws only if every included group is empty.
            return "Mismatched generic and numeric bus labeling on " + GetConnectionLinkName(this.ConnectionLink, this.CompiledData, this.NamingObjects[0]) + " " + GetMultipleValuesString(this.busKindsStrings, AndSeparator);
        }
    }
}
