/*
 * Maps text justification between the designer's TextJustification and the PCB TTextAutoposition
 * and schematic TTextJustification enums. The PCB pair is a one-to-one mapping in both directions,
 * including Manual. The schematic switches have no manual entry, so Manual is sent as bottom-left
 * and a round trip returns BottomLeft. Any value without a case throws UnexpectedCaseException
 * instead of choosing a default.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Common;

public static class TextJustificationHelper
{
    /// <summary>
    /// Each of the ten TextJustification members has a PCB counterpart of the same position.
    /// </summary>
    public static TTextAutoposition ToPcbTextJustification(TextJustification justification)
    {
        switch (justification)
        {
            case TextJustification.BottomCenter: return TTextAutoposition.Cp_BottomCenter;
            case TextJustification.BottomLeft: return TTextAutoposition.Cp_BottomLeft;
            case TextJustification.BottomRight: return TTextAutoposition.Cp_BottomRight;
            case TextJustification.CenterCenter: return TTextAutoposition.Cp_CenterCenter;
            case TextJustification.CenterLeft: return TTextAutoposition.Cp_CenterLeft;
            case TextJustification.CenterRight: return TTextAutoposition.Cp_CenterRight;
            case TextJustification.Manual: return TTextAutoposition.Cp_Manual;
            case TextJustification.TopCenter: return TTextAutoposition.Cp_TopCenter;
            case TextJustification.TopLeft: return TTextAutoposition.Cp_TopLeft;
            case TextJustification.TopRight: return TTextAutoposition.Cp_TopRight;
        }

        // This is reached only for values outside the ten mapped members, such as an integer cast
        // to TextJustification.
        throw new UnexpectedCaseException();
    }

    public static TextJustification FromPcbTextJustification(TTextAutoposition pcbJustification)
    {
        switch (pcbJustification)
        {
            case TTextAutoposition.Cp_BottomCenter: return TextJustification.BottomCenter;
            case TTextAutoposition.Cp_BottomLeft: return TextJustification.BottomLeft;
            case TTextAutoposition.Cp_BottomRight: return TextJustification.BottomRight;
            case TTextAutoposition.Cp_CenterCenter: return TextJustification.CenterCenter;
            case TTextAutoposition.Cp_CenterLeft: return TextJustification.CenterLeft;
            case TTextAutoposition.Cp_CenterRight: return TextJustification.CenterRight;
            // Manual maps back to Manual, so a PCB round trip keeps every value.
            case TTextAutoposition.Cp_Manual: return TextJustification.Manual;
            case TTextAutoposition.Cp_TopCenter: return TextJustification.TopCenter;
            case TTextAutoposition.Cp_TopLeft: return TextJustification.TopLeft;
            case TTextAutoposition.Cp_TopRight: return TextJustification.TopRight;
        }

        // PCB values outside the ten listed cases throw.
        throw new UnexpectedCaseException();
    }

    /// <summary>
    /// Nine members map by position; Manual is the only member without a direct counterpart.
    /// </summary>
    public static TTextJustification ToSchTextJustification(TextJustification justification)
    {
        switch (justification)
        {
            case TextJustification.BottomCenter: return TTextJustification.eJustify_BottomCenter;
            case TextJustification.BottomLeft: return TTextJustification.eJustify_BottomLeft;
            case TextJustification.BottomRight: return TTextJustification.eJustify_BottomRight;
            case TextJustification.CenterCenter: return TTextJustification.eJustify_CenterCenter;
            case TextJustification.CenterLeft: return TTextJustification.eJustify_CenterLeft;
            case TextJustification.CenterRight: return TTextJustification.eJustify_CenterRight;
            // Manual has no schematic counterpart here and is sent as bottom-left, the same as
            // BottomLeft.
            case TextJustification.Manual: return TTextJustification.eJustify_BottomLeft;
            case TextJustification.TopCenter: return TTextJustification.eJustify_TopCenter;
            case TextJustification.TopLeft: return TTextJustification.eJustify_TopLeft;
            case TextJustification.TopRight: return TTextJustification.eJustify_TopRight;
        }

        throw new UnexpectedCaseException();
    }

    /// <summary>
    /// This is an extension method, so it can be called as
    /// schJustification.FromSchTextJustification(). It never returns Manual.
    /// </summary>
    public static TextJustification FromSchTextJustification(this TTextJustification schJustification)
    {
        switch (schJustification)
        {
            case TTextJustification.eJustify_BottomCenter: return TextJustification.BottomCenter;
            case TTextJustification.eJustify_BottomLeft: return TextJustification.BottomLeft;
            case TTextJustification.eJustify_BottomRight: return TextJustification.BottomRight;
            case TTextJustification.eJustify_CenterCenter: return TextJustification.CenterCenter;
            case TTextJustification.eJustify_CenterLeft: return TextJustification.CenterLeft;
            case TTextJustification.eJustify_CenterRight: return TextJustification.CenterRight;
            case TTextJustification.eJustify_TopCenter: return TextJustification.TopCenter;
            case TTextJustification.eJustify_TopLeft: return TextJustification.TopLeft;
            case TTextJustification.eJustify_TopRight: return TextJustification.TopRight;
        }

        // Schematic values outside the nine listed cases throw.
        throw new UnexpectedCaseException();
    }
}
