/*
 * Creates the data sources that feed health checks, each bound to the board and logger validated
 * once here. Every Get call builds a new source, so sources share no state, and each gathers its
 * objects only when its GetData runs. The from-to source is a primitives source whose type set
 * holds only from-to objects. GetPrimitiveDataSource accepts any type set, but the primitives
 * source rejects an empty one.
 */
using PCBInterfaces;
using RT_LoggerInterfaces;
using RT_PCB;

namespace Melnotro.HealthChecker.DataSources
{
    public class HealthCheckDataSourceFactory : IHealthCheckDataSourceFactory
    {
        private readonly IPCB_Board2 board;
        private readonly ILogger logger;

        public HealthCheckDataSourceFactory(IPCB_Board2 argBoard, ILogger argLogger)
        {
            this.board = argBoard;
            this.logger = argLogger;

            // Both are required up front because the sources built below take one or both of them.
            if (board == null)
            {
                throw new System.ArgumentNullException("board");
            }
            if (logger == null)
            {
                throw new System.ArgumentNullException("logger");
            }
        }

        public IHealthCheckDataSource GetLSMDataSource()
        {
            return new HealthCheckLSMSource(board, logger);
        }

        public IHealthCheckDataSource GetPinPairDataSource()
        {
            return new HealthCheckPinPairsSource(board, logger);
        }

        public IHealthCheckDataSource GetFromTosDataSource()
        {
             TObjectSet primTypes = new TObjectSet();
             primTypes.Set(TObjectId.eFromToObject);
             return new HealthCheckPrimitivesSource(board, logger, primTypes);
        }

        public IHealthCheckDataSource GetPrimitiveDataSource(TObjectSet argPrimTypes)
        {
            return new HealthCheckPrimitivesSource(board, logger, argPrimTypes);
        }

        public IHealthCheckDataSource GetBoardDataSource()
        {
            return new HealthCheckBoardSource(board);
        }
    }
}
