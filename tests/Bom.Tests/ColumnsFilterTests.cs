/*
 * Tests ColumnsFilter, which hides columns by their BomColumnSource and offers one source-based
 * filter per source found in the columns it is given. The delegate passed in supplies the current
 * columns. NotifyColumnsChanged makes the filter read them again.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.BOM.Common.UI.Columns;
using Xunit;

namespace Bom.Tests
{
    public class ColumnsFilterTests
    {
        /// <summary>
        /// A minimal column that carries only its source.
        /// </summary>
        private sealed class Column : IColumnViewModel
        {
            public Column(BomColumnSource source) => Source = source;

            public BomColumnSource Source { get; }
        }

        [Fact]
        public void HidingASourceFiltersItsColumnsAndTellsListenersOnce()
        {
            var filter = new ColumnsFilter(() => new IColumnViewModel[0]);
            var changes = 0;
            filter.Changed += (s, e) => changes++;

            filter.SetShowColumns(BomColumnSource.Supplier, false);
            // Hiding the same source a second time changes nothing, so Changed must fire just
            // once.
            filter.SetShowColumns(BomColumnSource.Supplier, false);

            Assert.False(filter.Accepts(new Column(BomColumnSource.Supplier)));
            Assert.True(filter.Accepts(new Column(BomColumnSource.Design)));
            Assert.Equal(1, changes);
        }

        [Fact]
        public void SourceFiltersListEachSourceButImportAndFollowTheColumns()
        {
            // Two Design columns must give one filter, and the Import column must give none.
            var columns = new List<IColumnViewModel> { new Column(BomColumnSource.Design), new Column(BomColumnSource.Design), new Column(BomColumnSource.Import) };
            var filter = new ColumnsFilter(() => columns);

            var design = Assert.Single(filter.SourceBasedFilters);
            Assert.Equal("Design parameters", design.Comment);
            // The filter's DisplayColumns writes through to the hide state queried by
            // GetShowColumns.
            design.DisplayColumns = false;
            Assert.False(filter.GetShowColumns(BomColumnSource.Design));

            columns.Add(new Column(BomColumnSource.Supplier));
            // The filter list is rebuilt only after this notification.
            filter.NotifyColumnsChanged();

            Assert.Equal(new[] { "Design", "Supplier" }, filter.SourceBasedFilters.Select(f => f.ColumnSource.ToString()));
            // The rebuilt Design filter keeps the hidden state set before the rebuild.
            Assert.False(filter.SourceBasedFilters[0].DisplayColumns);
        }
    }
}
