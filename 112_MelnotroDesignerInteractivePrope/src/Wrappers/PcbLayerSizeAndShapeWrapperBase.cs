using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Basic;
using PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    /// <summary>
    /// A pad layer's size-and-shape row as the pad lists it: a signal, paste or solder layer. The
    /// row is labelled with its own layer (WrappedLayer) and reads and writes the data of
    /// ChangeDataLayer, which is the same layer unless the pad redirects it (a simple-mode pad's
    /// multilayer row edits the top layer).
    /// </summary>
    public abstract class PcbLayerSizeAndShapeWrapperBase : PcbSizeAndShapeWrapper
    {
        protected PcbLayerSizeAndShapeWrapperBase(
            TV7_Layer wrappedLayer,
            IMeasurementSystemProvider pcbDataObject,
            WrapperState state,
            IOutlineVerticesUpdateService outlineVerticesUpdateService,
            ISettingsService settingsService,
            TV7_Layer changeDataLayer)
            : base(wrappedLayer, pcbDataObject, state)
        {
            OutlineVerticesUpdateService = outlineVerticesUpdateService;
            SettingsService = settingsService;
            ChangeDataLayer = changeDataLayer;
        }

        /// <summary>
        /// Makes the row of a layer: a paste wrapper for a paste mask layer, a solder wrapper for a
        /// solder mask layer, else a signal wrapper.
        /// </summary>
        public static PcbLayerSizeAndShapeWrapperBase WrapLayerSizeAndShape(
            string layerName,
            TV7_Layer layer,
            IPcbLayerSizeAndShapeDataObject pcbDataObject,
            IOutlineVerticesUpdateService outlineVerticesUpdateService,
            ISettingsService settingsService,
            TV7_Layer? changeDataLayer = null)
        {
            var kind = new V7_Layer(layer);
            var dataLayer = changeDataLayer ?? layer;
            if (kind.IsPasteMaskLayer())
            {
                var state = new PcbPasteLayerSizeAndShapeWrapper.PasteWrapperState(layerName, layer, pcbDataObject);
                return new PcbPasteLayerSizeAndShapeWrapper(layer, pcbDataObject, state, outlineVerticesUpdateService, settingsService, dataLayer);
            }

            if (kind.IsSolderMaskLayer())
            {
                var state = new PcbSolderLayerSizeAndShapeWrapper.SolderWrapperState(layerName, layer, pcbDataObject);
                return new PcbSolderLayerSizeAndShapeWrapper(layer, pcbDataObject, state, outlineVerticesUpdateService, settingsService, dataLayer);
            }

            var signalState = new PcbSignalLayerSizeAndShapeWrapper.SignalWrapperState(layerName, layer, pcbDataObject);
            return new PcbSignalLayerSizeAndShapeWrapper(layer, pcbDataObject, signalState, outlineVerticesUpdateService, settingsService, dataLayer);
        }

        protected IOutlineVerticesUpdateService OutlineVerticesUpdateService { get; }

        protected ISettingsService SettingsService { get; }

        /// <summary>The layer whose data the row shows and edits.</summary>
        public TV7_Layer ChangeDataLayer { get; }

        protected TV7_Layer ActualLayer => ChangeDataLayer;

        /// <summary>A custom mask can be edited where the pad allows it on the layer.</summary>
        public bool CanEditCustomMask => DataObject?.IsPoosibleToEditCustomMaskOnLayer(ActualLayer) ?? false;

        /// <summary>Re-reads the layer from the data object and refreshes every shown value.</summary>
        public void NotifyPropertiesChanged()
        {
            UpdateState();
            NotifyAllPropertiesChanged();
        }

        /// <summary>
        /// Redraws the layer's outline after the pad was read again: the shape, sizes, corners,
        /// offsets and donut that make it are read from the pad and shown anew.
        /// </summary>
        public void ForceUpdatePolySegments() => NotifyPropertiesChanged();

        protected abstract void UpdateState();

        protected override void NotifyAllPropertiesChanged()
        {
            base.NotifyAllPropertiesChanged();
            NotifyPropertyChanged(nameof(CanEditCustomMask));
        }
    }
}
