namespace InteractiveProperties.Providers.SD.DataModel.Helpers;

// Rationale for the values is that Avalonia/WPF uses 96 dpi and then in DP (=density independent unit).
// Avalonia invented 4/3 DP per pt (https://docs.avaloniaui.net/docs/next/guides/implementation-guides/coordinates-and-layout#units) -> changed Pt from 1.33 to 4/3.

/// <summary>
/// Factors for converting pixel to physical values
/// </summary>
public static class PixelUnitFactors
{
  /// <summary>
  /// All factors are pixels per unit at 96 px per inch: 1 cm is about 37.8 px, 1 pt is 4/3 px, 1 mm
  /// is about 3.78 px.
  /// </summary>
  public const double Px = 1;
  public const double Inch = 96; // [px]
  public const double Cm = Inch / 2.54; // [px]
  public const double Pt = Inch / 72; // [px]
  public const double Mm = Cm / 10; // [px]


  public static double MmToPx(double mm) => mm * PixelUnitFactors.Mm;
  public static double PxToMm(double px) => px / PixelUnitFactors.Mm;
}
