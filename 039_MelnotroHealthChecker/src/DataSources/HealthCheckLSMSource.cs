/*
 * Supplies the board's master layer stack as the only object to check, wrapped in a
 * HealthCheckData. Gathering runs in GetObjects, between debug-level start and stop log entries
 * named after the class and method.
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
    public class HealthCheckLSMSource : IHealthCheckDataSource
    {
        private readonly IPCB_Board2 board;
        private readonly ILogger logger;

        public HealthCheckLSMSource(IPCB_Board2 argBoard, ILogger argLogger)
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
            // Yields a name of the form "<class>.GetObjects", used to pair the start and stop
            // entries.
            var methodName = ClassNameGetter.Get(this) + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
            this.logger.LogStartProcess(methodName, "", TLogLevel.eLogLevel_Debug);

            IList<IAgileObject> result = new List<IAgileObject>();
            IPCB_MasterLayerStack masterLayerStack = board.GetState_MasterStack();
            // The stack is added through an as-cast. The list therefore always has exactly one
            // entry, and that entry is null if the stack does not expose IAgileObject.
            result.Add(masterLayerStack as IAgileObject);

            this.logger.LogStopProcess(methodName, "", TLogLevel.eLogLevel_Debug);
            return result;
        }
    }
}
