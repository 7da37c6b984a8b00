/*
 * Holds the print state of seven kinds of free primitives on one page layer and keeps a common
 * state over them through the generic base class. Each per-kind setter hands SetAndRun a selector
 * for the model property, the new value and a callback. The callback writes the state to the
 * repository at the current page and layer positions, then asks the layer manager to redraw the
 * preview. The base class reads the seven values through GetValues, pushes a common value back
 * through SetCommonValueToEveryProperty, and is given their names in the tracked list.
 */
using System.Collections.Generic;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    /// <summary>
    /// The free primitives of a page layer, one print state a primitive kind, with their common state.
    /// </summary>
    public class LayerFreePrimitivesValueViewModel : ValuesWithCommonValueViewModelBase<PageLayerPrimitiveState, PageLayer>
    {
        private readonly ILayerManager layerManager;
        private readonly IPCBPrintPreviewRepository repository;

        /// <summary>
        /// Read from the layer manager on each use, so a callback writes to the page that is
        /// current when it runs, not the one current when this object was made.
        /// </summary>
        private int PageIndex => layerManager.PageIndex;

        /// <summary>
        /// Recomputed on each use from the model's place in the layer manager, so a layer that has
        /// moved since construction is still written at its present index.
        /// </summary>
        private int LayerIndex => layerManager.GetLayerIndex(Model);

        /// <summary>
        /// Names the same seven properties as GetValues and SetCommonValueToEveryProperty, using
        /// nameof so a rename stays in step; a new primitive kind needs a property plus an entry in
        /// all three.
        /// </summary>
        private readonly string[] trackedProperties = new[]
        {
            nameof(FreePrimitivesArcs),
            nameof(FreePrimitivesFills),
            nameof(FreePrimitivesPads),
            nameof(FreePrimitivesRegions),
            nameof(FreePrimitivesStrings),
            nameof(FreePrimitivesTracks),
            nameof(FreePrimitivesVias)
        };

        public LayerFreePrimitivesValueViewModel(
            PageLayer model,
            ILayerManager layerManager,
            IPCBPrintPreviewRepository repository) 
            : base(model)
        {
            this.layerManager = layerManager;
            this.repository = repository;
        }

        protected override string[] TrackedProperties => trackedProperties;

        /// <summary>
        /// Undefined is the default state handed to the base class.
        /// </summary>
        protected override PageLayerPrimitiveState DefaultValue => PageLayerPrimitiveState.Undefined;

        /// <summary>
        /// Returns the shared dictionary of PageLayerViewModel, so every layer offers the same
        /// state choices with the same text.
        /// </summary>
        public Dictionary<PageLayerPrimitiveState, string> CommonStates => PageLayerViewModel.CommonLayerStates;

        public PageLayerPrimitiveState FreePrimitivesArcs
        {
            get { return Model.FreePrimitivesArcs; }
            set
            {
                // The callback receives the state to apply. The repository write comes before the
                // invalidate message so the redrawn preview reads the new state. The other six
                // setters follow this pattern, each with its own repository method.
                SetAndRun(
                    model => model.FreePrimitivesArcs,
                    value,
                    state =>
                    {
                        repository.SetPageLayerFreePrimitivesArcs(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState FreePrimitivesFills
        {
            get { return Model.FreePrimitivesFills; }
            set
            {
                SetAndRun(
                    model => model.FreePrimitivesFills,
                    value,
                    state =>
                    {
                        repository.SetPageLayerFreePrimitivesFills(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState FreePrimitivesPads
        {
            get { return Model.FreePrimitivesPads; }
            set
            {
                SetAndRun(
                    model => model.FreePrimitivesPads,
                    value,
                    state =>
                    {
                        repository.SetPageLayerFreePrimitivesPads(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState FreePrimitivesRegions
        {
            get { return Model.FreePrimitivesRegions; }
            set
            {
                SetAndRun(
                    model => model.FreePrimitivesRegions,
                    value,
                    state =>
                    {
                        repository.SetPageLayerFreePrimitivesRegions(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState FreePrimitivesStrings
        {
            get { return Model.FreePrimitivesStrings; }
            set
            {
                SetAndRun(
                    model => model.FreePrimitivesStrings,
                    value,
                    state =>
                    {
                        repository.SetPageLayerFreePrimitivesStrings(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState FreePrimitivesTracks
        {
            get { return Model.FreePrimitivesTracks; }
            set
            {
                SetAndRun(
                    model => model.FreePrimitivesTracks,
                    value,
                    state =>
                    {
                        repository.SetPageLayerFreePrimitivesTracks(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState FreePrimitivesVias
        {
            get { return Model.FreePrimitivesVias; }
            set
            {
                SetAndRun(
                    model => model.FreePrimitivesVias,
                    value,
                    state =>
                    {
                        repository.SetPageLayerFreePrimitivesVias(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        protected override PageLayerPrimitiveState[] GetValues()
        {
            // The order matches the tracked list: arcs, fills, pads, regions, strings, tracks,
            // vias.
            return new[]
            {
                FreePrimitivesArcs,
                FreePrimitivesFills,
                FreePrimitivesPads,
                FreePrimitivesRegions,
                FreePrimitivesStrings,
                FreePrimitivesTracks,
                FreePrimitivesVias
            };
        }

        /// <summary>
        /// Assigns through the public setters rather than the model, so each kind takes the full
        /// SetAndRun path. One common change can therefore mean seven repository writes and seven
        /// preview invalidations.
        /// </summary>
        protected override void SetCommonValueToEveryProperty(PageLayerPrimitiveState value)
        {
            FreePrimitivesArcs = value;
            FreePrimitivesFills = value;
            FreePrimitivesPads = value;
            FreePrimitivesRegions = value;
            FreePrimitivesStrings = value;
            FreePrimitivesTracks = value;
            FreePrimitivesVias = value;
        }
    }
}
