using RT_PCB;

namespace Melnotro.HealthChecker.Converters
{
    /// <summary>
    /// A class for converting HealthCheckSelfIntersectionRecord into IPCB_HealthCheckErrorRepresentation
    /// </summary>
    public class HealthCheckSelfIntersectionsRecordConverter : BasicRecordToIssuesConverter<IPCB_HealthCheckSelfIntersectionsRecord>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HealthCheckSelfIntersectionsRecordConverter" /> class.
        /// </summary>
        /// <param name="argRecord">The source record.</param>
        /// <param name="argBoard">The board.</param>
        /// <exception cref="System.ArgumentNullException">argRecord</exception>
        public HealthCheckSelfIntersectionsRecordConverter(IPCB_HealthCheckRecord argRecord,IPCB_Board argBoard)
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
            var primitive = Record.GetPrimitive();
            TCoordPoint coord;
            // The coordinate comes back already offset by the origin, which is why the plain
            // GetCoordRepresentation is used below and not the offsetting one.
            if (!RecordToIssuesConverterUtils.IsPrimitiveAlive(primitive) || !GetViolationCoordPoint(argIndex, out coord))
                return RecordToIssuesConverterUtils.DepricatedIssue;

            return $"{Strings.SelfIntersection}: {RecordToIssuesConverterUtils.GetDescriptorString(primitive)} " +
                $"{RecordToIssuesConverterUtils.GetCoordRepresentation(coord, Board)}";
        }

        /// <summary>
        /// See <see cref="BasicRecordToIssuesConverter{T}.GetViolationCoordPoint(int, out RT_PCB.TCoordPoint)"/>.
        /// </summary>
        /// <param name="argIndex"></param>
        /// <param name="argCoord"></param>
        /// <returns></returns>
        public override bool GetViolationCoordPoint(int argIndex, out TCoordPoint argCoord)
        {
            // A negative or too-large index returns false with a default point instead of reaching
            // GetPoint.
            if (argIndex < 0 || argIndex >= GetCount())
            {
                argCoord = default(TCoordPoint);
                return false;
            }

            // Only this converter reports a location without checking the primitive, so navigation
            // works even when the description is the deprecated text.
            argCoord = Record.GetPoint(argIndex);
            argCoord.x -= Board.GetState_XOrigin();
            argCoord.y -= Board.GetState_YOrigin();
            return true;
        }

        private int GetCount()
        {
            return Record.GetCount();
        }
    }
}
