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
        InvertedSkip,

        // Names the routing preview gives the same kinds: no via (the start and stop of a stack),
        // through, blind or buried, micro and skip vias.
        Through = None,
        Thru = None,
        BlindOrBuried = Via,
        MicroVia = Micro,
        InvertedMicroVia = InvertedMicro,
        SkipVia = Skip,
        InvertedSkipVia = InvertedSkip,

        // and the via combination converter's names.
        Blind = Via,
        ImMicroVia = InvertedMicro,
        ImSkipVia = InvertedSkip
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
