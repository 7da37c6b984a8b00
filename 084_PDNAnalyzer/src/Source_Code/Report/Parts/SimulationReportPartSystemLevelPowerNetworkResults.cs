/*
 * Fills the system-level section of the report template: the overall pass/fail, the total power,
 * an optional diagram, and one line per included network. That section appears once, so its
 * signatures are replaced directly in htmlReport. Only the per-network line is cut out as a
 * template, filled once per network, and the lines are inserted back where the template stood.
 */
using System.Collections.Generic;
using PDNA.DataModel;
using PDNAnalyzer.Source_Code.Report.ReportDataUnits;

namespace PDNAnalyzer.Source_Code.Report.Parts
{
    /// <summary>
    /// System level power network results: whether every network passes, the power drawn, the system diagram
    /// and a pass/fail line per network linked to its details. Template file signatures containig the
    /// "signature96t0879g09870gj0m_" prefix.
    /// </summary>
    public class SimulationReportPartSystemLevelPowerNetworkResults : SimulationReportPartBase
    {
        public const string InReportSignatureBlockStart = "<!--System level power network results block start-->";
        public const string InReportSignatureBlockEnd = "<!--System level power network results block end-->";
        /// <summary>
        /// The pass/fail, total power and diagram signatures are replaced in place, once each.
        /// </summary>
        public const string InReportSignaturePassFail = "signature96t0879g09870gj0m_ReportSignature_SystemLevel_PassFail";
        public const string InReportSignatureTotalPower = "signature96t0879g09870gj0m_ReportSignature_SystemLevel_TotalPower";
        public const string InReportSignatureDiagramPlace = "<!--signature96t0879g09870gj0m_ReportSignature_SystemLevel_DiagramPlace-->";
        public const string InReportSignatureLineStart = "<!--signature96t0879g09870gj0m_ReportSignature_SystemLevel_LineStart-->";
        public const string InReportSignatureLineEnd = "<!--signature96t0879g09870gj0m_ReportSignature_SystemLevel_LineEnd-->";
        /// <summary>
        /// This signature is a prefix of InReportSignatureNetworkPassFail, which is why the line
        /// fill replaces the pass/fail signature first.
        /// </summary>
        public const string InReportSignatureNetwork = "signature96t0879g09870gj0m_ReportSignature_SystemLevel_Network";
        public const string InReportSignatureNetworkPassFail = "signature96t0879g09870gj0m_ReportSignature_SystemLevel_NetworkPassFail";

        /// <summary>
        /// The section is dropped when the report settings leave it out; the diagram is taken only from a main
        /// window that is open.
        /// </summary>
        public static bool Insert(SimulatorManager simulator, List<NetworkModel> networksToInclude, ref string htmlReport)
        {
            // The whole section is cut out; true is returned on every path shown.
            if (!simulator.Report.ReportSettings.NeedSystemLevelResults)
            {
                ReportUtils.ExtractSignedPart(ref htmlReport, InReportSignatureBlockStart, InReportSignatureBlockEnd);
                return true;
            }
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignaturePassFail, GetCommonPassFailText(DataUnitReportSystemLevelPowerNetworkResultsPassFails.GetOverallResult(simulator)));
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureTotalPower, DataUnitReportSystemLevelPowerNetworkResultsTotalPowerConsumption.GetPower(simulator));

            string diagram = "";
            if (simulator.Report.ReportSettings.NeedNetworkTopologyImage && simulator.Report.MainUIViewModel != null)
            {
                // Only the description is used; the name passed to the callback is ignored.
                DataUnitReportSystemLevelPowerNetworkResultsDiagram.GetDiagramm(simulator, (description, name) => diagram = ImageHtml(description));
            }
            // The placeholder is replaced even when no image was made, so the marker never stays
            // in the report.
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureDiagramPlace, diagram);

            int insertLinesPoint;
            // insertLinesPoint records where the line template stood, and all filled lines go
            // there.
            string lineTemplate = ReportUtils.ExtractSignedPart(ref htmlReport, InReportSignatureLineStart, InReportSignatureLineEnd, out insertLinesPoint);
            string lines = "";
            // Which networks are reported, and in what order, is decided by
            // AddPassFailResultsForAllNetworks. Replacing the network signature first would also
            // hit the start of the "NetworkPassFail" signature, leaving "PassFail" text behind, so
            // the pass/fail value must be replaced before the name.
            DataUnitReportSystemLevelPowerNetworkResultsPassFails.AddPassFailResultsForAllNetworks(simulator, networksToInclude,
                (network, passFail) => lines += lineTemplate.Replace(InReportSignatureNetworkPassFail, passFail).Replace(InReportSignatureNetwork, network));
            // If no line was produced, an empty string is inserted and the section has no network
            // lines.
            htmlReport = htmlReport.Insert(insertLinesPoint, lines);
            return true;
        }
    }
}
