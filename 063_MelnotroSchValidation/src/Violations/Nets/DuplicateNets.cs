/*
 * Reports a net name that is used twice, holding the name, up to two connections and an explicit
 * document path. The path is supplied by the caller instead of being read from an affected object.
 * This means it is still available when both connections are null.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class DuplicateNets : BaseViolation
    {
        private readonly string netName;
        private readonly Connection connection1;
        private readonly Connection connection2;
        private readonly string documentPath;

        public DuplicateNets(TErrorKind errorKind, string netName, Connection connection1, Connection connection2, string documentPath)
            : base(errorKind, TConnectionCode.Link)
        {
            this.netName = netName;
            this.connection1 = connection1;
            this.connection2 = connection2;
            this.documentPath = documentPath;
        }

        public override string Description()
        {
            return "Duplicate Net Names " + netName;
        }

        public override string DocumentPath()
        {
            return documentPath;
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // Null connections are skipped, so this yields zero, one or two objects.
                if (connection1 != null)
                    yield return connection1;
                if (connection2 != null)
                    yield return connection2;
            }
        }
    }
}
