/*
 * Gives the analytics key for a health check from IAnalyticsNameGetter. Checks without that
 * interface all get one fixed text, so they share a single key.
 */
using Melnotro.HealthChecker.HealthChecks.Common;

namespace Melnotro.HealthChecker
{
	public static class HealthCheckAnalyticsNameGetter
	{
		public static string Get(IHealthCheck argHealthCheck)
		{
			if (!(argHealthCheck is IAnalyticsNameGetter))
			{
				return "Analytics name doesn't registred for type argHealthCheck";
			}

			return (argHealthCheck as IAnalyticsNameGetter).GetAnalyticsName();
		}
	}
}
