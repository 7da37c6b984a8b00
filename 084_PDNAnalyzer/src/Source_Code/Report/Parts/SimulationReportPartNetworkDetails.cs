/*
 * Fills the network details section of the HTML report template with one copy of the template's
 * network block for each included network. Insert either cuts the whole section out, or cuts out
 * the network block and fills a fresh copy of it for each network. Each copy gets the name,
 * pass/fail, power, an optional diagram and the result tables, and the copies are concatenated.
 * InsertTable fills or clears one table placeholder inside a copy. The concatenated HTML goes back
 * where the block was cut from, so the block must be extracted before any copy is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PDNA.DataModel;
using PDNAnalyzer.Source_Code.Report.ReportDataUnits;
using PDNAnalyzer.WPF.ViewModel.ResultTables;

namespace PDNAnalyzer.Source_Code.Report.Parts
{
    /// <summary>
    /// Network details: for each network reported, whether it passes, the power it draws, its diagram and its
    /// result tables. Template file signatures containig the "signature96t0879g09870gj0m_" prefix.
    /// </summary>
    public class SimulationReportPartNetworkDetails : SimulationReportPartBase
    {
        /// <summary>
        /// These markers bound the whole section and are used only to remove it when the settings
        /// leave it out.
        /// </summary>
        public const string InReportSignatureBlockStart = "<!--Network details block start-->";
        public const string InReportSignatureBlockEnd = "<!--Network details block end-->";
        /// <summary>
        /// These markers bound the per-network template that is cut out and repeated once per
        /// network.
        /// </summary>
        public const string InReportSignatureNetworkStart = "<!--signature96t0879g09870gj0m_ReportSignature_NetworkDetails_NetworkStart-->";
        public const string InReportSignatureNetworkEnd = "<!--signature96t0879g09870gj0m_ReportSignature_NetworkDetails_NetworkEnd-->";
        /// <summary>
        /// The name, pass/fail and power signatures are bare text, not HTML comments, and are
        /// replaced by the values themselves.
        /// </summary>
        public const string InReportSignatureName = "signature96t0879g09870gj0m_ReportSignature_NetworkDetails_Name";
        public const string InReportSignaturePassFail = "signature96t0879g09870gj0m_ReportSignature_NetworkDetails_PassFail";
        public const string InReportSignaturePower = "signature96t0879g09870gj0m_ReportSignature_NetworkDetails_Power";
        public const string InReportSignatureDiagramPlace = "<!--signature96t0879g09870gj0m_ReportSignature_NetworkDetails_DiagramPlace-->";
        /// <summary>
        /// Table placeholders and table ID signatures are this prefix plus a table key; see
        /// InsertTable.
        /// </summary>
        private const string TableSignaturePrefix = "signature96t0879g09870gj0m_ReportSignature_NetworkDetails_";

        /// <summary>
        /// The section is dropped when the report settings leave it out. The worst margins are always shown, the
        /// other tables only with the detailed analysis results; a network's block is the template's network
        /// block signed with the network's ID, so links to the network find it.
        /// </summary>
        public static bool Insert(SimulatorManager simulator, List<NetworkModel> networksToInclude, ref string htmlReport)
        {
            SimulationReportSettings settings = simulator.Report.ReportSettings;
            if (!settings.NeedNetworkResults)
            {
                // Insert returns true on every path shown, including this one where the section is
                // removed.
                ReportUtils.ExtractSignedPart(ref htmlReport, InReportSignatureBlockStart, InReportSignatureBlockEnd);
                return true;
            }

            int insertPoint;
            // The template no longer appears in htmlReport after this, and insertPoint records
            // where it stood, which is where all filled copies go.
            string networkTemplate = ReportUtils.ExtractSignedPart(ref htmlReport, InReportSignatureNetworkStart, InReportSignatureNetworkEnd, out insertPoint);
            string networksHtml = "";
            // Output follows the order of simulator.Networks, not of networksToInclude; a network
            // in the list but not in the simulator is skipped.
            foreach (NetworkModel network in simulator.Networks.Where(networksToInclude.Contains))
            {
                // Strings are immutable, so every network starts from the untouched template.
                string html = networkTemplate;
                HyperlinksHelper.SignNetworkInNetworkDetails(ref html, network);
                ReportUtils.ReplaceSignature(ref html, InReportSignatureName, network.Name);
                ReportUtils.ReplaceSignature(ref html, InReportSignaturePassFail, GetCommonPassFailText(DataUnitReportNetworkDetailsPassFails.GetOverallResult(simulator, network)));
                ReportUtils.ReplaceSignature(ref html, InReportSignaturePower, DataUnitReportNetworkDetailsPowerConsumption.GetPower(simulator, network));

                string diagram = "";
                // When the image is not wanted or no main UI view model exists, the placeholder is
                // still replaced, by an empty string, so no marker is left behind.
                if (settings.NeedNetworkTopologyImage && simulator.Report.MainUIViewModel != null)
                {
                    // The callback stores the image HTML; if GetDiagramm never calls it, diagram
                    // stays empty.
                    DataUnitReportNetworkDetailsDiagramm.GetDiagramm(simulator, network, description => diagram = ImageHtml(description));
                }
                ReportUtils.ReplaceSignature(ref html, InReportSignatureDiagramPlace, diagram);

                // The network ID is appended to each table key, so the same table gets a distinct
                // ID in every network's block.
                string id = ReportUtils.GetNetworkStringID(network);
                // Worst margins are always built, whatever the detail setting.
                InsertTable(ref html, "WorstMargins", id, "Worst Margins", tableId => new ResultTableNetworkDetailsWorstMargins(simulator, network, tableId), true);
                // This single flag decides every table below; each is either built or has its
                // placeholder cleared.
                bool details = settings.NeedDetailedAnalysisResults;
                InsertTable(ref html, "ListOfViolations", id, "List of Violations", tableId => new ResultTableNetworkDetailsListOfViolations(simulator, network, tableId), details);
                InsertTable(ref html, "VoltageSourcePerformanceSummary", id, "Voltage Source Performance Summary",
                    tableId => new ResultTableNetworkDetailsVoltageSourcePerformanceSummary(simulator, network, tableId), details);
                InsertTable(ref html, "VoltageSourcePinVoltageCurrentDetails", id, "Voltage Source Pin Voltage / Current Details",
                    tableId => new ResultTableNetworkDetailsVoltageSourcePinVoltageCurrentDetails(simulator, network, tableId), details);
                InsertTable(ref html, "LoadPerformanceSummary", id, "Load Performance Summary",
                    tableId => new ResultTableNetworkDetailsLoadPerformanceSummary(simulator, network, tableId), details);
                InsertTable(ref html, "LoadPinVoltageCurrentDetails", id, "Load Pin Voltage / Current Details",
                    tableId => new ResultTableNetworkDetailsLoadPinVoltageCurrentDetails(simulator, network, tableId), details);
                InsertTable(ref html, "SeriesElementPerformanceSummary", id, "Series Element Performance Summary",
                    tableId => new ResultTableNetworkDetailsSeriesElementPerformanceSummary(simulator, network, tableId), details);
                InsertTable(ref html, "SeriesElementPinVoltageCurrentDetails", id, "Series Element Pin Voltage / Current Details",
                    tableId => new ResultTableNetworkDetailsSeriesElementPinVoltageCurrentDetails(simulator, network, tableId), details);
                InsertTable(ref html, "FailedViaSummary", id, "Failed Via Summary", tableId => new ResultTableNetworkDetailsFailedViaSummary(simulator, network, tableId), details);
                InsertTable(ref html, "ExcessiveNonViaCurrentDensity", id, "Excessive Non-Via Current Density",
                    tableId => new ResultTableNetworkDetailsExcessiveNonViaCurrentDensity(simulator, network, tableId), details);
                InsertTable(ref html, "ComponentDefinitionSummary", id, "Component Definition Summary",
                    tableId => new ResultTableNetworkDetailsComponentDefinitionSummary(simulator, network, tableId), details);
                networksHtml += html;
            }
            // With no included networks an empty string is inserted, leaving the section without
            // network blocks.
            htmlReport = htmlReport.Insert(insertPoint, networksHtml);
            return true;
        }

        /// <summary>
        /// A table left out clears its place and is not built.
        /// </summary>
        private static void InsertTable(ref string html, string key, string id, string name, Func<string, ResultTable> create, bool included)
        {
            // For example, the key "FailedViaSummary" gives "<!--" + prefix +
            // "FailedViaSummary_TablePlace-->".
            string place = "<!--" + TableSignaturePrefix + key + "_TablePlace-->";
            if (!included)
            {
                // Clearing the placeholder keeps the marker out of the report.
                ReportUtils.ReplaceSignature(ref html, place, "");
                return;
            }
            // create runs only here, so an excluded table is never computed; the table's ID is key
            // plus network ID, such as "WorstMargins" followed by the ID.
            create(key + id).InsertIntoReport(ref html, name, TableSignaturePrefix + key + "_TableID", place, ResultTableToHTML.TemplateType.Sortered);
        }
    }
}
