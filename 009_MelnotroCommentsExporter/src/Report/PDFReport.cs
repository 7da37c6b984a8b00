/*
 * Lists the report's image placements, left or top, and the kinds of table column it can show.
 */
namespace Melnotro.Comments.Exporter.Report
{
    public enum ImageLayout
    {
        Left,
        Top
    };

    public enum ReportTableColumnKind
    {
        ID,
        Author,
        Published,
        Comment,
        Assignee,
        Status
    };
}
