using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbTextViewModelTests
    {
        /// <summary>
        /// The classic text panel names the barcode and text kinds as another version of the model
        /// did; what it sets reaches the host text under the names the data object and the new
        /// workflow's rows read.
        /// </summary>
        [Fact]
        public void TextBarcodeAndFontEditsReachTheHostTextUnderTheNamesItsRowsRead()
        {
            typeof(BaseViewModelDependenciesProvider).GetProperty(nameof(BaseViewModelDependenciesProvider.AnalyticsService)).SetValue(null, HostObject.Create<IAnalyticsService>());
            var text = HostObject.Create<IPCB_Text3>(typeof(IPCB_Primitive2));
            var dataObject = PcbViewsNwbTests.DataObjects(new PcbTextDataObject(), TObjectId.eTextObject, text)[0];
            var viewModel = new PcbTextViewModel(HostObject.Create<INavigationPcbService>());
            viewModel.DataObjects = new[] { dataObject };
            viewModel.Initialize();

            viewModel.TextKind = TTextKind.BarCode;
            viewModel.PcbBarCodeKind = PcbBarCodeKind.QrCode;
            Assert.Equal(TBarcodeKind.eBarcodeKind_QRcode, text.GetState_BarCodeKind());
            Assert.Equal(TTextKind.eText_Barcode, text.GetState_TextKind());
            Assert.Equal(PcbBarCodeKind.QRCode, viewModel.PcbBarCodeKind);

            // Linear stores Code39, which the symbology row reads under its own name.
            viewModel.PcbBarCodeKind = PcbBarCodeKind.Linear;
            Assert.Equal(TBarcodeKind.eBarCodeKind_Code39, text.GetState_BarCodeKind());

            viewModel.TextKind = TTextKind.TrueType;
            Assert.True(dataObject.IsTrueTypeFont);
        }
    }
}
