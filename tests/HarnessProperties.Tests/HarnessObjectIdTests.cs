using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Interop;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;
using Xunit;

namespace HarnessProperties.Tests
{
    public partial class HarnessPropertyProviderTests
    {
        /// <summary>The host names a harness primitive's kind; the harness data objects give it as a number: the two must meet.</summary>
        [Fact]
        public void ASelectedHarnessBundleAndHarnessPinReachTheirDataObjects()
        {
            var provider = Provider();

            Assert.IsType<SchHarnessBundleDataObject>(provider.CreateDataObjectFromExternalObject(Primitive<ISch_HarnessBundle>((int)TObjectId.eHarnessBundle)));
            Assert.IsType<SchHarnessPinDataObject>(provider.CreateDataObjectFromExternalObject(Primitive<ISch_HarnessPin>((int)TObjectId.eHarnessPin)));
        }

        /// <summary>
        /// Two versions of the splice share object id 83: a splice that is a label with a splice
        /// style, as 057's is, gets the splice data object, a harness splice the harness one; the
        /// splice's panel writes its style back.
        /// </summary>
        [Fact]
        public void ASpliceReachesTheDataObjectOfItsVersionAndItsStyleEditGoesBack()
        {
            var provider = Provider();
            var splice = Primitive<ISch_Splice>(83);
            HostObject.Answer(splice, "GetState_IsEditable", true);
            var harnessSplice = HostObject.Create<ISch_HarnessSplice>(typeof(ISch_Label));
            HostObject.Answer(harnessSplice, "GetState_ObjectId", (TObjectId)83);

            var dataObject = Assert.IsType<SchSpliceDataObject>(provider.CreateDataObjectFromExternalObject(splice));
            var viewModel = new Melnotro.Designer.InteractiveProperties.Providers.Harness.Views.SchSpliceViewModel();
            ((IViewModel)viewModel).DataObjects = new IDataObject[] { dataObject };
            viewModel.Style = TSpliceObjectStyle.eCircle;

            Assert.Equal(TSpliceObjectStyle.eCircle, splice.GetState_Style());
            Assert.IsType<SchHarnessSpliceDataObject>(provider.CreateDataObjectFromExternalObject(harnessSplice));
        }

        /// <summary>A covering's panel reads its designator from the covering.</summary>
        [Fact]
        public void ACoveringReachesItsDataObjectAndShowsItsDesignator()
        {
            var covering = HostObject.Create<ISch_HarnessLayoutCovering>(typeof(ISch_HarnessDesignatorAndCommentOwner), typeof(ISch_ParametrizedGroup));
            HostObject.Answer(covering, "GetState_ObjectId", (TObjectId)104);
            HostObject.Answer(((ISch_HarnessDesignatorAndCommentOwner)covering).GetState_SchDesignator(), "GetState_Text", "CV1");

            var dataObject = Assert.IsType<SchHarnessLayoutCoveringDataObject>(Provider().CreateDataObjectFromExternalObject(covering));

            Assert.Equal("CV1", dataObject.Designator);
        }

        /// <summary>The fields of a covering's panel that its fill style and brush show or hide.</summary>
        private class CoveringPanel : BaseViewModel
        {
            public THarnessBrush Brush { get; set; } = THarnessBrush.eHarnessBrushSolid;

            public string FillStyle
            {
                get => Brush == THarnessBrush.eBrush_Solid ? "Solid" : "Pattern";
                set => Brush = value == "Pattern" ? THarnessBrush.eBrush_Forward : THarnessBrush.eBrush_Solid;
            }

            public bool Transparent { get; set; }
        }

        /// <summary>Transparency belongs to a solid covering: a pattern fill hides it and shows the brush.</summary>
        [Fact]
        public void ACoveringsPatternFillHidesItsTransparencyAndShowsItsBrush()
        {
            var panel = new CoveringPanel();
            panel.AddBehavior(new HarnessLayoutCoveringBehavior(panel));
            var transparent = panel.GetPropertyByName(nameof(CoveringPanel.Transparent));
            var brush = panel.GetPropertyByName(nameof(CoveringPanel.Brush));
            Assert.True(transparent.Visible);
            Assert.False(brush.Visible);

            panel.SetPropertyValue(nameof(CoveringPanel.FillStyle), "Pattern");

            Assert.False(transparent.Visible);
            Assert.True(brush.Visible);
        }
    }
}
