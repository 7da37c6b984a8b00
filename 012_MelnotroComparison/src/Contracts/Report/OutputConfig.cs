namespace Melnotro.Comparison.Contracts.Report
{
    /// <summary>
    /// Defines properties for document's report generation
    /// </summary>
    public class OutputConfig
    {
        /// <summary>
        /// OutputPath and FilePrefix are used as given; nothing here checks or normalises them.
        /// </summary>
        public string OutputPath { get; set; }

        public string FilePrefix { get; set; }
    }
}
