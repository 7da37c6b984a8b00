/*
 * Binds the seven component primitive display states of one page layer (arcs, fills, pads,
 * regions, strings, tracks and vias) to a view. Each property reads from the PageLayer model. On
 * set, it passes the new state to the base class's SetAndRun along with a callback. That callback
 * writes the state to the print preview repository for the current page and this layer, then asks
 * the layer manager to invalidate the preview. The base class learns the property set through
 * TrackedProperties and GetValues, and can push one value into all seven through
 * SetCommonValueToEveryProperty.
 */
using System.Collections.Generic;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    public class ComponentsPrimitivesViewModel : ValuesWithCommonValueViewModelBase<PageLayerPrimitiveState, PageLayer>
    {
        private readonly ILayerManager layerManager;
        private readonly IPCBPrintPreviewRepository repository;

        /// <summary>
        /// Read from the layer manager on each access rather than stored, so a repository write
        /// uses whichever page the manager points at when the callback runs.
        /// </summary>
        private int PageIndex => layerManager.PageIndex;

        /// <summary>
        /// Looked up from the layer manager for this model on each access, so the index follows the
        /// layer's current position instead of one captured at construction.
        /// </summary>
        private int LayerIndex => layerManager.GetLayerIndex(Model);

        /// <summary>
        /// Names handed to the base class. The order matches GetValues but not the order the
        /// properties are declared in below, where Strings comes before Pads.
        /// </summary>
        private readonly string[] trackedProperties = new[]
        {
            nameof(ComponentPrimitivesArcs),
            nameof(ComponentPrimitivesFills),
            nameof(ComponentPrimitivesPads),
            nameof(ComponentPrimitivesRegions),
            nameof(ComponentPrimitivesStrings),
            nameof(ComponentPrimitivesTracks),
            nameof(ComponentPrimitivesVias)
        };

        public ComponentsPrimitivesViewModel(
            PageLayer model,
            ILayerManager layerManager,
            IPCBPrintPreviewRepository repository) 
            : base(model)
        {
            this.layerManager = layerManager;
            this.repository = repository;
        }

        protected override string[] TrackedProperties => trackedProperties;

        protected override PageLayerPrimitiveState DefaultValue => PageLayerPrimitiveState.Undefined;

        /// <summary>
        /// Reuses the state-to-label table from PageLayerViewModel, so this view offers the same
        /// state choices as the layer view.
        /// </summary>
        public Dictionary<PageLayerPrimitiveState, string> CommonStates => PageLayerViewModel.CommonLayerStates;

        public PageLayerPrimitiveState ComponentPrimitivesArcs
        {
            get { return Model.ComponentPrimitivesArcs; }
            set
            {
                // The callback receives the state and writes it to the repository before sending
                // the invalidate message, so a redraw reads the stored value. The other six
                // setters follow this same pattern with their own repository method.
                SetAndRun(
                    model => model.ComponentPrimitivesArcs,
                    value,
                    state =>
                    {
                        repository.SetPageLayerComponentPrimitivesArcs(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState ComponentPrimitivesFills
        {
            get { return Model.ComponentPrimitivesFills; }
            set
            {
                SetAndRun(
                    model => model.ComponentPrimitivesFills,
                    value,
                    state =>
                    {
                        repository.SetPageLayerComponentPrimitivesFills(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState ComponentPrimitivesStrings
        {
            get { return Model.ComponentPrimitivesStrings; }
            set
            {
                SetAndRun(
                    model => model.ComponentPrimitivesStrings,
                    value,
                    state =>
                    {
                        repository.SetPageLayerComponentPrimitivesStrings(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState ComponentPrimitivesPads
        {
            get { return Model.ComponentPrimitivesPads; }
            set
            {
                SetAndRun(
                    model => model.ComponentPrimitivesPads,
                    value,
                    state =>
                    {
                        repository.SetPageLayerComponentPrimitivesPads(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState ComponentPrimitivesRegions
        {
            get { return Model.ComponentPrimitivesRegions; }
            set
            {
                SetAndRun(
                    model => model.ComponentPrimitivesRegions,
                    value,
                    state =>
                    {
                        repository.SetPageLayerComponentPrimitivesRegions(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState ComponentPrimitivesVias
        {
            get { return Model.ComponentPrimitivesVias; }
            set
            {
                SetAndRun(
                    model => model.ComponentPrimitivesVias,
                    value,
                    state =>
                    {
                        repository.SetPageLayerComponentPrimitivesVias(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState ComponentPrimitivesTracks
        {
            get { return Model.ComponentPrimitivesTracks; }
            set
            {
                SetAndRun(
                    model => model.ComponentPrimitivesTracks,
                    value,
                    state =>
                    {
                        repository.SetPageLayerComponentPrimitivesTracks(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        protected override PageLayerPrimitiveState[] GetValues()
        {
            // Kept in the same order as trackedProperties, so each value lines up with its
            // property name by position.
            return new[]
            {
                ComponentPrimitivesArcs,
                ComponentPrimitivesFills,
                ComponentPrimitivesPads,
                ComponentPrimitivesRegions,
                ComponentPrimitivesStrings,
                ComponentPrimitivesTracks,
                ComponentPrimitivesVias
            };
        }

        /// <summary>
        /// Assigns through each public setter, so every property goes through its own SetAndRun and
        /// callback. A single call can therefore lead to up to seven repository writes and seven
        /// invalidate messages rather than one.
        /// </summary>
        protected override void SetCommonValueToEveryProperty(PageLayerPrimitiveState value)
        {
            ComponentPrimitivesArcs = value;
            ComponentPrimitivesFills = value;
            ComponentPrimitivesPads = value;
            ComponentPrimitivesRegions = value;
            ComponentPrimitivesStrings = value;
            ComponentPrimitivesTracks = value;
            ComponentPrimitivesVias = value;
        }
    }
}
