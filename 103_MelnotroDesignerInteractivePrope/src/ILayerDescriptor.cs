/*
 * Describes a layer by the color it is drawn with.
 */
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface ILayerDescriptor
    {
        Color LayerColor { get; }
    }
}
