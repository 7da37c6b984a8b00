/*
 * Bus naming violation for a section whose labels mix low-first and high-first ordering. It
 * collects the naming objects of both kinds and names the section after the first of them.
 */
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Buses
{
    public class MismatchedBusLabelOrdering : BusNamingViolationBase
    {
        public MismatchedBusLabelOrdering(TErrorKind errorKind, CompiledData compiledData, ConnectionLink connectionLink, Dictionary<Rt_Util.TBusKind, List<CoreObject>> busKindToNamingObjects) : base(errorKind, compiledData, connectionLink)
        {
            // Both keys must be present, because the indexer throws KeyNotFoundException
            // otherwise. Low-kind objects are added first, so NamingObjects[0] is a low-kind
            // object when that list is non-empty.
            this.NamingObjects.AddRange(busKindToNamingObjects[Rt_Util.TBusKind.btLow]);
            this.NamingObjects.AddRange(busKindToNamingObjects[Rt_Util.TBusKind.btHigh]);
        }

        public override string Description()
        {
            // Needs at least one naming object; an empty low list and empty high list would make
            // the index throw.
            return "Mismatched bus ordering on " + GetConnectionLinkName(this.ConnectionLink, this.CompiledData, this.NamingObjects[0]) + " Low value first and High value first";
        }
    }
}
