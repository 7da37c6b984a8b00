/*
 * Collects, in call order, the files written for a comparison report and extra segments to draw;
 * duplicates and nulls are stored as given. The read properties hand out the lists themselves, so
 * adding while a caller enumerates one makes that enumeration throw.
 */
using System;
using System.Collections.Generic;

namespace Melnotro.Comparison.Contracts.Report
{
    /// <summary>
    /// Defines data to be included to comparison report.
    /// </summary>
    public class OutputResults
    {
        private readonly List<Tuple<FileFormat, string>> outputFiles = new List<Tuple<FileFormat, string>>();
        private readonly List<AdditionalLine> additionalLines = new List<AdditionalLine>();

        public IEnumerable<Tuple<FileFormat, string>> OutputFiles => outputFiles;

        public void AddOutputFile(FileFormat format, string fileName)
        {
            outputFiles.Add(new Tuple<FileFormat, string>(format, fileName));
        }

        public IEnumerable<AdditionalLine> AdditionalLines => additionalLines;

        public void AddAdditionalLine(AdditionalLine line)
        {
            additionalLines.Add(line);
        }
    }
}
