/*
 * Checks the common-value logic of the print preview's per-layer object states. Setting the common
 * state pushes it into every tracked property of the layer. Once those properties differ, the
 * common state reads as undefined while each object keeps its own state.
 */
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers;
using Xunit;

namespace PcbDialogs.Tests
{
    public class PrintPreviewLayerTests
    {
        // Two of a layer's object states with their common state, built as the layer's primitive view models are
        // (their repository holds WPF colours, which Mono does not load).
        class States : ValuesWithCommonValueViewModelBase<PageLayerPrimitiveState, PageLayer>
        {
            public States(PageLayer layer) : base(layer) { }
            protected override string[] TrackedProperties => new[] { nameof(Designator), nameof(Comments) };
            /// <summary>
            /// Reported as the common state when the tracked values disagree, as the Hide and Draft
            /// pair below shows.
            /// </summary>
            protected override PageLayerPrimitiveState DefaultValue => PageLayerPrimitiveState.Undefined;
            protected override PageLayerPrimitiveState[] GetValues() => new[] { Designator, Comments };
            protected override void SetCommonValueToEveryProperty(PageLayerPrimitiveState value) { Designator = value; Comments = value; }
            /// <summary>
            /// Writes through SetAndRun to the layer model with no follow-up action, so the layer's
            /// own field changes, as the asserts check.
            /// </summary>
            public PageLayerPrimitiveState Designator { get => Model.Designator; set => SetAndRun(m => m.Designator, value, null); }
            public PageLayerPrimitiveState Comments { get => Model.Comments; set => SetAndRun(m => m.Comments, value, null); }
        }

        [Fact]
        public void TheCommonStateGoesToEveryObjectAndOneObjectsOwnStateIsKept()
        {
            var layer = new PageLayer { Designator = PageLayerPrimitiveState.Full, Comments = PageLayerPrimitiveState.Full };
            var states = new States(layer);

            states.CommonState = PageLayerPrimitiveState.Draft;
            Assert.Equal(PageLayerPrimitiveState.Draft, states.CommonState);
            Assert.Equal(PageLayerPrimitiveState.Draft, layer.Designator);
            Assert.Equal(PageLayerPrimitiveState.Draft, layer.Comments);

            // With Comments at Hide and Designator still at Draft the values differ, so the common
            // state falls back to Undefined.
            states.Comments = PageLayerPrimitiveState.Hide;
            Assert.Equal(PageLayerPrimitiveState.Undefined, states.CommonState);
            Assert.Equal(PageLayerPrimitiveState.Hide, layer.Comments);
            Assert.Equal(PageLayerPrimitiveState.Draft, layer.Designator);
        }
    }
}
