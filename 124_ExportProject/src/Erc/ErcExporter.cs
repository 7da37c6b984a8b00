/*
 * Builds an ERC report from a compiled project. It records the id of each exported document and
 * copies every violation the project holds, with its error level as text and its long description.
 * Violations are read by index from zero up to the project's count, so the report keeps the
 * project's order.
 */
using System.Collections.Generic;
using ExportProject.Project;
using ExportProject.Utils;
using Newtonsoft.Json;

namespace ExportProject.Erc;

public class ErcViolation
{
    [JsonProperty(PropertyName = "level")] public string Level { get; set; }
    [JsonProperty(PropertyName = "description")] public string Description { get; set; }
}

public class ErcReportDocument : DocumentBase
{
    public override string Type => "ERC";

    [JsonProperty(PropertyName = "documentIds")] public List<string> DocumentIds { get; set; } = new List<string>();
    [JsonProperty(PropertyName = "violations")] public List<ErcViolation> Violations { get; set; } = new List<ErcViolation>();
}

/// <summary>
/// The compiled project's electrical rule violations, for the documents exported with it.
/// </summary>
public class ErcExporter
{
    public ErcReportDocument Export(IProject project, List<DocumentDetails> documents)
    {
        var report = new ErcReportDocument();
        // Ids are copied in list order. An empty list gives an empty id list, but violations are
        // still read.
        documents.ForEach(document => report.DocumentIds.Add(document.Id));
        for (int i = 0; i < project.DM_ViolationCount(); i++)
        {
            IViolation violation = project.DM_Violations(i);
            // ToString turns the level value into its text form.
            report.Violations.Add(new ErcViolation { Level = violation.DM_ErrorLevel().ToString(), Description = violation.DM_LongDescriptorString() });
        }
        return report;
    }
}
