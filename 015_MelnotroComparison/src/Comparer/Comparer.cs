/*
 * Compares a base project against a current project and gathers the results into a ChangesReport.
 * Execute creates the runner, the report and a DifferenceManager bound to that report. It preloads
 * the manager with both projects and both documents, then calls the subclass's Run. Run invokes
 * DoRun once or more, and during each run the runner calls back into the manager, which writes
 * into the shared report. Execute builds the report only after Run returns, so every DoRun must
 * happen inside Run.
 */
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.LogicalChangesReport;
using Melnotro.Comparison.Matching;
using Comparators.Interfaces;
using Differences.Interfaces;
using DXP;
using System.Text;
using RT_CommonInterfaces;
using Melnotro.Comparison.Helpers;

namespace Melnotro.Comparison.Comparer
{
    abstract class Comparer
    {
        protected abstract void Run(IComparisonRunner runner, IDifferenceManager manager, ChangesReport report);

        public Comparer(Environment environment)
        {
            Environment = environment;
        }

        protected Environment Environment { get; }

        public ChangesReport Execute(ProjectDocumentPairs documentPairs)
        {
            var runner = EdpHelper.GetComparisonRunner();
            var report = new ChangesReport(documentPairs, Environment.Logger);
            // The manager holds this same report instance, so any difference it records during Run
            // lands in the report returned below.
            var manager = new DifferenceManager(report, Environment.Logger);

            // NOTE: Mimic calls to SetComparisonVariables without actually doing it
            // (needed because of the identical the interface vs COM object hack)
            manager.SetProject1(documentPairs.BaseProject);
            manager.SetProject2(documentPairs.Project);
            manager.SetConnective1(documentPairs.BaseDocument);
            manager.SetConnective2(documentPairs.Document);
            Environment.LogInfo("Start comparison...");

            Run(runner, manager, report);

            report.Build();
            Environment.LogInfo($"{report.GetDifferenceCount()} differences were found");

            return report;
        }

        protected bool DoRun(IComparisonRunner runner, IDifferenceManager manager, Differences.Interfaces.TCompareMode mode)
        {
            var messages = new ADStrings();

            var result = runner.Run
            (
                manager,
                mode,
                TComponentMappingMethod.cmDesignator,
                (StringBuilder)null,
                (IStrings)messages
            );

            if (result == true)
                Environment.LogInfo("Comparison was successful");
            else
                Environment.LogWarn("Comparison was not successful");

            // The count is read once into i, and runner messages are logged as warnings whether or
            // not the run succeeded.
            for (int i = messages.GetCount(), j = 0; j < i; j++)
            {
                Environment.LogWarn(messages.GetItem(j));
            }

            return result;
        }
    }
}
