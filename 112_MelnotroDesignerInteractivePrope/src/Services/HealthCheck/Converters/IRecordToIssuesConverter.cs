/*
 * Declares a contract that turns one PCB health check record, read together with its board, into a
 * sequence of health check issues.
 */
using System.Collections.Generic ;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects ;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services.HealthCheck.Converters
{
    public interface IRecordToIssuesConverter
    {
        /// <summary>
        /// A single record can yield several issues or none.
        /// </summary>
        IEnumerable<HealthCheckIssueDataObject> Get ( RT_PCB.IPCB_HealthCheckRecord record ,
                                                      RT_PCB.IPCB_Board board ) ;
    }
}
