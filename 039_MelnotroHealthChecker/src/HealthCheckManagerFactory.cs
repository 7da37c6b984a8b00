/*
 * Builds a HealthCheckManager for the board set through SetBoard. It wires in the client logger
 * and analytics monitor, a data-source factory, a trait provider, the rules and the context
 * getter, then registers the main observer that keeps results for replays. Any exception while
 * building returns a HealthCheckManagerOnFailStub instead, so callers get a manager object either
 * way.
 */
using Melnotro.HealthChecker.DataSources;
using DXP;
using Melnotro.HealthChecker.HealthChecks;
using Melnotro.HealthChecker.HealthChecks.Common;
using RT_AnalyticsMonitorInterface;
using RT_LoggerInterfaces;
using RT_PCB;
using System.Diagnostics.CodeAnalysis;
using IPrimitive = RT_PCB.IPCB_Primitive;
using ILogger = RT_LoggerInterfaces.ILogger;
using IAnalyticsMonitor = RT_AnalyticsMonitorInterface.IAnalyticsMonitor;
using RT_ClientServerInterface;

namespace Melnotro.HealthChecker
{
	[ExcludeFromCodeCoverage]
	public class HealthCheckManagerFactory : IPCB_HealthCheckManagerFactory
	{
		private PCBInterfaces.IPCB_Board2 board;

		public IPCB_HealthCheckManager GetHealthCheckManager()
		{
			ILogger logger = null;
			try
			{
				logger = GetLogger(DXP.GlobalVars.ClientApi);
				IAnalyticsMonitor2 argAnalyticsMonitor = GetAnalyticsMonitor(DXP.GlobalVars.ClientApi);
				HealthCheckDataSourceFactory dataSourceFactory = new HealthCheckDataSourceFactory(board, logger);
				HealthCheckTraitProvider argHealthCheckTraitFactory = new HealthCheckTraitProvider(EDP.GlobalVars.ProductFeatures, board);
				HealthCheckRules argRules = new HealthCheckRules(dataSourceFactory, argHealthCheckTraitFactory);
				HealthCheckDynamicContextGetter argHealthCheckContextGetter = new HealthCheckDynamicContextGetter(board);
				HealthCheckManager healthCheckManager = new HealthCheckManager(argAnalyticsMonitor, logger, argRules, argHealthCheckContextGetter, argHealthCheckTraitFactory);
				HealthCheckManagerMainObserver observer = new HealthCheckManagerMainObserver();
				healthCheckManager.AddObserver(observer);
				return healthCheckManager;
			}
			catch
			{
				if (logger != null)
				{
					logger.Info("HealthCheckManagerFactory.GetHealthCheckManager failed due to exception while HealthCheckManager initialization, HealthCheckManagerOnFailStub will used");
				}
				return new HealthCheckManagerOnFailStub(logger);
			}
		}

		/// <summary>
		/// A board that does not implement IPCB_Board2 is stored as null. GetHealthCheckManager
		/// then fails, at the latest in the context getter's null check, and returns the stub.
		/// </summary>
		public void SetBoard(IPrimitive argBoard)
		{
			board = argBoard as PCBInterfaces.IPCB_Board2;
		}

		private static IAnalyticsMonitor2 GetAnalyticsMonitor(IClientAPI_Interface argClient)
		{
			// A monitor that is not an IAnalyticsMonitor2 becomes null, which the manager
			// constructor rejects, leading to the stub.
			return argClient.GetAnalyticsMonitor() as IAnalyticsMonitor2;
		}

		private static ILogger GetLogger(IClientAPI_Interface argClient)
		{
			return argClient.GetLogManager().CreateLogger("PCBHealthChecker");
		}
	}
}
