/*
 * Turns one health-check record into issue data objects, one for each violation the record
 * reports. It asks the manager for the record's type trait, gets a representation from that trait,
 * and passes it to each issue as a description lookup. The method is an iterator, so nothing runs
 * until the caller enumerates the result.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services.HealthCheck.Converters
{
    public class HealthCheckConverterAdapter : IRecordToIssuesConverter
    {
        private readonly IPCB_HealthCheckManager healthCheckManager;
        public HealthCheckConverterAdapter(IPCB_HealthCheckManager healthCheckManager)
        {
            this.healthCheckManager = healthCheckManager;
        }

        public IEnumerable<HealthCheckIssueDataObject> Get(IPCB_HealthCheckRecord record, IPCB_Board board)
        {
            var typeTrait = healthCheckManager.GetHealthCheckTypeTrait(record.GetCheckId());
            var representation = typeTrait.GetHealthCheckRecordRepresentation(record);
            // With no representation, the sequence holds a single null element rather than being
            // empty, so consumers must be ready for a null issue.
            if (representation == null)
            {
                yield return null;
                yield break;
            }

            var issueCount = record.GetViolationsCount();
            _ = record.GetCheckId();
            for (int i = 0; i < issueCount; i++)
            {
                    // The index runs from zero to one less than the violation count: a count of 3
                    // gives indices 0, 1 and 2. The lambda captures the representation, so each
                    // description is fetched only when an issue asks for it.
                    yield return new HealthCheckIssueDataObject(record, i, typeTrait, 
                        (index) => representation.GetViolationDescription(index));
            }
        }
    }
}
