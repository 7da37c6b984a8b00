/*
 * Data source that hands the board itself to checks as a one-item object list.
 */
using RT_PCB;
using PCBInterfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Melnotro.HealthChecker.DataSources
{
    [ExcludeFromCodeCoverage]
    public class HealthCheckBoardSource : IHealthCheckDataSource
    {
        private readonly IPCB_Board2 board;

        public HealthCheckBoardSource(IPCB_Board2 argBoard)
        {
            this.board = argBoard;

            if (this.board == null)
            {
                // The field is assigned before this test, so a null board throws here and no
                // instance is created.
                throw new ArgumentNullException("board");
            }
        }

        public HealthCheckData GetData()
        {
            return new HealthCheckData(new List<IAgileObject> { this.board as IAgileObject });
        }
    }
}
