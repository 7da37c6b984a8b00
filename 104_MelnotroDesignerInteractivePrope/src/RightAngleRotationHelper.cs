namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Turns an angle in degrees into the right angle it stands at and back.
    /// </summary>
    public static class RightAngleRotationHelper
    {
        /// <summary>
        /// Any angle, negative or past a full turn, counts modulo 360 and goes to the nearest quarter
        /// turn: 89.6 gives Angle90, -90 gives Angle270, 315 and more gives Angle0.
        /// </summary>
        public static RightAngleRotation ToRightAngleRotation(double angle)
        {
            var quarterTurns = (int)System.Math.Round(angle / 90.0, System.MidpointRounding.AwayFromZero) % 4;
            return (RightAngleRotation)(quarterTurns < 0 ? quarterTurns + 4 : quarterTurns);
        }

        public static double ToDouble(RightAngleRotation rotation) => (int)rotation * 90.0;
    }
}
