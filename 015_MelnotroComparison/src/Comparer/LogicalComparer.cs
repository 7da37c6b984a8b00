/*
 * Runs a single logical-mode comparison over the document pair that Execute placed in the manager,
 * leaving the connectives as Execute set them.
 */
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.LogicalChangesReport;
using Differences.Interfaces;

namespace Melnotro.Comparison.Comparer
{
    class LogicalComparer : Comparer
    {
        public LogicalComparer(Environment environment)
            : base(environment)
        { }

        protected override void Run(IComparisonRunner runner, IDifferenceManager manager, ChangesReport report)
        {
            DoRun(runner, manager, TCompareMode.cmLogical);
        }
    }
}
