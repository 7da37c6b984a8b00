/*
 * Converts the BOM document's enumerations into the matching System BOM file enumerations, with
 * one overload per source type. Each switch falls back to a neutral target value for any source
 * value it does not name, so an unlisted value maps quietly instead of throwing.
 */
using System.ComponentModel;
using Melnotro.ActiveBOM;
using Melnotro.ActiveBOM.Catalog;
using Melnotro.SystemBOM;

namespace Melnotro.BOM.Export.SystemBOM
{
    /// <summary>
    /// Maps the BomDoc's own values to those of the System BOM file.
    /// </summary>
    internal static class Extensions
    {
        public static ViewMode ToSystemBom(BomViewMode viewMode)
        {
            switch (viewMode)
            {
                case BomViewMode.Flat: return ViewMode.Flat;
                case BomViewMode.Consolidated: return ViewMode.Consolidated;
                // Any view mode other than Flat and Consolidated becomes Base.
                default: return ViewMode.Base;
            }
        }

        /// <summary>
        /// Only Descending gives Desc; every other value gives Asc.
        /// </summary>
        public static SortDirection ToSystemBom(ListSortDirection direction) =>
            direction == ListSortDirection.Descending ? SortDirection.Desc : SortDirection.Asc;

        public static IssueLevel ToSystemBom(BomIssueLevel level)
        {
            switch (level)
            {
                case BomIssueLevel.NoReport: return IssueLevel.Clear;
                case BomIssueLevel.Warning: return IssueLevel.Warning;
                case BomIssueLevel.Error: return IssueLevel.Error;
                case BomIssueLevel.FatalError: return IssueLevel.FatalError;
                // Unlisted levels give Undefined, which is kept apart from the Clear that NoReport
                // maps to.
                default: return IssueLevel.Undefined;
            }
        }

        public static LifecycleStatusId ToSystemBom(PartLifecycleStatus status)
        {
            switch (status)
            {
                case PartLifecycleStatus.New: return LifecycleStatusId.New;
                case PartLifecycleStatus.Production: return LifecycleStatusId.Production;
                // NotRecommended and EndOfLife map to the file's abbreviated NRND and EOL members.
                case PartLifecycleStatus.NotRecommended: return LifecycleStatusId.NRND;
                case PartLifecycleStatus.EndOfLife: return LifecycleStatusId.EOL;
                case PartLifecycleStatus.Obsolete: return LifecycleStatusId.Obsolete;
                // Any status not listed above becomes Unknown.
                default: return LifecycleStatusId.Unknown;
            }
        }
    }
}
