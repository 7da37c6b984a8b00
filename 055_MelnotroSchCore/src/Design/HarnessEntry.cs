/*
 * A connector entry that carries a fixed harness type string, which may be empty.
 */
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public class HarnessEntry : BasicEntry
    {
        private readonly string harnessType;

        public HarnessEntry(Layer2Id id, string harnessType)
            : base(id)
        {
            this.harnessType = harnessType;
        }

        public HarnessEntry(HarnessEntry harnessEntry)
            : base(harnessEntry)
        {
            this.harnessType = harnessEntry.harnessType;
        }

        /// <summary>
        /// Null when the owner is not a HarnessConnector.
        /// </summary>
        public new HarnessConnector OwnerObject => base.OwnerObject as HarnessConnector;

        public virtual string GetHarnessType()
        {
            return harnessType;
        }

        public override bool IsHarnessTypeDefined()
        {
            // An empty type counts as undefined: "" gives false, and any other string gives true.
            return harnessType.Length > 0;
        }
    }
}
