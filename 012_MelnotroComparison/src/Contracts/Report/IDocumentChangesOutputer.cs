/*
 * Defines an outputer that turns output data and a config into output results.
 */
namespace Melnotro.Comparison.Contracts.Report
{
    public interface IDocumentChangesOutputer
    {
        OutputResults Output(OutputData data, OutputConfig config);
    }
}
