/*
 * Holds the print state of a page layer's designators, comments, polygons, dimensions and
 * coordinates, and keeps a common state over them through the generic base class, in the same way
 * as the free primitives view model. Each setter goes through SetAndRun with a callback. That
 * callback writes the state to the repository at the current page and layer positions and then
 * asks for the preview to be redrawn.
 */
using System.Collections.Generic;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    /// <summary>
    /// The other objects of a page layer (designators, comments, polygons, dimensions, coordinates), one print state each, with their common state.
    /// </summary>
    public class OthersPrimitivesViewModel : ValuesWithCommonValueViewModelBase<PageLayerPrimitiveState, PageLayer>
    {
        private readonly ILayerManager layerManager;
        private readonly IPCBPrintPreviewRepository repository;

        /// <summary>
        /// Taken from the layer manager at each use rather than stored, so a callback writes to the
        /// page that is current at that moment.
        /// </summary>
        private int PageIndex => layerManager.PageIndex;

        /// <summary>
        /// Looks up the model's position every time, so reordering layers does not leave a stale
        /// index behind.
        /// </summary>
        private int LayerIndex => layerManager.GetLayerIndex(Model);

        /// <summary>
        /// The same five names, in the same order, as in GetValues and
        /// SetCommonValueToEveryProperty; all three must change together when a kind is added.
        /// </summary>
        private readonly string[] trackedProperties = new[]
        {
            nameof(Designator),
            nameof(Comments),
            nameof(Polygons),
            nameof(Dimensions),
            nameof(Coordinates)
        };

        public OthersPrimitivesViewModel(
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
        /// Shares the one dictionary from PageLayerViewModel, keeping the offered states identical
        /// to those of the other layer lists.
        /// </summary>
        public Dictionary<PageLayerPrimitiveState, string> CommonStates => PageLayerViewModel.CommonLayerStates;

        public PageLayerPrimitiveState Designator
        {
            get { return Model.Designator; }
            set
            {
                // The repository write comes before the invalidate message so the redraw sees the
                // new state. Comments, Polygons, Dimensions and Coordinates repeat this pattern
                // with their own repository methods.
                SetAndRun(
                    model => model.Designator,
                    value,
                    state =>
                    {
                        repository.SetPageLayerDesignator(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState Comments
        {
            get { return Model.Comments; }
            set
            {
                SetAndRun(
                    model => model.Comments,
                    value,
                    state =>
                    {
                        repository.SetPageLayerComments(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState Polygons
        {
            get { return Model.Polygons; }
            set
            {
                SetAndRun(
                    model => model.Polygons,
                    value,
                    state =>
                    {
                        repository.SetPageLayerPolygons(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState Dimensions
        {
            get { return Model.Dimensions; }
            set
            {
                SetAndRun(
                    model => model.Dimensions,
                    value,
                    state =>
                    {
                        repository.SetPageLayerDimensions(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        public PageLayerPrimitiveState Coordinates
        {
            get { return Model.Coordinates; }
            set
            {
                SetAndRun(
                    model => model.Coordinates,
                    value,
                    state =>
                    {
                        repository.SetPageLayerCoordinates(PageIndex, LayerIndex, state);
                        layerManager.SendPreviewInvalidateMessage();
                    });
            }
        }

        protected override PageLayerPrimitiveState[] GetValues()
        {
            // The order is designator, comments, polygons, dimensions, coordinates, matching the
            // tracked list.
            return new[]
            {
                Designator,
                Comments,
                Polygons,
                Dimensions,
                Coordinates
            };
        }

        /// <summary>
        /// Goes through each public setter, so a single common change may reach the repository five
        /// times and send five invalidate messages.
        /// </summary>
        protected override void SetCommonValueToEveryProperty(PageLayerPrimitiveState value)
        {
            Designator = value;
            Comments = value;
            Polygons = value;
            Dimensions = value;
            Coordinates = value;
        }
    }
}
