/*
 * Violation for a net label whose bus index is out of range. It holds the bus link, the net link
 * and the label, and reports all three as affected objects. The document path comes from the
 * label's schematic file.
 */
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Buses
{
    public class BusIndexOutOfRange : BaseViolation
    {
        private readonly ConnectionLink bus;
        private readonly ConnectionLink net;
        private readonly NetLabel netLabel;

        public BusIndexOutOfRange(TErrorKind errorKind, ConnectionLink bus, ConnectionLink net, NetLabel netLabel) : base(errorKind, TConnectionCode.crNone, TConnectionCode.crNone)
        {
            this.bus = bus;
            this.net = net;
            this.netLabel = netLabel;
        }

        public override string Description()
        {
            // Splits the label text into parts with a start argument of 0. The message uses
            // element 0 as the name and element 1 as the index, so the returned array must have at
            // least two entries.
            var designatorPrefixAndIndex = ConnectionUtils.GetDesignatorPrefixAndIndex(this.netLabel.Text, 0);

            return "Bus index out of range on " + designatorPrefixAndIndex[0] + " Index = " + designatorPrefixAndIndex[1];
        }

        public override string DocumentPath()
        {
            return netLabel.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // The bus and net links are listed before the label.
                return new CoreObject[] {this.bus, this.net, this.netLabel};
            }
        }
    }
}
