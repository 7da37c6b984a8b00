/*
 * Builds a DRC report from the violation markers on a board, keeping each one's rule name and
 * description, tied to the given board document id. The board is fetched through the caller's
 * function by the document's full path. The board iterator is limited to violation objects, walked
 * once to the end and then destroyed.
 */
using System;
using System.Collections.Generic;
using ExportProject.Utils;
using Newtonsoft.Json;
using RT_PCB;
using TObjectId = RT_PCB.TObjectId;
using TObjectSet = RT_PCB.TObjectSet;

namespace ExportProject.Drc;

public class RuleViolation
{
    /// <summary>
    /// Null when the violation has no rule, because the rule lookup is null-conditional.
    /// </summary>
    [JsonProperty(PropertyName = "rule")] public string Rule { get; set; }
    [JsonProperty(PropertyName = "description")] public string Description { get; set; }
}

public class DrcReportDocument : DocumentBase
{
    public override string Type => "DRC";

    [JsonProperty(PropertyName = "boardDocumentId")] public string BoardDocumentId { get; set; }
    [JsonProperty(PropertyName = "violations")] public List<RuleViolation> Violations { get; set; } = new List<RuleViolation>();
}

/// <summary>
/// The design rule violations marked on a board.
/// </summary>
public class DrcExporter
{
    /// <summary>
    /// Null when the board can't be had.
    /// </summary>
    public DrcReportDocument Export(IDocument document, string boardDocumentId, Func<string, IPCB_Board> getBoardFunc)
    {
        IPCB_Board board = getBoardFunc(document.DM_FullPath());
        if (board == null) return null;
        var report = new DrcReportDocument { BoardDocumentId = boardDocumentId };
        IPCB_BoardIterator iterator = board.BoardIterator_Create();
        iterator.AddFilter_ObjectSet(new TObjectSet { TObjectId.eViolationObject });
        for (IPCB_Primitive primitive = iterator.FirstPCBObject(); primitive != null; primitive = iterator.NextPCBObject())
        {
            // The cast relies on the filter above letting only violation objects through.
            var violation = (IPCB_Violation)primitive;
            report.Violations.Add(new RuleViolation { Rule = violation.GetState_Rule()?.GetState_Name(), Description = violation.GetState_Description() });
        }
        // Runs after the loop, which reads from the iterator until it returns null; the iterator
        // is released through the board that made it.
        board.BoardIterator_Destroy(ref iterator);
        return report;
    }
}
