/*
 * Tracks which column sources are hidden and offers one toggle view model for each source found in
 * the columns. Each ColumnSourcedBasedFilter reads and writes its visibility through its owning
 * ColumnsFilter, which holds the shared hidden set and raises Changed so views can filter their
 * columns again with Accepts. NotifyColumnsChanged needs calling after the column set changes, so
 * the toggle list follows the sources now present.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melnotro.BOM.Common.UI.Utils;
using DevExpress.Mvvm;

namespace Melnotro.BOM.Common.UI.Columns
{
    public class ColumnsFilter
    {
        /// <summary>
        /// Holds only hidden sources, so a source not seen before counts as shown.
        /// </summary>
        private readonly HashSet<BomColumnSource> hiddenSources;
        private readonly SourcedCollection<ColumnSourcedBasedFilter> sourceBasedFilters;
        public ColumnsFilter(Func<IEnumerable<IColumnViewModel>> getColumns)
        {
            this.hiddenSources = new HashSet<BomColumnSource>();
            // getColumns is called inside the lambda, so the columns are read each time the
            // collection invokes it rather than once here.
            this.sourceBasedFilters = new SourcedCollection<ColumnSourcedBasedFilter>(() => ColumnSourcedBasedFilter.CreateFor(this, getColumns()));
        }

        public bool GetShowColumns(BomColumnSource columnType)
        {
            return !hiddenSources.Contains(columnType);
        }

        public void SetShowColumns(BomColumnSource columnType, bool value)
        {
            // Returns without raising Changed when nothing would change; for example, showing a
            // source that is not hidden gives Contains false, and !true is also false.
            if (hiddenSources.Contains(columnType) == !value)
            {
                return;
            }
            if (value)
            {
                hiddenSources.Remove(columnType);
            }
            else
            {
                hiddenSources.Add(columnType);
            }
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        public ReadOnlyObservableCollection<ColumnSourcedBasedFilter> SourceBasedFilters => this.sourceBasedFilters.AsReadonly;

        public event EventHandler Changed;

        public bool Accepts(IColumnViewModel column)
        {
            var columnType = column.Source;
            return !hiddenSources.Contains(columnType);
        }

        public void NotifyColumnsChanged()
        {
            this.sourceBasedFilters.Update(true);
            this.Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ColumnSourcedBasedFilter : ViewModelBase
    {
        public static IEnumerable<ColumnSourcedBasedFilter> CreateFor(ColumnsFilter target, IEnumerable<IColumnViewModel> columns)
        {
            // Builds one filter for each distinct source and leaves out Import, so sources A, A,
            // Import, B give filters for A and B.
            return columns.Select(c => c.Source)
                .Distinct()
                .Except(new[] { BomColumnSource.Import })
                .Select(s => new ColumnSourcedBasedFilter(target, s));
        }

        public ColumnSourcedBasedFilter(ColumnsFilter owner, BomColumnSource columnSource)
        {
            this.Owner = owner;
            this.ColumnSource = columnSource;
            this.Comment = string.Format("{0} parameters", this.ColumnSource);
        }

        public ColumnsFilter Owner { get; }

        public BomColumnSource ColumnSource { get; }

        public string Comment { get; }

        public bool DisplayColumns
        {
            get { return Owner.GetShowColumns(this.ColumnSource); }
            set { Owner.SetShowColumns(this.ColumnSource, value); }
        }
    }
}
