/*
 * Quick report data as an indexed list of column headers and an indexed list of rows.
 */
using System.Collections.Generic;

namespace Melnotro.VariantManager.Contracts.DataModel.Primitives.Reporting
{
    public interface IQuickReportSource
    {
        IReadOnlyList<IQuickReportHeaderInfo> HeaderInfos { get; }
        IReadOnlyList<IQuickReportItemInfo> ItemInfos { get; }
    }
}
