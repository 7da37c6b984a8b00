/*
 * Contract for an object that exposes a font wrapper and the name of the property holding it.
 */
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
    public interface ISdFont
    {
        string FontPropertyName { get; }
        SdFontWrapper Font { get;}

    }
}
