namespace Melnotro.Sch.Base.Settings;

/// <summary>
/// How the parts of a multi-part component are named.
/// </summary>
public enum MultiPartNaming
{
    eAlpha,
    eNumeric,
    eUnderscore,
    // The compiler's name for the default, letters (A, B...).
    LetterFirstThenNumber = eAlpha
}
