/*
 * Wraps a board layer for an embedded-board array's layer list. It adds an enabled flag and a
 * category on top of the base layer wrapper. The enabled flag is read from the embedded board's
 * transmit-layer state and written through the array data object, but only when the wrapped object
 * is a V7 layer. Category places the layer's flags into one bucket, and Type turns that bucket
 * into a display string.
 */
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// A wrapper around a TV7_Layer or TComponentComposite object.
    /// </summary>
    public class PcbEmbeddedBoardLayerWrapper : PcbLayerWrapper, Melnotro.Designer.InteractiveProperties.Contracts.INotifyObject
    {
        /// <summary>
        /// Stays null unless the wrapped object is a V7 layer; while null, IsEnabled reads false
        /// and ignores writes.
        /// </summary>
        private readonly global::PCB.V7_Layer layerV7;
        private readonly RT_PCB.IPCB_EmbeddedBoard embeddedBoard;
        private readonly PcbEmbeddedBoardArrayDataObject embeddedBoardDataObject;

        public PcbEmbeddedBoardLayerWrapper(object wrappedObject, RT_PCB.IPCB_EmbeddedBoard embeddedBoard, PcbEmbeddedBoardArrayDataObject embeddedBoardDataObject, string layerName, Color layerColor,
            bool isRouteToolPathLayer)
            : this(wrappedObject, embeddedBoard, embeddedBoardDataObject, layerName, layerColor, isRouteToolPathLayer, 0)
        {
        }

        public PcbEmbeddedBoardLayerWrapper(object wrappedObject, RT_PCB.IPCB_EmbeddedBoard embeddedBoard, PcbEmbeddedBoardArrayDataObject embeddedBoardDataObject, string layerName, Color layerColor,
                                            bool isRouteToolPathLayer, int layerNumber)
            : base(wrappedObject, layerName, layerColor, isRouteToolPathLayer, layerNumber)
        {
            // Only V7 layers get layerV7; for other wrapped objects it stays null and IsEnabled
            // reports false.
            if(wrappedObject is Basic.TV7_Layer)
            {
                var data = (Basic.TV7_Layer) wrappedObject;
                layerV7 = new global::PCB.V7_Layer(data);
            }

            this.embeddedBoard = embeddedBoard;
            this.embeddedBoardDataObject = embeddedBoardDataObject;
        }

        public bool IsEnabled
        {
            // Reads false when there is no V7 layer or no embedded board.
            get => layerV7 != null && (embeddedBoard?.GetState_TransmitLayersEnabled(layerV7.Data) ?? false);
            set
            {
                // Writes are dropped when there is no board, no V7 layer, or the board's object
                // address is zero. The array data object applies the change. This setter raises no
                // notification of its own; NotifyPropertiesChanged does that.
                if (embeddedBoard == null || layerV7 == null || embeddedBoard.I_ObjectAddress() == System.IntPtr.Zero)
                    return;

                embeddedBoardDataObject.SetVisibleLayer(layerV7.Data, value);
            }
        }

        #region Category & Type

        /// <summary>
        /// Used in Filter Scope when a Layer is sorted by via Category.
        /// </summary>
        public PcbLayerCategory Category
        {
            get
            {
                // Checks run in order and the first match wins, so a layer that is both Paste and
                // Signal reports Mask. Background layers get None. Anything unmatched becomes
                // Other if it is a keep-out, multi, drill or hole layer, and Mechanical otherwise.
                if (IsBackGroundLayer)
                {
                    return PcbLayerCategory.None;
                }

                if (IsOverlayLayer)
                {
                    return PcbLayerCategory.Silkscreen;
                }

                if (IsPaste || IsSolder)
                {
                    return PcbLayerCategory.Mask;
                }

                if (IsInternalPlane)
                {
                    return PcbLayerCategory.InternalPlanes;
                }

                if (IsSignal)
                {
                    return PcbLayerCategory.Signal;
                }

                return IsKeepOutLayer || IsMultiLayer || IsDrillGuide || IsDrillDrawing || IsPadHoleLayer || IsViaHoleLayer
                    ? PcbLayerCategory.Other
                    : PcbLayerCategory.Mechanical;
            }
        }

        /// <summary>
        /// Used in Unified Layer List. Values should match Resources/PCBLayerLists.xml V7LayerType <string> values.
        /// </summary>
        public string Type
        {
            get
            {
                // None and any category not listed both give an empty string.
                switch (Category)
                {
                    case PcbLayerCategory.None:
                        return string.Empty;

                    case PcbLayerCategory.Signal:
                        return "Signal";

                    case PcbLayerCategory.InternalPlanes:
                        return "Internal Planes";

                    case PcbLayerCategory.Silkscreen:
                        return "Silkscreen";

                    case PcbLayerCategory.Mask:
                        return "Mask";

                    case PcbLayerCategory.Mechanical:
                        return "Mechanical";

                    case PcbLayerCategory.Other:
                        return "Other";
                }
                return string.Empty;
            }
        }

        #endregion Category & Type

        #region Object Access

        /// <summary>
        /// This type is used in the Layer Tab's Layer list. Each item should update
        /// if properties related to it change.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("IsEnabled");
        }

        #endregion Object Access

    }
}
