using System;

using RT_PCB;

namespace Melnotro.HealthChecker.Converters
{
    /// <summary>
    /// A base class for converting HealthCheckRecord into IPCB_HealthCheckErrorRepresentation
    /// </summary>
    public abstract class BasicRecordToIssuesConverter<T> : IPCB_HealthCheckRecordRepresentation
    {
        /// <summary>
        /// The source record.
        /// </summary>
        protected readonly T Record;
        /// <summary>
        /// The board.
        /// </summary>
        protected readonly IPCB_Board Board;

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicRecordToIssuesConverter{T}" /> class.
        /// </summary>
        /// <param name="argRecord">The source record.</param>
        /// <param name="argBoard">The board represented.</param>
        /// <exception cref="System.ArgumentNullException">argRecord</exception>
        public BasicRecordToIssuesConverter(IPCB_HealthCheckRecord argRecord, IPCB_Board argBoard)
        {
            // A hard cast, so a record of the wrong kind throws InvalidCastException at
            // construction, and a null record is stored as null.
            Record = (T) argRecord;
            Board = argBoard;
        }

        /// <summary>
        /// See <see cref="IPCB_HealthCheckRecordRepresentation.GetHealthCheckRecord"/>.
        /// </summary>
        /// <returns></returns>
        public IPCB_HealthCheckRecord GetHealthCheckRecord()
        {
            // Uses as, so it returns null when T does not implement IPCB_HealthCheckRecord.
            return Record as IPCB_HealthCheckRecord;
        }

        /// <summary>
        /// Get issue description
        /// </summary>
        /// <param name="argIndex">Index of the violation</param>
        public abstract string GetViolationDescription(int argIndex);

        /// <summary>
        /// Get violation location
        /// </summary>
        /// <param name="argIndex"></param>
        /// <param name="argCoord">Violation location</param>
        /// <returns>True if coorinate was obtained</returns>
        public virtual bool GetViolationCoordPoint(int argIndex, out TCoordPoint argCoord)
        {
            // Default for converters with no location: a zero point and false, which callers read
            // as "nothing to navigate to".
            argCoord = default(TCoordPoint);
            return false;
        }
    }
}
