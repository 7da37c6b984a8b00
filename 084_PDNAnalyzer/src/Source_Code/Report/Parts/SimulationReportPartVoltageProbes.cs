/*
 * Handles the voltage/current probe section of the HTML report template; Insert currently removes
 * it as a whole by its block markers and reports success. The constants name that section's
 * markers and placeholder tokens: two table-line row templates, an image row with description, URL
 * and title tokens, a separator row, and the point, value and difference tokens inside a row.
 * CreateTemplateWithReplacments fills the point, value and difference tokens in a copy of a row
 * template.
 */
using PDNAnalyzer.Source_Code.Report.Messages;
using System.Collections.Generic;

namespace PDNAnalyzer.Source_Code.Report.Parts
{
    /// <summary>
    /// Template file signatures containig the "signature96t0879g09870gj0m_" prefix.
    /// </summary>
    public class SimulationReportPartVoltageProbes : SimulationReportPartBase
    {
        /// <summary>
        /// Plain HTML comments that delimit the whole section; these are the markers Insert passes
        /// to ExtractSignedPart.
        /// </summary>
        public const string InReportSignatureBlockStart = "<!--Voltage/Current probes block start-->";
        public const string InReportSignatureBlockEnd = "<!--Voltage/Current probes block end-->";

        public const string InReportSignatureTableLine1Start = "<!--signature96t0879g09870gj0m_ReportSignature_VoltageProbe1_TableLineStart-->";
        public const string InReportSignatureTableLine1End = "<!--signature96t0879g09870gj0m_ReportSignature_VoltageProbe1_TableLineEnd-->";
        public const string InReportSignatureTableLine2Start = "<!--signature96t0879g09870gj0m_ReportSignature_VoltageProbe2_TableLineStart-->";
        public const string InReportSignatureTableLine2End = "<!--signature96t0879g09870gj0m_ReportSignature_VoltageProbe2_TableLineEnd-->";
        public const string InReportSignatureImageLineStart = "<!--signature96t0879g09870gj0m_ReportSignature_VoltageProbeImage_Start-->";
        public const string InReportSignatureImageLineEnd = "<!--signature96t0879g09870gj0m_ReportSignature_VoltageProbeImage_End-->";
        public const string InReportSignatureImageDescription = "signature96t0879g09870gj0m_ReportSignature_VoltageProbeImage_ScreenshotDescription";
        public const string InReportSignatureImageUrl = "signature96t0879g09870gj0m_ReportSignature_VoltageProbeImage_ScreenshotSelf";
        public const string InReportSignatureImageTitle = "signature96t0879g09870gj0m_ReportSignature_VoltageProbeImage_ScreenshotName";
        public const string InReportSignatureTableLineSeparatorStart = "<!--signature96t0879g09870gj0m_ReportSignature_VoltageProbeSeparator_TableLineStart-->";
        public const string InReportSignatureTableLineSeparatorEnd = "<!--signature96t0879g09870gj0m_ReportSignature_VoltageProbeSeparator_TableLineEnd-->";
        public const string InReportSignatureVoltageProbePoint = "signature96t0879g09870gj0m_ReportSignature_VoltageProbe_Point";
        public const string InReportSignatureVoltageProbeValue = "signature96t0879g09870gj0m_ReportSignature_VoltageProbe_Value";
        public const string InReportSignatureVoltageProbeDiff = "signature96t0879g09870gj0m_ReportSignature_VoltageProbe_Diff";

        public static bool Insert(
            SimulatorManager simulator, 
            ref string htmlReport, 
            List<SimulationReportMessageVoltageProbe> probeMessages
            )
        {
            if (probeMessages != null)
            {
                var probesCount = probeMessages.Count; //Probes...
            }
            // Runs whatever probeMessages holds, so the section is handled the same way for a
            // null, empty or filled list.
            ReportUtils.ExtractSignedPart(ref htmlReport, InReportSignatureBlockStart, InReportSignatureBlockEnd);
            return true; //Not implemented for a while
        }
        //Makes a replacement of described fields
        private static string CreateTemplateWithReplacments(string originalTemplate, string paramName, string value, string diff)
        {
            // The template argument is not changed, because strings are immutable; replacements go
            // into this local copy, which is returned.
            string htmlReport = originalTemplate;
            // A null argument leaves its token in the row as it is, so a caller can fill only some
            // fields, for example the point and value but no difference.
            if (paramName != null)
                ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureVoltageProbePoint, paramName);
            if (value != null)
                ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureVoltageProbeValue, value);
            if (diff != null)
                ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureVoltageProbeDiff, diff);
            return htmlReport;
        }
    }
}
