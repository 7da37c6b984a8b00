/*
 * Checks that the symbol view model spreads each edit over every selected symbol data object and
 * reads the shared value back. It also checks what the view model shows when nothing is selected.
 * SchClassicViewModelsTests.DataObject returns a data object together with the symbol behind it,
 * so the asserts can read the symbol's own state.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Rt_Schematic;
using Xunit;

namespace InteractiveProperties.Tests
{
    /// <summary>115's IEEE symbol view model over 114's symbol data object.</summary>
    [Collection("SCH")]
    public class SchSymbolViewModelTests
    {
        [Fact]
        public void ASelectedIeeeSymbolReachesItsDataObjectAndAnEditReachesEverySelectedSymbol()
        {
            // The out symbol is the object the data object wraps, so asserting on it shows an edit
            // reached the symbol itself and not just the view model.
            var first = SchClassicViewModelsTests.DataObject<ISch_Symbol>(TObjectId.eSymbol, false, out var firstSymbol);
            var second = SchClassicViewModelsTests.DataObject<ISch_Symbol>(TObjectId.eSymbol, false, out var secondSymbol);
            Assert.IsType<SchSymbolDataObject>(first);
            var viewModel = new SchSymbolViewModel();
            ((IViewModel)viewModel).DataObjects = new[] { first, second };

            // Each set writes to both selected symbols; the asserts below sample across the two
            // symbols rather than checking every pair.
            viewModel.Symbol = TIeeeSymbol.eClock;
            viewModel.Rotation = TRotationBy90.eRotate90;
            viewModel.ScaleFactor = 20;
            viewModel.LineWidth = TSize.eMedium;

            Assert.Equal(TIeeeSymbol.eClock, firstSymbol.GetState_Symbol());
            Assert.Equal(TIeeeSymbol.eClock, secondSymbol.GetState_Symbol());
            Assert.Equal(TRotationBy90.eRotate90, secondSymbol.GetState_Orientation());
            Assert.Equal(20, firstSymbol.GetState_ScaleFactor());
            Assert.Equal(TSize.eMedium, secondSymbol.GetState_LineWidth());
            Assert.Equal(TIeeeSymbol.eClock, viewModel.Symbol);
            // ScaleFactor is nullable, hence the cast; reading 20 back means both symbols agree on
            // it.
            Assert.Equal(20, (int)viewModel.ScaleFactor);
        }

        [Fact]
        public void WithNothingSelectedTheSymbolReadsNoSymbolAndTheSizeBlank()
        {
            var viewModel = new SchSymbolViewModel();

            // With no data objects the getters fall back to defaults: eNoSymbol, eRotate0 and a
            // null scale factor.
            Assert.Equal(TIeeeSymbol.eNoSymbol, viewModel.Symbol);
            Assert.Equal(TRotationBy90.eRotate0, viewModel.Rotation);
            Assert.Null(viewModel.ScaleFactor);
        }
    }
}
