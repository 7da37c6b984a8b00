/*
 * Supplies every pin pair of the board as an object to check. GetObjects walks the board's
 * pin-pair manager by index and adds each entry, with debug start and stop log entries around the
 * walk. GetData wraps the resulting list in a HealthCheckData.
 */
using PCBInterfaces;
using RT_LoggerInterfaces;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Melnotro.HealthChecker.DataSources
{
    [ExcludeFromCodeCoverage]
    public class HealthCheckPinPairsSource : IHealthCheckDataSource
    {
        private readonly IPCB_Board2 board;
        private readonly ILogger logger;

        public HealthCheckPinPairsSource(IPCB_Board2 argBoard, ILogger argLogger)
        {
            this.board = argBoard;
            this.logger = argLogger;

            if (this.board == null)
            {
                throw new ArgumentNullException("board");
            }
            if (this.logger == null)
            {
                throw new ArgumentNullException("logger");
            }
        }

        public HealthCheckData GetData()
        {
            return new HealthCheckData(GetObjects());
        }

        private IList<IAgileObject> GetObjects()
        {
            var methodName = ClassNameGetter.Get(this) + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            this.logger.LogStartProcess(methodName, "", TLogLevel.eLogLevel_Debug);

            IList<IAgileObject> result = new List<IAgileObject>();
            IPCB_PinPairsManager pinPairManager = this.board.GetState_PinPairsManager();
            // The count is read once before the loop; with zero pin pairs the list comes back
            // empty.
            int pinPairsCount = pinPairManager.GetState_PinPairsCount();

            for (int index = 0; index < pinPairsCount; index++)
            {
                // Each pin pair passes through an IPCB_Primitive cast and then an IAgileObject
                // cast. An entry that supports neither becomes a null item rather than being
                // skipped.
                var pp = pinPairManager.GetState_PinPairs(index) as IPCB_Primitive;
                result.Add(pp as IAgileObject);
            }

            this.logger.LogStopProcess(methodName, "", TLogLevel.eLogLevel_Debug);
            return result;
        }
    }
}
