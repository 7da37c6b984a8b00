/*
 * Describes a PCB layer with its numeric id, names, display color and an enabled flag. The enabled
 * flag is the only member callers can set.
 */
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public interface IPcbLayerWrapper : IWrapperDefinedValue
    {
        uint LayerId { get; }
        string Description { get; }
        string LayerName { get; }
        Color LayerColor { get; }
        bool IsEnabled { get; set; }
    }
}
