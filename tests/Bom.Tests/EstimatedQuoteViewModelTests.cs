/*
 * Tests how EstimatedQuoteViewModel prices a quote for a typed board count and sizes its breakdown
 * bars. Each cost item costs its fixed cost plus its unit cost times the board count. The bar
 * widths share the width given to NotifySizeChanged in proportion to cost.
 */
using System.Linq;
using Interop;
using Melnotro.Altimade.Contracts.Model;
using Melnotro.Altimade.UI.ViewModels;
using Xunit;

namespace Bom.Tests
{
    public class EstimatedQuoteViewModelTests
    {
        private static IQuoteCostItem Cost(string name, double fixedCost, double unitCost)
        {
            var item = HostObject.Create<IQuoteCostItem>();
            HostObject.Answer(item, "Name", name);
            HostObject.Answer(item, "FixedCost", fixedCost);
            HostObject.Answer(item, "UnitCost", unitCost);
            return item;
        }

        private static EstimatedQuoteViewModel Quote()
        {
            var quote = HostObject.Create<IEstimatedQuote>();
            // Fabrication costs 100 plus 2 per board, and Components cost 8 per board.
            HostObject.Answer(quote, "CostItems", new[] { Cost("Fabrication", 100, 2), Cost("Components", 0, 8) });
            var viewModel = new EstimatedQuoteViewModel(quote);
            // Initialize must run before BoardCount is set.
            viewModel.Initialize();
            return viewModel;
        }

        [Fact]
        public void BoardCountPricesTheBreakdownAndSharesTheChartWidth()
        {
            var viewModel = Quote();
            var changes = 0;
            viewModel.BreakdownItemsChanged += (s, e) => changes++;

            // For 10 boards Fabrication is 100 + 2·10 = 120 and Components 8·10 = 80, a total of
            // 200, or 20 per board.
            viewModel.BoardCount = "10";
            // With 200 units of width and a total of 200, each bar gets 200·cost/200, so the
            // widths are 120 and 80. This is the second BreakdownItemsChanged.
            viewModel.NotifySizeChanged(200);

            Assert.Equal((200.0, 20.0), (viewModel.TotalCost, viewModel.CostPerBoard));
            Assert.Equal(new[] { 120.0, 80.0 }, viewModel.BreakdownItems.Select(i => i.Value));
            Assert.Equal(new[] { 120.0, 80.0 }, viewModel.BreakdownItems.Select(i => i.Width));
            Assert.Equal(2, changes);
        }

        [Theory]
        [InlineData("")]
        [InlineData("0")]
        public void BoardCountThatIsNoPositiveNumberKeepsTheLastQuote(string text)
        {
            var viewModel = Quote();
            // For 5 boards the total is 100 + 10 + 40 = 150, or 30 per board. An empty or zero
            // count must leave that result in place.
            viewModel.BoardCount = "5";

            viewModel.BoardCount = text;

            Assert.Equal(30.0, viewModel.CostPerBoard);
        }
    }
}
