/*
 * ColorService passes both PcbColorToColor overloads to ColorUtils. LayerHelperService decides
 * whether a wrapped layer is the top, bottom or multi layer by comparing its ID.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Common
{
    internal class ColorService : IColorService
    {
        public Color PcbColorToColor(int pcbColor) => ColorUtils.PcbColorToColor(pcbColor);

        /// <summary>
        /// The uint overload reinterprets the bits as an int before the same red-blue swap.
        /// </summary>
        public Color PcbColorToColor(uint pcbColor) => ColorUtils.PcbColorToColor(pcbColor);
    }

    internal class LayerHelperService : ILayerHelperService
    {
        public bool IsTopLayer(IBaseWrapper layerWrapper)
        {
            // A null wrapper or null wrapped object returns false. Otherwise the wrapped object
            // must be a Basic.TV7_Layer, or the cast throws InvalidCastException.
            if (layerWrapper == null || layerWrapper.WrappedObject == null)
            {
                return false;
            }

            return ((Basic.TV7_Layer)layerWrapper.WrappedObject).ID == Basic.TV7_Layer.eTopLayer;
        }

        public bool IsBottomLayer(IBaseWrapper layerWrapper)
        {
            if (layerWrapper == null || layerWrapper.WrappedObject == null)
            {
                return false;
            }

            return ((Basic.TV7_Layer)layerWrapper.WrappedObject).ID == Basic.TV7_Layer.eBottomLayer;
        }

        public bool IsMultiLayer(IBaseWrapper layerWrapper)
        {
            if (layerWrapper == null || layerWrapper.WrappedObject == null)
            {
                return false;
            }

            return ((Basic.TV7_Layer)layerWrapper.WrappedObject).ID == Basic.TV7_Layer.eMultiLayer;
        }
    }
}
