/*
 * Shared base of both report serializers: builds the combined report from a logical and a physical
 * source, either of which may be null, and supplies the path and output helpers they use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Helpers;

namespace Melnotro.Comparison.Serialization
{
    // Класс, предоставляющий функционал для упрощения сериализации отчета.
    internal abstract class ReportSerializer
    {
        public static ChangesReport GetSerializationObject(string basePath, Melnotro.Comparison.LogicalChangesReport.ChangesReport logicalChangesReport, IProjectChanges physicalChangesReport)
        {
            return new ChangesReport
            {
                LogicalChanges = LogicalReportSerializer.Serialize(logicalChangesReport, basePath),
                PhysicalChanges = PhysicalReportSerializer.Serialize(physicalChangesReport, basePath)
            };
        }

        /// <summary>
        /// Each output is a pair of format and file path; the path is made relative and the format
        /// written as text.
        /// </summary>
        protected static IEnumerable<OutputResult> GetOutputs(IDocumentChanges documentChanges, string basePath)
        {
            return documentChanges.Outputs
                .Select(x => new OutputResult
                {
                    FilePath = GetRelativePath(basePath, x.Item2),
                    Format = x.Item1.ToString()
                });
        }

        /// <summary>
        /// A null or empty target yields an empty string without calling the helper, so missing
        /// paths serialize as empty text.
        /// </summary>
        protected static string GetRelativePath(string fromPath, string toPath)
        {
            return !string.IsNullOrEmpty(toPath) ? CommonHelper.GetRelativePath(fromPath, toPath) : string.Empty;
        }
    }
}
