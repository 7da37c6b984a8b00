namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;

public static class GeometryHelper
{
    public const double AngularTolerance = 0.001;

    /// <summary>
    /// Normalizes angle to [0, 360]
    /// </summary>
    /// <param name="angle">angle in degrees</param>
    /// <returns>angle in degrees in range [0, 360]</returns>
    public static double NormalizeAngle(this double angle)
    {
        // Values near int range are treated as meaningless and return 0.
        if (Math.Abs(angle) >= int.MaxValue - 1)
        {
            return 0;
        }

        // Above two turns, the integer part is reduced by modulo first so the loops below stay
        // short; 1000.5 becomes 280.5.
        if (Math.Abs(angle) > 2 * 360)
            angle = Math.Truncate(angle) % 360 + Frac(angle); // Normalize huge values, keep fractional part

        while (angle > 360)
        {
            angle -= 360;
        }

        while (angle < 0)
        {
            angle += 360;
        }

        return angle;
    }

    /// <summary>
    /// Normalizes angle to [0, 360)
    /// </summary>
    /// <param name="angle">angle in degrees</param>
    /// <returns>angle in degrees in range [0, 360)</returns>
    public static double NormalizeAngleNo360(double angle)
    {
        angle = NormalizeAngle(angle);
        // A result within 0.001 of 360 is shifted down by 360, so 359.9995 gives about -0.0005
        // rather than exactly 0.
        return Math.Abs(angle - 360) < AngularTolerance 
            ? angle - 360 
            : angle;
    }

    private static double Frac(double value)
    {
        return value - Math.Truncate(value);
    }

    public static double Degrees2Radians(this double value)
    {
        return value * (Math.PI / 180);
    }
}
