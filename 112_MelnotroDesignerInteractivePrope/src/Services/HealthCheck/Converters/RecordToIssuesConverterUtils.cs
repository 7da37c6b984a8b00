/*
 * Static helpers that turn PCB primitives into display text for health-check issues. They find the
 * centre of a primitive's bounding rectangle, shift a point by the board origin, format it in the
 * board's display unit and build descriptor strings. A primitive that is not alive in the board
 * gives the freshly constructed point or an empty string.
 */
using System.ComponentModel;
using Melnotro.Edp.Classes.DataHelpers;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services.HealthCheck.Converters
{
    public static class RecordToIssuesConverterUtils
    {
        public static string DepricatedIssue { get; set; } = "The issue points to a removed object";

        public static TCoordPoint GetCenterCoordFromPrimitive(IPCB_Primitive primitive)
        {
            var point = new TCoordPoint();
            if (!PcbHelperService.IsPrimitiveInBoardAlive(primitive)) return point;

            var rect = primitive.BoundingRectangle();
            // The midpoint is taken as an offset from the low edge. For example, Left 100 and
            // Right 300 give x = 100 + 100 = 200.
            point.x = rect.Left + (rect.Right - rect.Left) / 2;
            point.y = rect.Bottom + (rect.Top - rect.Bottom) / 2;
            return point;
        }

        public static TCoordPoint GetCoordWithOriginOffset(TCoordPoint point, IPCB_Board board)
        {
            // Subtracting the board origin gives coordinates relative to it. For example, x 5000
            // with an origin x of 1000 becomes 4000.
            point.x -= board.GetState_XOrigin();
            point.y -= board.GetState_YOrigin();

            return point;
        }

        public static string GetCoordRepresentationWithOriginOffset(TCoordPoint point, IPCB_Board board)
        {
            point = GetCoordWithOriginOffset(point, board);

            return GetCoordRepresentation(point, board);
        }

        public static string GetCoordRepresentation(TCoordPoint point, IPCB_Board board)
        {
            // A null board falls back to imperial units instead of failing.
            var unit = board?.GetState_DisplayUnit() ?? TUnit.eImperial;
            return $"({EDP.Utils.CoordUnitToString(point.x, unit)},{EDP.Utils.CoordUnitToString(point.y, unit)})";
        }

        public static string GetDescriptorString(IPCB_Primitive primitive)
        {
            var descriptorString = string.Empty;
            if (!PcbHelperService.IsPrimitiveInBoardAlive(primitive)) return descriptorString;

            descriptorString = primitive.GetState_DescriptorString();
            // A board-cutout region with no descriptor of its own gets a fallback label. It is
            // "Cavity" when the region belongs to a component and "Board region" otherwise.
            if (string.IsNullOrEmpty(descriptorString) &&
                primitive.GetState_ObjectID() == TObjectId.eRegionObject &&
                primitive is IPCB_Region region &&
                region.GetState_Kind() == TRegionKind.eRegionKind_BoardCutout)
            {
                descriptorString = primitive.GetState_InComponent() ? "Cavity" : "Board region";
            }

            return descriptorString;
        }
    }
}
