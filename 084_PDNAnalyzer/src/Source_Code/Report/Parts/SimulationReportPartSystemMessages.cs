/*
 * Fills or removes the simulation messages section of the HTML report template. When there are no
 * messages, or the report settings turn them off, the whole section between its block markers is
 * extracted from the report. Otherwise the row template between the table-line markers is taken
 * out and one copy per message is filled with that message's caption and body. The filled copies
 * are then inserted where the template row stood.
 */
using System.Collections.Generic;

namespace PDNAnalyzer.Source_Code.Report.Parts
{
    /// <summary>
    /// System messages (warnings / errors). Section. Template file signatures containig the "signature96t0879g09870gj0m_" prefix.
    /// 
    /// </summary>
    public class SimulationReportPartSystemMessages : SimulationReportPartBase
    {
        public const string InReportSignatureBlockStart = "<!--Simulation Messages block start-->";
        public const string InReportSignatureBlockEnd = "<!--Simulation Messages block end-->";

        /// <summary>
        /// Row markers are HTML comments, so they stay invisible if left in the page; the Type and
        /// Text tokens are bare and are replaced inside each copied row.
        /// </summary>
        public const string InReportSignatureTableLineStart = "<!--signature96t0879g09870gj0m_ReportSignature_SimulationMessages_TableLineStart-->";
        public const string InReportSignatureTableLineEnd = "<!--signature96t0879g09870gj0m_ReportSignature_SimulationMessages_TableLineEnd-->";
        public const string InReportSignatureType = "signature96t0879g09870gj0m_ReportSignature_SimulationMessages_Type";
        public const string InReportSignatureText = "signature96t0879g09870gj0m_ReportSignature_SimulationMessages_Text";

        public static bool Insert(SimulatorManager simulator, ref string htmlReport, List<Messages.SimulationReportMessageSystem> systemMessages)
        {
            // A null list and an empty list are treated alike.
            if (systemMessages == null || systemMessages.Count == 0 ||
                !simulator.Report.ReportSettings.NeedSimulationMessages)
            {
                ReportUtils.ExtractSignedPart(ref htmlReport, InReportSignatureBlockStart, InReportSignatureBlockEnd);
                return true; //No errors
            }
            //Something's... The block has to be filled
            int insertLinesPoint;
            var tableLine = ReportUtils.ExtractSignedPart(ref htmlReport, InReportSignatureTableLineStart, InReportSignatureTableLineEnd, out insertLinesPoint, false);
            string toInsert = "";
            // Rows are appended in list order, so two messages give two filled copies of the row,
            // with the first message on top.
            foreach (var message in systemMessages)
            {
                toInsert += CreateTemplateWithReplacments(
                                        tableLine, 
                                        message.GetMsgCaption(),
                                        message.GetMsgBody()
                    );
            }
            // The filled rows go in at the offset where the row template was extracted, so they
            // take the template's place in the table.
            htmlReport = htmlReport.Insert(insertLinesPoint, toInsert);
            return true;
        }
        //Makes a replacement of described fields
        private static string CreateTemplateWithReplacments(string originalTemplate, string type, string text)
        {
            string htmlReport = originalTemplate;
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureType, type);
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureText, text);
            return htmlReport;
        }
    }
}
