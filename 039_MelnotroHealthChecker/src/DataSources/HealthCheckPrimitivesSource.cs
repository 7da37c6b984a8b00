/*
 * Gathers all board primitives whose object type is in a given set, for checks that work per
 * primitive. The constructor requires a board, a logger and a non-empty type set. GetData calls
 * GetObjects, which logs a debug start entry naming the types and collects matches through a
 * filtered board iterator. It then logs the count and a stop entry and returns the list wrapped in
 * a HealthCheckData. The iterator is created and destroyed within one call, so nothing tied to the
 * board is held between calls.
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
    public class HealthCheckPrimitivesSource : IHealthCheckDataSource
    {
        private readonly IPCB_Board2 board;
        private readonly ILogger logger;
        private readonly TObjectSet primTypes;

        public HealthCheckPrimitivesSource(IPCB_Board2 argBoard, ILogger argLogger, TObjectSet argPrimTypes)
        {
            this.board = argBoard;
            this.logger = argLogger;
            this.primTypes = argPrimTypes;

            if (this.board == null)
            {
                throw new ArgumentNullException("board");
            }
            if (this.logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            // An empty set throws ArgumentException here, so later code can rely on at least one
            // type being present.
            if (this.primTypes.GetValues().Length == 0)
            {
                throw new ArgumentException("primTypes");
            }
        }

        public HealthCheckData GetData()
        {
            return new HealthCheckData(GetObjects());
        }

        private IList<IAgileObject> GetObjects()
        {
            var methodName = ClassNameGetter.Get(this) + "." + System.Reflection.MethodBase.GetCurrentMethod().Name +
                             "(" + GetLoggerDescription() + ")";
            this.logger.LogStartProcess(methodName, "", TLogLevel.eLogLevel_Debug);

            IList<IAgileObject> result = CollectPrimitivesToCheck(primTypes);

            this.logger.Debug(string.Format("{0}.Count={1}", methodName, result.Count));
            this.logger.LogStopProcess(methodName, "", TLogLevel.eLogLevel_Debug);
            return result;
        }

        private string GetLoggerDescription()
        {
            return "primTypes=" + GetPrimTypes();
        }

        private string GetPrimTypes()
        {
            string types = "";
            // Joins the values' ToString names with commas, adding a comma only while i is below
            // numberOfTypes - 1. Three values give "A,B,C" with no trailing comma.
            int numberOfTypes = primTypes.GetValues().GetLength(0);
            for (Int32 i = 0; i < numberOfTypes; i++)
            {
                types += primTypes.GetValues()[i].ToString();
                if (i != numberOfTypes - 1)
                {
                    types += ",";
                }
            }

            return types;
        }

        private IList<IAgileObject> CollectPrimitivesToCheck(TObjectSet argPrimTypes)
        {
            IList<IAgileObject> result = new List<IAgileObject>();

            IPCB_BoardIterator itr = board.BoardIterator_Create();

            try
            {
                // The filter limits FirstPCBObject and NextPCBObject to the requested types, and
                // the walk ends when NextPCBObject returns null.
                itr.AddFilter_ObjectSet(argPrimTypes);
                IPCB_Primitive prim = itr.FirstPCBObject();

                while (prim != null)
                {
                    result.Add(prim as IAgileObject);
                    prim = itr.NextPCBObject();
                }
            }
            finally
            {
                // Placed in finally so the iterator is destroyed even if filtering or iteration
                // throws.
                board.BoardIterator_Destroy(ref itr);
            }

            return result;
        }
    }
}
