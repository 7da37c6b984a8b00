/*
 * Holds the fixed action name strings for moving, aligning to grid and rotating.
 */
namespace Melnotro.Sch.Core.Debug.Recorder
{
    public static class ActionNames
    {
        public const string Move = "MOVE";
        public const string AlignToGrid = "ALIGNGRID";
        public const string Rotate = "ROTATE";
    }
}
