/*
 * Runs a physical-mode comparison once for each document entry in the report that the supplied
 * predicate selects. Before each run, it points the manager's connectives at that entry's base and
 * current documents.
 */
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.LogicalChangesReport;
using Differences.Interfaces;
using RT_Workspace;
using System;
using Environment = Melnotro.Comparison.Contracts.Environment;

namespace Melnotro.Comparison.Comparer
{
    class PhysicalComparer : Comparer
    {
        private readonly Func<IDocument, bool> needsToCompare;

        public PhysicalComparer(Environment environment, Func<IDocument, bool> needsToCompare)
            : base(environment)
        {
            this.needsToCompare = needsToCompare;
        }

        protected override void Run(IComparisonRunner runner, IDifferenceManager manager, ChangesReport report)
        {
            // Only the selected entries reset the connectives, so after the loop they hold the
            // last compared pair rather than Execute's initial values.
            foreach (var change in report.Documents)
            {
                if (needsToCompare(change.AnyObject))
                {
                    manager.SetConnective1(change.BaseDocument);
                    manager.SetConnective2(change.Document);
                    DoRun(runner, manager, TCompareMode.cmPhysical);
                }
            }
        }
    }
}
