/*
 * Reports one net that appears in several differential pairs. It is built on
 * DifferentialPairViolationBase, which holds the pair.
 */
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using RT_Workspace;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class SameNetInMultiplePairs : DifferentialPairViolationBase
    {
        private readonly string netName;
        private readonly int occurrencesCount;

        public SameNetInMultiplePairs(TErrorKind errorKind, DifferentialPairInfo differentialPair, string netName, int occurrencesCount)
            : base(errorKind, differentialPair)
        {
            this.netName = netName;
            this.occurrencesCount = occurrencesCount;
        }

        public override string Description()
        {
            // The same pair name is repeated occurrencesCount times. For pair P and a count of 2
            // this gives " [P] [P]"; a count of zero leaves the list empty.
            var pairs = string.Concat(Enumerable.Repeat(" [" + DifferentialPair.Name + "]", occurrencesCount));
            return "Net [" + netName + "] is used in more than one differential pair objects :" + pairs;
        }
    }
}
