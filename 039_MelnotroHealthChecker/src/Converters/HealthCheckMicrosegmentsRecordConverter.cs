/*
 * Turns a microsegments health-check record into per-index violation text and a board location.
 * Both public methods first require the record's primitive to be alive and in the board, then
 * require the index to fall within the record's count. If either check fails they return
 * DepricatedIssue or false. Otherwise they read the indexed segment and shift its points by the
 * board origin.
 */
using RT_PCB;

namespace Melnotro.HealthChecker.Converters
{
    /// <summary>
    /// A class for converting HealthCheckMicrosegmentsRecord into IPCB_HealthCheckErrorRepresentation
    /// </summary>
    public class HealthCheckMicrosegmentsRecordConverter : BasicRecordToIssuesConverter<IPCB_HealthCheckMicrosegmentsRecord>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HealthCheckMicrosegmentsRecordConverter" /> class.
        /// </summary>
        /// <param name="argRecord">The source record.</param>
        /// <param name="argBoard">The board.</param>
        /// <exception cref="System.ArgumentNullException">argRecord</exception>
        public HealthCheckMicrosegmentsRecordConverter(IPCB_HealthCheckRecord argRecord,IPCB_Board argBoard)
            : base(argRecord, argBoard)
        {
        }

        /// <summary>
        /// See <see cref="BasicRecordToIssuesConverter{T}.GetViolationDescription(int)"/>.
        /// </summary>
        /// <param name="argIndex"></param>
        /// <returns></returns>
        public override string GetViolationDescription(int argIndex)
        {
            // The primitive is checked before the index, so a primitive that is no longer in the
            // board yields DepricatedIssue even for a valid index.
            IPCB_Primitive primitive = Record.GetPrimitive();
            if (!RecordToIssuesConverterUtils.IsPrimitiveInBoardAlive(primitive))
                return RecordToIssuesConverterUtils.DepricatedIssue;

            if (!CheckIndex(argIndex))
                return RecordToIssuesConverterUtils.DepricatedIssue;

            var segment = Record.GetSegment(argIndex);
            // Both endpoints are shifted by the board origin, so the text shows the same
            // origin-relative frame that GetViolationCoordPoint reports.
            return $"{Strings.MicroSegment}: {RecordToIssuesConverterUtils.GetDescriptorString(primitive)} {Strings.P1}" +
                $"{RecordToIssuesConverterUtils.GetCoordRepresentationWithOriginOffset(segment.FirstPoint, Board)} {Strings.P2}" +
                $"{RecordToIssuesConverterUtils.GetCoordRepresentationWithOriginOffset(segment.SecondPoint, Board)}";
        }

        /// <summary>
        /// See <see cref="BasicRecordToIssuesConverter{T}.GetViolationCoordPoint(int, out RT_PCB.TCoordPoint)"/>.
        /// </summary>
        /// <param name="argIndex"></param>
        /// <param name="argCoord"></param>
        /// <returns></returns>
        public override bool GetViolationCoordPoint(int argIndex, out TCoordPoint argCoord)
        {
            // The out value is set first, so every false return leaves it at default.
            argCoord = default(TCoordPoint);
            if (!RecordToIssuesConverterUtils.IsPrimitiveInBoardAlive(Record.GetPrimitive()))
                return false;

            if (!CheckIndex(argIndex))
                return false;

            // Only the first endpoint of the segment is reported as the location.
            TCoordPointPair segment = Record.GetSegment(argIndex);
            argCoord = segment.FirstPoint;
            // For example, a first point with x 5000 on a board with X origin 1000 gives x 4000.
            argCoord.x -= Board.GetState_XOrigin();
            argCoord.y -= Board.GetState_YOrigin();
            return true;
        }

        private int GetCount()
        {
            return Record.GetCount();
        }

        private bool CheckIndex(int argIndex)
        {
            // The valid range is 0 to count minus 1, so an empty record rejects every index.
            return argIndex >= 0 && argIndex < GetCount();
        }
    }
}
