using System;

using RT_PCB;

namespace Melnotro.HealthChecker.Converters
{
    public static class RecordToIssuesConverterUtils
    {
        /// <summary>
        /// This is a static, writable text shared by every converter in the process, so any change
        /// through the setter affects all of them.
        /// </summary>
        private static string depricatedIssue = Melnotro.HealthChecker.Strings.DepricatedIssue;

        /// <summary>Issue for depricated primitives which does not exist anymore in Melnotro Designer.</summary>
        public static string DepricatedIssue
        {
            get => depricatedIssue;
            set => depricatedIssue = value;
        }

        /// <summary>Check if primitive is alive </summary>
        /// <param name="primitive">A primitive</param>
        /// <returns>True if primitive is alive</returns>
        public static bool IsPrimitiveAlive(IPCB_Primitive primitive)
        {
            // Null-conditional call: a null primitive gives a null reference and is not
            // dereferenced.
            var primitiveRef = primitive?.I_ObjectAddress();
            var zero = IntPtr.Zero;

            // A record with no primitive counts as alive, so checks without a primitive still
            // produce text; a zero native address means the object has been deleted.
            if (primitiveRef == null)
                return true;
            return primitiveRef != zero;
        }

        /// <summary>Check if primitive is alive and in board.</summary>
        /// <param name="primitive">A primitive.</param>
        /// <returns>True if primitive is alive and in board.</returns>
        public static bool IsPrimitiveInBoardAlive(IPCB_Primitive primitive)
        {
            // Short-circuit order matters: GetState_InBoard is called only after the null and
            // liveness checks, so a null primitive is reported as not in board.
            return primitive != null && IsPrimitiveAlive(primitive) && primitive.GetState_InBoard();
        }

        /// <summary>Get center coordinate of IPCB_Primitive if it is alive.</summary>
        /// <param name="primitive">IPCB_Primitive.</param>
        /// <returns>Return coordinate of primitive if it is alive otherwise TCoordPoint(0,0).</returns>
        public static TCoordPoint GetCenterCoordFromPrimitive(IPCB_Primitive primitive)
        {
            var coords = new TCoordPoint();
            if (!IsPrimitiveInBoardAlive(primitive))
                return coords;

            Basic.TCoordRect rect = primitive.BoundingRectangle();
            // Written as half-width plus edge, e.g. Left 100, Right 301 gives 100 + 201/2 = 200;
            // integer division rounds toward zero.
            coords.x = rect.Left + (rect.Right - rect.Left) / 2;
            coords.y = rect.Bottom + (rect.Top - rect.Bottom) / 2;
            return coords;
        }

        /// <summary>Offset the point according to the board origin.</summary>
        /// <param name="point">The point.</param>
        /// <param name="board">The board.</param>
        /// <returns>A copy of the point with applied origin.</returns>
        public static TCoordPoint GetCoordWithOriginOffset(TCoordPoint point, IPCB_Board board)
        {
            // The point is passed by value, so the caller's struct stays unchanged.
            point.x -= board.GetState_XOrigin();
            point.y -= board.GetState_YOrigin();
            return point;
        }

        /// <summary>
        /// Gets a copy of the point in mils.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>A copy of the point in mils.</returns>
        public static TCoordPoint GetPointInMills(TCoordPoint point)
        {
            TCoordPoint coordMils;
            // The result is truncated to an int, so fractional mils are lost.
            coordMils.x = (int) EDP.Utils.CoordToMils(point.x);
            coordMils.y = (int) EDP.Utils.CoordToMils(point.y);
            return coordMils;
        }

        /// <summary>
        /// Gets the coordinate representation with applied origin of the board and in the correct display unit format.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="board">The board.</param>
        /// <returns>The point represented in correct display units.</returns>
        public static string GetCoordRepresentationWithOriginOffset(TCoordPoint point, IPCB_Board board)
        {
            point = GetCoordWithOriginOffset(point, board);
            return GetCoordRepresentation(point, board);
        }

        /// <summary>Gets the coordinate representation in the correct display unit format.</summary>
        /// <param name="point">The point.</param>
        /// <param name="board">The board.</param>
        /// <returns>The point represented in correct display units.</returns>
        public static string GetCoordRepresentation(TCoordPoint point, IPCB_Board board)
        {
            // Without a board, imperial units are used.
            TUnit unit = board != null ? (TUnit) board.GetState_DisplayUnit() : TUnit.eImperial;
            return $"({EDP.Utils.CoordUnitToString(point.x, unit)},{EDP.Utils.CoordUnitToString(point.y, unit)})";
        }

        /// <summary>
        /// Get the text representation of the primitive.
        ///
        /// This function will return special text descriptions used in HealthChecker for the Board Regions and Cavities.
        /// </summary>
        /// <param name="primitive">The primitive.</param>
        /// <returns>The text representation.</returns>
        public static string GetDescriptorString(IPCB_Primitive primitive)
        {
            string descString = string.Empty;
            // Dead or off-board primitives give an empty string, which leaves a gap in the issue
            // text built by the callers.
            if (!IsPrimitiveInBoardAlive(primitive))
                return descString;

            descString = primitive.GetState_DescriptorString();
            // A fallback name is used only when the tool supplies no descriptor, and only for
            // board-cutout regions; anything else stays empty.
            if (string.IsNullOrEmpty(descString))
            {
                if (primitive.GetState_ObjectID() == TObjectId.eRegionObject)
                {
                    var primitiveAsRegion = primitive as IPCB_Region;
                    if (primitiveAsRegion != null && primitiveAsRegion.GetState_Kind() == TRegionKind.eRegionKind_BoardCutout)
                    {
                        // A cutout inside a component is labelled as a cavity; a cutout outside
                        // one is labelled as a board region.
                        descString = primitive.GetState_InComponent()
                            ? Melnotro.HealthChecker.Strings.Cavity
                            : Melnotro.HealthChecker.Strings.BoardRegion;
                    }
                }
            }

            return descString;
        }
    }
}
