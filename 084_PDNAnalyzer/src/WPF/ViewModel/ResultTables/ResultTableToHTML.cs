/*
 * Renders a ResultTable as an HTML table by filling string templates whose slots are placeholder
 * tokens with one shared prefix. ConvertToHTML picks the simple or sortable template and fills in
 * the table ID and header. It then cuts the row template out from between the content start and
 * end tokens, fills one copy per table line and inserts the rows where the template was.
 * PrepareLine fills one header or content line the same way, repeating the cell template once for
 * each cell after the first. InsertIntoReport places the table ID and the finished HTML into a
 * larger report string at that report's own tokens.
 */
using PDNAnalyzer.Source_Code.Report;
using System;
using System.Collections.Generic;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    public static class ResultTableToHTML
    {
        /// <summary>
        /// Chooses the template; the two templates differ only in the table's CSS class,
        /// tablesorter for Sortered and simpletable for Simple.
        /// </summary>
        public enum TemplateType
        {
            Simple,
            Sortered
        }

        /// <summary>
        /// Label put before the table when a name is given; the name replaces the TableName token.
        /// </summary>
        public const string TableNameLabelTemplate = "<left><b> signature96t0879g09870gj0m_commonTableTemplate_TableName:</left></b>" + LinesDividor;

        /// <summary>
        /// Each Start/End token pair brackets a fragment that is repeated: header cells, content
        /// rows and content cells. The first column is written on its own, in bold.
        /// </summary>
        public const string SorteredTableTemplate =
             "<table id='signature96t0879g09870gj0m_commonTableTemplate_TableID' class='tablesorter'>" +
            "\r\n    <thead>" +
            "\r\n       <th><b>signature96t0879g09870gj0m_commonTableTemplate_HeaderFirstCollumnData</b></th>" +
            "\r\n       signature96t0879g09870gj0m_commonTableTemplate_HeaderOtherCollumnsStart       <th><b>signature96t0879g09870gj0m_commonTableTemplate_HeaderOtherCollumnsData</b></th>" +
            "\r\n       signature96t0879g09870gj0m_commonTableTemplate_HeaderOtherCollumnsEnd   </thead>" +
            "\r\n   signature96t0879g09870gj0m_commonTableTemplate_ContentStart   <tr>" +
            "\r\n       <td><b>signature96t0879g09870gj0m_commonTableTemplate_ContentFirstCollumnData</b></td>" +
            "\r\n       signature96t0879g09870gj0m_commonTableTemplate_ContentOtherCollumnsStart       <td>signature96t0879g09870gj0m_commonTableTemplate_ContentOtherCollumnsData</td>" +
            "\r\n       signature96t0879g09870gj0m_commonTableTemplate_ContentOtherCollumnsEnd   </tr>" +
            "\r\n   signature96t0879g09870gj0m_commonTableTemplate_ContentEnd</table>" + LinesDividor + "\r\n";

        public const string SimpleTableTemplate =
             "<table id='signature96t0879g09870gj0m_commonTableTemplate_TableID' class='simpletable'>" +
            "\r\n    <thead>" +
            "\r\n       <th><b>signature96t0879g09870gj0m_commonTableTemplate_HeaderFirstCollumnData</b></th>" +
            "\r\n       signature96t0879g09870gj0m_commonTableTemplate_HeaderOtherCollumnsStart       <th><b>signature96t0879g09870gj0m_commonTableTemplate_HeaderOtherCollumnsData</b></th>" +
            "\r\n       signature96t0879g09870gj0m_commonTableTemplate_HeaderOtherCollumnsEnd   </thead>" +
            "\r\n   signature96t0879g09870gj0m_commonTableTemplate_ContentStart   <tr>" +
            "\r\n       <td><b>signature96t0879g09870gj0m_commonTableTemplate_ContentFirstCollumnData</b></td>" +
            "\r\n       signature96t0879g09870gj0m_commonTableTemplate_ContentOtherCollumnsStart       <td>signature96t0879g09870gj0m_commonTableTemplate_ContentOtherCollumnsData</td>" +
            "\r\n       signature96t0879g09870gj0m_commonTableTemplate_ContentOtherCollumnsEnd   </tr>" +
            "\r\n   signature96t0879g09870gj0m_commonTableTemplate_ContentEnd</table>" + LinesDividor + "\r\n";


        /// <summary>
        /// Maps each TemplateType to its template. ConvertToHTML indexes it directly, so a new enum
        /// value needs an entry here.
        /// </summary>
        private static Dictionary<TemplateType, string> templates = new Dictionary<TemplateType, string>()
        {
            {TemplateType.Simple, SimpleTableTemplate},
            {TemplateType.Sortered, SorteredTableTemplate}
        };


        /// <summary>
        /// Joins lines inside a cell and follows each table and name label.
        /// </summary>
        private const string LinesDividor = "<br/>";
        private const string SignatureCommonPrefix = "signature96t0879g09870gj0m_commonTableTemplate_";
                
        private const string SignatureTableID = SignatureCommonPrefix + "TableID";
        private const string SignatureTableName = SignatureCommonPrefix + "TableName";
        private const string SignatureHeaderFirstCollumnData = SignatureCommonPrefix + "HeaderFirstCollumnData";
        private const string SignatureHeaderOtherCollumnsStart = SignatureCommonPrefix + "HeaderOtherCollumnsStart";
        private const string SignatureHeaderOtherCollumnsData = SignatureCommonPrefix + "HeaderOtherCollumnsData";
        private const string SignatureHeaderOtherCollumnsEnd = SignatureCommonPrefix + "HeaderOtherCollumnsEnd";
        private const string SignatureContentStart = SignatureCommonPrefix + "ContentStart";
        private const string SignatureContentEnd = SignatureCommonPrefix + "ContentEnd";
        private const string SignatureContentFirstCollumnData = SignatureCommonPrefix + "ContentFirstCollumnData";
        private const string SignatureContentOtherCollumnsStart = SignatureCommonPrefix + "ContentOtherCollumnsStart";
        private const string SignatureContentOtherCollumnsData = SignatureCommonPrefix + "ContentOtherCollumnsData";
        private const string SignatureContentOtherCollumnsEnd = SignatureCommonPrefix + "ContentOtherCollumnsEnd";


        /// <summary>
        /// Returns an empty string for a null table or one with no content, so a caller can still
        /// substitute the result into a report.
        /// </summary>
        private static string ConvertToHTML(this ResultTable table, string tableName, TemplateType templateType)
        {
            if (table == null)
                return "";

            if (table.HaveContent == false)
                return "";

            string convertedTable = templates[templateType];

            if (string.IsNullOrEmpty(tableName) == false)
                convertedTable = TableNameLabelTemplate.Replace(SignatureTableName, tableName) + convertedTable;

            // Tokens outside the row fragment are replaced before the fragment is cut out; tokens
            // inside it are filled once per line below.
            convertedTable = convertedTable.Replace(SignatureTableID, table.TableID);
            convertedTable = PrepareLine(table.Header, convertedTable, SignatureHeaderFirstCollumnData, SignatureHeaderOtherCollumnsStart, SignatureHeaderOtherCollumnsData, SignatureHeaderOtherCollumnsEnd);

            int contentPos;
            // ExtractSignedPart takes the fragment between the content tokens out of
            // convertedTable and gives its position in contentPos. The marker tokens are then
            // stripped from the extracted copy so they never reach the output.
            string contentTemplate = ReportUtils.ExtractSignedPart(ref convertedTable, SignatureContentStart, SignatureContentEnd, out contentPos);
            
            contentTemplate = contentTemplate.Replace(SignatureContentStart, "");
            contentTemplate = contentTemplate.Replace(SignatureContentEnd, "");
            
            // With no lines the rows string stays empty and the table keeps only its header.
            string table_fulfiled_lines = "";
            foreach (ResultTable.Line line in table.Lines)
                table_fulfiled_lines += PrepareLine(line, contentTemplate, SignatureContentFirstCollumnData, SignatureContentOtherCollumnsStart, SignatureContentOtherCollumnsData, SignatureContentOtherCollumnsEnd);
            
            convertedTable = convertedTable.Insert(contentPos, table_fulfiled_lines);
            return convertedTable;
        }

        private static string PrepareLine(ResultTable.Line line, string lineTemplate, string signatureFirstCollumnData, string signatureOtherCollumnsStart, string signatureOtherCollumnsData, string signatureOtherCollumnsEnd)
        {
            string preparingTemplate = lineTemplate;
            // The first cell fills the bold first-column slot. Cells[0] must exist, so every line
            // needs at least one cell.
            preparingTemplate = preparingTemplate.Replace(signatureFirstCollumnData, line.Cells[0].GetFullTaggedStr(LinesDividor, ResultTable.FormatingContext.HTML));

            int linePos;
            string lineStringTemplate = ReportUtils.ExtractSignedPart(ref preparingTemplate, signatureOtherCollumnsStart, signatureOtherCollumnsEnd, out linePos);
            lineStringTemplate = lineStringTemplate.Replace(signatureOtherCollumnsStart, "");
            lineStringTemplate = lineStringTemplate.Replace(signatureOtherCollumnsEnd, "");

            string lineString = "";
            // Each cell from index 1 on gets its own copy of the cell template. A line of 3 cells
            // yields two copies, and a one-cell line yields none.
            for (int cellIndex = 1; cellIndex < line.Cells.Count; cellIndex++)
                lineString += lineStringTemplate.Replace(signatureOtherCollumnsData, line.Cells[cellIndex].GetFullTaggedStr(LinesDividor, ResultTable.FormatingContext.HTML));

            // The cells go back at the position the cell template was cut from, after the first
            // column and before the line's closing tag.
            preparingTemplate = preparingTemplate.Insert(linePos, lineString);

            return preparingTemplate;
        }


        /// <summary>
        /// The ID token is replaced before the table token. A table with no content puts an empty
        /// string at the table's place.
        /// </summary>
        public static void InsertIntoReport(this ResultTable table, ref string report,
            string tableName, string signatureTableID, string signatureTablePlace, TemplateType templateType)
        {
            ReportUtils.ReplaceSignature(ref report, signatureTableID, table.TableID);
            string convertedTable = table.ConvertToHTML(tableName, templateType);
            ReportUtils.ReplaceSignature(ref report, signatureTablePlace, convertedTable);
        }
    }
}
