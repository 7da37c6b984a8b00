using Melnotro.Designer.InteractiveProperties.Contracts ;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    /// <summary>
    /// Simplified classification of via kinds.
    /// </summary>
    public enum SimpleViaType
    {
        None,
        Via,
        Micro,
        InvertedMicro,

        Skip,
        InvertedSkip
    }

    /// <summary>
    /// Values are set explicitly, so renumbering changes any stored or compared integer form.
    /// </summary>
    public enum LayerKind
    {
        Signal = 0,
        Paste  = 1 ,
        Solder = 2 ,
        Hole   = 3
    } ;
}
