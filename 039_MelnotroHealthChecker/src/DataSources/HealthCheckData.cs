/*
 * Holder for the list of objects a data source gathers for checking. A null list is rejected at
 * construction.
 */
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Melnotro.HealthChecker.DataSources
{
    [ExcludeFromCodeCoverage]
    public class HealthCheckData
    {
        public HealthCheckData(IList<IAgileObject> argObjects)
        {
            this.objects = argObjects;

            if (this.objects == null)
            {
                throw new ArgumentNullException("objects");
            }
        }

        public IList<IAgileObject> GetObjects()
        {
            // Returns the stored list itself, so changes made by one caller are visible to every
            // later reader.
            return this.objects;
        }

        readonly IList<IAgileObject> objects;
    }
}
