namespace Melnotro.Sch.Base.Utils;

public static class MathHelper
{
    // Handles int.MinValue by returning max value of int
    public static int AbsSafe(int value)
    {
        // Math.Abs throws OverflowException for int.MinValue, because its positive value does not
        // fit in an int.
        return value == int.MinValue
            ? int.MaxValue
            : System.Math.Abs(value);
    }

    // Rounds halves away from zero, not to even
    public static double RoundStd(this double value)
    {
        return System.Math.Round(value, System.MidpointRounding.AwayFromZero);
    }
}
