/*
 * Holds the penalty values as integers: the const members are fixed at compile time while the
 * static properties can be reassigned at runtime.
 */
namespace Melnotro.Sch.Core.Router;

public static class RouterConfig {
    /// <summary>
    /// Evaluates to 500, half the 1000 used by most intersection fees.
    /// </summary>
    public const int IntersectConnectionPointFee = 1000 / 2;
    public static int IntersectPartFee { get; set; } = 1000;
    public static int IntersectPinFee { get; set; } = 1000;
    public const int DirectionChangeFee = 5;
    public static int IntersectSheetEntryHarnessEntryFee { get; set; } = 1000;
    /// <summary>
    /// At 1, like IntersectTextFee, crossing costs almost nothing next to the 1000-level fees.
    /// </summary>
    public static int IntersectNetFee { get; set; } = 1;
    public static int IntersectNetLabelFee { get; set; } = 1000;
    public static int IntersectTextFee { get; set; } = 1;
    public static int IntersectDiffPairFee { get; set; } = 1000;
    public static int IntersectParameterSetFee { get; set; } = 1000;
    public const int PinEntryOrientationFee = 200;
    public const int IntersectManualJunctionFee = 1000;
    public const int IntersectProbeFee = 1000;
    public static int IntersectNoErcFee { get; set; } = 1000;
    public const int MoveStepAboveOptimal = 1;
}
