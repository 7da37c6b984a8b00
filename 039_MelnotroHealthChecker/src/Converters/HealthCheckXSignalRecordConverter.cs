using RT_PCB;

namespace Melnotro.HealthChecker.Converters
{
    /// <summary>
    /// A class for converting HealthCheckXSignalRecord into IPCB_HealthCheckErrorRepresentation
    /// </summary>
    public class HealthCheckXSignalRecordConverter : BasicRecordToIssuesConverter<IPCB_HealthCheckPinPairRecord>
    {
        /// <summary>
        /// Appended before the record's own description; it is not checked, so a null prefix yields
        /// a message starting with ": ".
        /// </summary>
        private readonly string violationPrefix;

        /// <summary>
        /// Initializes a new instance of the <see cref="HealthCheckXSignalRecordConverter" /> class.
        /// </summary>
        /// <param name="argRecord">The source record.</param>
        /// <param name="argBoard">The board.</param>
        /// <param name="argViolationPrefix">The violation description prefix.</param>
        /// <exception cref="System.ArgumentNullException">argRecord</exception>
        public HealthCheckXSignalRecordConverter(IPCB_HealthCheckRecord argRecord, IPCB_Board argBoard, string argViolationPrefix)
            : base(argRecord, argBoard)
        {
            violationPrefix = argViolationPrefix;
        }

        /// <summary>
        /// See <see cref="BasicRecordToIssuesConverter{T}.GetViolationDescription(int)"/>.
        /// </summary>
        /// <param name="argIndex"></param>
        /// <returns></returns>
        public override string GetViolationDescription(int argIndex)
        {
            // Only liveness is checked here, not board membership, so the description is still
            // built for a live primitive that is off the board.
            if (!RecordToIssuesConverterUtils.IsPrimitiveAlive(Record.GetPrimitive()))
                return RecordToIssuesConverterUtils.DepricatedIssue;

            // Unlike the other converters, this one ignores argIndex and reports no location,
            // keeping the base class's false coordinate.
            return $"{violationPrefix}: {Record.GetDescription()}";
        }
    }
}
