// Stand-in for the host's interop enum RT_Workspace.TVariationKind (callers use two spellings of the same kinds).
namespace RT_Workspace
{
    public enum TVariationKind
    {
        eVariation_None,
        eVariation_NotFitted,
        eVariation_Alternate,
        eVariationKind_Fitted = eVariation_None,
        eVariationKind_NotFitted = eVariation_NotFitted,
        eVariationKindNotFitted = eVariation_NotFitted,
        eVariationKindAlternate = eVariation_Alternate,
        eVariationKind_Alternate = eVariation_Alternate,
        eVariationKind_VariantPart = eVariation_Alternate,
        eVariationKind_PartChoice,
        eVariationKind_Footprint,
        eVariationKind_Other,
        eKind_AlternatePart = eVariation_Alternate,
        eVariationKind_AlternateComponent = eVariation_Alternate
    }
}
