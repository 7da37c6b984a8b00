/*
 * Multiplier and rounding digits that the percentage converter applies when passed as its
 * parameter.
 */
namespace Melnotro.Designer.InteractiveProperties.Views;

public class DoubleConvertorPercentageSettings
{
    public double Factor { get; set; }

    public int RoundDigits { get; set; }
}
