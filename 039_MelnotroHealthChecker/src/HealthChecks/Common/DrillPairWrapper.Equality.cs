using System;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public partial class DrillPairWrapper
    {
        /// <summary>
        /// Two pairs are equal when they span the same layers with the same drill type.
        /// </summary>
        public bool Equals(DrillPairWrapper other)
        {
            return (object)other != null && data.Equals(other.data);
        }
    }
}
