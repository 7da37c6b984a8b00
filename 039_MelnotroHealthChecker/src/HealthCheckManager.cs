/*
 * Runs health checks over board objects for one scope or one check id, passes records and progress
 * to registered observers, and for whole-board runs reports violation counts to an analytics
 * monitor. A run looks up the scope's data sources and their checks, pairs each check with an
 * optional dynamic context, and fetches objects only for sources that kept at least one check. It
 * then calls every remaining check on every object. Observers get OnStart and an initial progress
 * per distinct check id, then records and progress as checks fire, and finally OnDone or
 * OnCancelled for each id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Melnotro.HealthChecker.DataSources;
using Melnotro.HealthChecker.HealthChecks;
using Melnotro.HealthChecker.HealthChecks.Common;
using RT_AnalyticsMonitorInterface;
using RT_PCB;
using ILogger = RT_LoggerInterfaces.ILogger;
using TLogLevel = RT_LoggerInterfaces.TLogLevel;

namespace Melnotro.HealthChecker
{
	public class HealthCheckManager : IPCB_HealthCheckManager, IPCB_HealthCheckManagerObservable
	{
		private readonly IAnalyticsMonitor2 analyticsMonitor;
		private readonly ILogger logger;
		private readonly HealthCheckRulesBase checksByScope;
		private readonly HealthCheckDynamicContextGetter healthCheckContextGetter;
		private readonly IHealthCheckTraitProvider healthCheckTraitFactory;
		/// <summary>
		/// Notification targets in registration order. Duplicates are allowed and each copy is
		/// notified. ResendLastResults reads stored results only from
		/// HealthCheckManagerMainObserver entries, which the factory registers.
		/// </summary>
		private IList<IPCB_HealthCheckManagerObserver> observers;
		/// <summary>
		/// Created per manager and only handed out by GetHealthChecksStorage; the checking code
		/// here never touches it.
		/// </summary>
		private readonly IPCB_HealthChecksStorage healthCheckStorage = new HealthCheckStorage();

		/// <summary>
		/// Every dependency is required. A null one throws ArgumentNullException naming the field,
		/// before the observer list exists.
		/// </summary>
		public HealthCheckManager(
			IAnalyticsMonitor2 argAnalyticsMonitor,
			ILogger argLogger,
			HealthCheckRulesBase argRules,
			HealthCheckDynamicContextGetter argHealthCheckContextGetter,
			IHealthCheckTraitProvider argHealthCheckTraitFactory)
		{
			analyticsMonitor = argAnalyticsMonitor;
			logger = argLogger;
			checksByScope = argRules;
			healthCheckContextGetter = argHealthCheckContextGetter;
			healthCheckTraitFactory = argHealthCheckTraitFactory;
			if (analyticsMonitor == null) {
				throw new ArgumentNullException("analyticsMonitor");
			}
			if (checksByScope == null) {
				throw new ArgumentNullException("checksByScope");
			}
			if (logger == null) {
				throw new ArgumentNullException("logger");
			}
			if (healthCheckContextGetter == null) {
				throw new ArgumentNullException("healthCheckContextGetter");
			}
			if (healthCheckTraitFactory == null) {
				throw new ArgumentNullException("healthCheckTraitFactory");
			}
			observers = new List<IPCB_HealthCheckManagerObserver>();
		}

		/// <summary>
		/// All five notification helpers share this shape. They walk observers in order and skip
		/// null entries. When argSkipMainObserver is set, they also skip
		/// HealthCheckManagerMainObserver instances, so a replay of that observer's stored results
		/// is not fed back into it.
		/// </summary>
		private void OnStart(THealthCheckId argHealthCheckId, bool argSkipMainObserver = false)
		{
			foreach (IPCB_HealthCheckManagerObserver observer in observers)
			{
				if (argSkipMainObserver && observer is HealthCheckManagerMainObserver)
				{
					continue;
				}
				if (observer != null)
				{
					observer.OnStart(argHealthCheckId);
				}
			}
		}

		private void OnDone(THealthCheckId argHealthCheckId, bool argSkipMainObserver = false)
		{
			foreach (IPCB_HealthCheckManagerObserver observer in observers)
			{
				if (argSkipMainObserver && observer is HealthCheckManagerMainObserver)
				{
					continue;
				}
				if (observer != null)
				{
					observer.OnDone(argHealthCheckId);
				}
			}
		}

		private void OnCancelled(THealthCheckId argHealthCheckId, bool argSkipMainObserver = false)
		{
			foreach (IPCB_HealthCheckManagerObserver observer in observers)
			{
				if (argSkipMainObserver && observer is HealthCheckManagerMainObserver)
				{
					continue;
				}
				if (observer != null)
				{
					observer.OnCancelled(argHealthCheckId);
				}
			}
		}

		private void OnAddRecord(IPCB_HealthCheckRecord argRecord, bool argSkipMainObserver = false)
		{
			foreach (IPCB_HealthCheckManagerObserver observer in observers)
			{
				if (argSkipMainObserver && observer is HealthCheckManagerMainObserver)
				{
					continue;
				}
				if (observer != null)
				{
					observer.OnAddRecord(argRecord);
				}
			}
		}

		private void OnReportProgress(THealthCheckId argHealthCheckId, int argCurrentCount, int argTotalCount, bool argSkipMainObserver = false)
		{
			foreach (IPCB_HealthCheckManagerObserver observer in observers)
			{
				if (argSkipMainObserver && observer is HealthCheckManagerMainObserver)
				{
					continue;
				}
				if (observer != null)
				{
					observer.OnReportProgress(argHealthCheckId, argCurrentCount, argTotalCount);
				}
			}
		}

		public void CheckObjects(THealthCheckScope argHealthCheckScope, IPCB_Canceler argCanceler)
		{
			SafeAPIExecutor.Execute(() => CheckObjectsInternal(argHealthCheckScope, argCanceler), logger);
		}

		public void CheckObjects(THealthCheckId argHealthCheckId, IPCB_Canceler argCanceler)
		{
			SafeAPIExecutor.Execute(() => {
				// Only checks with this id run, and they are taken from the rules entry for the
				// default scope value. A check listed only under other scopes is not found here.
				Func<IHealthCheck, bool> funcFilter = argHealthCheck => argHealthCheck.HealthCheckId() == argHealthCheckId;
				CheckObjectsInternal(default(THealthCheckScope), argCanceler, funcFilter);
			}, logger);
		}

		public void ResendLastResults(THealthCheckId argHealthCheckId)
		{
			SafeAPIExecutor.Execute(() => {
				// With no observers there is nothing to replay to.
				if (observers.Count == 0)
				{
					return;
				}
				foreach (IPCB_HealthCheckManagerObserver observer in observers)
				{
					if (observer is HealthCheckManagerMainObserver)
					{
						HealthCheckManagerMainObserver.HealthCheckResults? results = (observer as HealthCheckManagerMainObserver).GetResults(argHealthCheckId);
						// The replay follows the order of a live run: start, progress, records,
						// done. With no stored results, progress goes out as 0 of 0.
						OnStart(argHealthCheckId, true);
						if (results.HasValue && results.HasValue && results.Value.Data != null)
						{
							OnReportProgress(argHealthCheckId, results.Value.CurrentCount, results.Value.TotalCount, true);
							foreach (IPCB_HealthCheckRecord record in results.Value.Data)
							{
								OnAddRecord(record, true);
							}
						}
						else
						{
							OnReportProgress(argHealthCheckId, 0, 0, true);
						}
						OnDone(argHealthCheckId, true);
					}
				}
			}, logger);
		}

		public void AddObserver(IPCB_HealthCheckManagerObserver argHealthCheckManagerObserver)
		{
			SafeAPIExecutor.Execute(() => {
				// Null is ignored silently. Remove takes out only the first matching entry, so an
				// observer added twice stays registered once.
				if (argHealthCheckManagerObserver == null)
				{
					return;
				}
				observers.Add(argHealthCheckManagerObserver);
			}, logger);
		}

		public void RemoveObserver(IPCB_HealthCheckManagerObserver argHealthCheckManagerObserver)
		{
			SafeAPIExecutor.Execute(() => {
				if (argHealthCheckManagerObserver == null)
				{
					return;
				}
				observers.Remove(argHealthCheckManagerObserver);
			}, logger);
		}

		public IPCB_HealthChecksStorage GetHealthChecksStorage()
		{
			return healthCheckStorage;
		}

		/// <summary>
		/// Counts objects across all prepared sources, null entries included. For example, sources
		/// of 10 and 5 objects give 15. Only the opening progress report uses this total; later
		/// reports use per-source counts.
		/// </summary>
		private static int GetObjectsCount(IList<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>> argChecksWithObjectsSources)
		{
			int result = 0;
			foreach (Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>> check in argChecksWithObjectsSources)
			{
				result += check.Item1.GetObjects().Count;
			}
			return result;
		}

		/// <summary>
		/// Deduplicates ids so a check listed under several data sources gets just one start and
		/// one end notification.
		/// </summary>
		private static HashSet<THealthCheckId> GetCheckIdSet(IList<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>> argChecksWithObjectsSources)
		{
			HashSet<THealthCheckId> checkIdSet = new HashSet<THealthCheckId>();
			foreach (Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>> checkWithObjects in argChecksWithObjectsSources)
			{
				foreach (Tuple<IHealthCheck, IHealthCheckCommonContext> checkCommonContext in checkWithObjects.Item2)
				{
					THealthCheckId healthCheckId = checkCommonContext.Item1.HealthCheckId();
					checkIdSet.Add(healthCheckId);
				}
			}
			return checkIdSet;
		}

		/// <summary>
		/// Returns without notifying anyone when the scope has no description, no data sources, or
		/// no check left after filtering.
		/// </summary>
		private void CheckObjectsInternal(THealthCheckScope argHealthCheckScope, IPCB_Canceler argCanceler, Func<IHealthCheck, bool> argCheckFlter = null)
		{
			ISet<DataSourceChecks> checksWithDataSource = GetDataSourceForScope(argHealthCheckScope);
			if (checksWithDataSource == null)
			{
				return;
			}
			List<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>> preparedData = GetPreparedDataFromSources(checksWithDataSource, argCheckFlter);
			if (preparedData.Count > 0)
			{
				CheckObjectsInternalWithTimeMeasurement(argHealthCheckScope, preparedData, argCanceler);
			}
		}

		private ISet<DataSourceChecks> GetDataSourceForScope(THealthCheckScope argHealthCheckScope)
		{
			IHealthCheckScopeDescription scopeDescription;
			// An unknown scope and a scope with an empty source set both yield null, and the
			// caller treats them alike.
			if (!checksByScope.TryGetValue(argHealthCheckScope, out scopeDescription))
			{
				return null;
			}
			ISet<DataSourceChecks> checksWithDataSource = scopeDescription.GetChecksWithDataSource();
			if (checksWithDataSource.Count == 0)
			{
				return null;
			}
			return checksWithDataSource;
		}

		private List<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>> GetPreparedDataFromSources(ISet<DataSourceChecks> checksWithDataSource, Func<IHealthCheck, bool> argCheckFlter)
		{
			List<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>> preparedData = new List<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>>();
			// Logged as a detailed-level process around the data collection step.
			string txtFuncCall = ClassNameGetter.Get(this) + ".RunCheckObjectsForScope.CollectDataFromDataSources";
			logger.LogStartProcess(txtFuncCall, "", TLogLevel.LOG_LEVEL_DETAILED);
			foreach (DataSourceChecks dataSourceChecks in checksWithDataSource)
			{
				// Checks are filtered first so GetData is called only for sources that still have
				// a check to run.
				List<Tuple<IHealthCheck, IHealthCheckCommonContext>> checksWithContext = DecorateChecksWithContexts(dataSourceChecks.HealthChecks, argCheckFlter);
				if (checksWithContext.Count != 0)
				{
					preparedData.Add(new Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>(dataSourceChecks.HealthCheckDataSource.GetData(), checksWithContext));
				}
			}
			logger.LogStopProcess(txtFuncCall, "", TLogLevel.LOG_LEVEL_DETAILED);
			return preparedData;
		}

		/// <summary>
		/// Catches and logs any exception from the run at error level, so errors raised by a check
		/// do not reach CheckObjects' caller from here.
		/// </summary>
		private void CheckObjectsInternalWithTimeMeasurement(THealthCheckScope argHealthCheckScope, List<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>> argpPreparedData, IPCB_Canceler argCanceler)
		{
			string funcName = ClassNameGetter.Get(this) + ".CheckObjectsInternalSafe()";
			logger.LogStartProcess(funcName, "", TLogLevel.LOG_LEVEL_DETAILED);
			try
			{
				CheckObjectsInternalWithAnalyticsIfNeeded(argHealthCheckScope, argpPreparedData, argCanceler);
			}
			catch (Exception ex)
			{
				logger.Log(TLogLevel.LOG_LEVEL_ERROR, ex.ToString());
			}
			finally
			{
				logger.LogStopProcess(funcName, "", TLogLevel.LOG_LEVEL_DETAILED);
			}
			return;
		}

		private List<Tuple<IHealthCheck, IHealthCheckCommonContext>> DecorateChecksWithContexts(IList<IHealthCheck> argChecks, Func<IHealthCheck, bool> filter = null)
		{
			List<Tuple<IHealthCheck, IHealthCheckCommonContext>> checksWithContext = new List<Tuple<IHealthCheck, IHealthCheckCommonContext>>();
			foreach (IHealthCheck check in argChecks)
			{
				// A null filter keeps every check.
				if (filter == null || (filter != null && filter(check)))
				{
					checksWithContext.Add(GetHealthCheckWithContext(check));
				}
			}
			return checksWithContext;
		}

		private Tuple<IHealthCheck, IHealthCheckCommonContext> GetHealthCheckWithContext(IHealthCheck argCheck)
		{
			// The context is null for checks without a dynamic context, and that null is passed to
			// Check as it is.
			IHealthCheckCommonContext context = healthCheckContextGetter.Get(argCheck);
			return new Tuple<IHealthCheck, IHealthCheckCommonContext>(argCheck, context);
		}

		private void CheckObjectsInternalWithAnalyticsIfNeeded(THealthCheckScope argHealthCheckScope, IList<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>> argChecksWithObjectsSources, IPCB_Canceler argCanceler)
		{
			bool isReportInvalid = true;
			AnalyticsMonitorContext? analyticsMonitorContext;
			analyticsMonitorContext = null;
			// Analytics are collected only for whole-board runs; other scopes pass a null context
			// down and skip every report.
			if (THealthCheckScope.HC_SCOPE_ALL_BOARD == argHealthCheckScope)
			{
				analyticsMonitorContext = new AnalyticsMonitorContext?(StartAnalyticsMonitor());
			}
			try
			{
				if (analyticsMonitorContext != null)
				{
					// Seeds every check with zero violations so checks that never fire still show
					// up in the session.
					InitAnalyticsReportWithZeroViolations(argChecksWithObjectsSources, analyticsMonitorContext);
				}
				CheckObjectsRaw(argChecksWithObjectsSources, argCanceler, analyticsMonitorContext);
				// Reached only when CheckObjectsRaw returns normally, which includes a cancelled
				// run.
				isReportInvalid = false;
			}
			finally
			{
				if (analyticsMonitorContext != null)
				{
					if (isReportInvalid)
					{
						// After an exception the numeric keys are dropped, so no ReportValue is
						// sent. The session is still destroyed, and the bool results gathered so
						// far are still tracked.
						analyticsMonitorContext.Value.SessionReports.Clear();
					}
					FinishAnalyticsMonitor(analyticsMonitorContext);
				}
			}
		}

		private void CheckObjectsRaw(IList<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>> argChecksWithObjectsSources, IPCB_Canceler argCanceler, AnalyticsMonitorContext? argAnalyticsMonitorContext)
		{
			// Without a canceler the run cannot be cancelled.
			IsCancelledRoutine cancelledFunc = (argCanceler != null) ? new IsCancelledRoutine(argCanceler) : null;
            if (cancelledFunc != null)
            {
                cancelledFunc.StartTimeSpanBeforeCheck();
            }

			bool isCancelled = false;

			int totalObjectsToCheckCount = GetObjectsCount(argChecksWithObjectsSources);
			int checkedObjectsCount = 0;

			// Ids come from the prepared lists before any bool check removes itself from them, so
			// every id still gets its end notification.
			HashSet<THealthCheckId> checkIdSet = GetCheckIdSet(argChecksWithObjectsSources);
			try
			{
				// Begin and end notifications are bracketed by try/finally, so observers get
				// OnDone even when a check throws (isCancelled stays false).
				MarkCheckingBegin(totalObjectsToCheckCount, checkedObjectsCount, checkIdSet);
				foreach (Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>> checks in argChecksWithObjectsSources)
				{
					IList<IAgileObject> currObjects = checks.Item1.GetObjects();
					Tuple<IHealthCheck, IHealthCheckCommonContext> triggeredOnceCheck = null;
					// Progress restarts at 0 for each data source and is measured against that
					// source's own object count.
					checkedObjectsCount = 0;
					for (int i = 0; i < currObjects.Count; i++)
					{
						// Cancellation is polled before each object, so a check already running on
						// an object is not interrupted.
						if (cancelledFunc != null)
						{
							if (cancelledFunc.IsCancelled())
							{
								isCancelled = true;
								break;
							}
						}

						// Null objects are skipped without advancing the progress count.
						if (currObjects[i] == null)
						{
							continue;
						}
						this.CheckObjectRawAndReport(currObjects[i], checkedObjectsCount, currObjects.Count, checks.Item2, argAnalyticsMonitorContext, out triggeredOnceCheck);

						// A bool check that fired is removed from this source's list once the loop
						// over checks has finished. It is then not run on later objects of this
						// source. The removal changes the prepared list itself.
						if (triggeredOnceCheck != null)
						{
							checks.Item2.Remove(triggeredOnceCheck);
							triggeredOnceCheck = null;
						}

						checkedObjectsCount++;
					}

					// Stops all remaining sources. The finally block then reports OnCancelled for
					// every id.
					if (isCancelled)
					{
						return;
					}
				}
			}
			finally
			{
				MarkCheckingEnd(isCancelled, checkIdSet);
			}
		}

		private void MarkCheckingEnd(bool isCancelled, HashSet<THealthCheckId> checkIdSet)
		{
			foreach (THealthCheckId checkId in checkIdSet)
			{
				if (isCancelled)
				{
					this.OnCancelled(checkId, false);
				}
				else
				{
					this.OnDone(checkId, false);
				}
			}
		}

		/// <summary>
		/// Each id gets OnStart immediately followed by progress 0 of the total across all sources.
		/// </summary>
		private void MarkCheckingBegin(int totalObjectsToCheckCount, int checkedObjectsCount, HashSet<THealthCheckId> checkIdSet)
		{
			foreach (THealthCheckId checkId in checkIdSet)
			{
				this.OnStart(checkId, false);
				OnReportProgress(checkId, checkedObjectsCount, totalObjectsToCheckCount, false);
			}
		}

		/// <summary>
		/// The set and dictionary are reference types, so copies of this struct passed around share
		/// them, and updates made in ReportToAnalyticsMonitor are visible when the session is
		/// finished.
		/// </summary>
		private AnalyticsMonitorContext StartAnalyticsMonitor()
		{
			return new AnalyticsMonitorContext
			{
				SessionId = analyticsMonitor.CreateReportSession(),
				SessionReports = new HashSet<string>(),
				BoolChecks = new Dictionary<string, bool>()
			};
		}

		private void InitAnalyticsReportWithZeroViolations(IList<Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>>> argChecksWithObjectsSources, AnalyticsMonitorContext? argAnalyticsMonitorContext)
		{
			foreach (Tuple<HealthCheckData, List<Tuple<IHealthCheck, IHealthCheckCommonContext>>> checks in argChecksWithObjectsSources)
			{
				foreach (Tuple<IHealthCheck, IHealthCheckCommonContext> checkWithContextTuple in checks.Item2)
				{
					ReportToAnalyticsMonitor(argAnalyticsMonitorContext, HealthCheckAnalyticsNameGetter.Get(checkWithContextTuple.Item1), 0, checkWithContextTuple.Item1 is IBoolHealthCheck);
				}
			}
		}

		/// <summary>
		/// Sends one ReportValue per numeric key that was seen, destroys the session, and then
		/// tracks each bool check as a feature flag.
		/// </summary>
		private void FinishAnalyticsMonitor(AnalyticsMonitorContext? argAnalyticsMonitorContext)
		{
			foreach (string key in argAnalyticsMonitorContext.Value.SessionReports)
			{
				analyticsMonitor.ReportValue(argAnalyticsMonitorContext.Value.SessionId, key, TReportType.ERT_Default, key);
			}
			analyticsMonitor.DestroyReportSession(argAnalyticsMonitorContext.Value.SessionId);

			// Bool results go through IAnalyticsMonitor, reached by casting the injected monitor.
			IAnalyticsMonitor analyticsMonitorCasted = analyticsMonitor as IAnalyticsMonitor;
			foreach (KeyValuePair<string, bool> kvp in argAnalyticsMonitorContext.Value.BoolChecks)
			{
				analyticsMonitorCasted.TrackFeatureBoolean(kvp.Key, "", kvp.Value);
			}
		}

		/// <summary>
		/// Runs every check on one object. For each record returned, it notifies observers, reports
		/// progress and feeds analytics. If several bool checks fire on the same object, only the
		/// last of them is handed back through the out parameter.
		/// </summary>
		private void CheckObjectRawAndReport(IAgileObject argObject, int argCheckedObjectsCount, int argTotalObjectsToCheckCount, List<Tuple<IHealthCheck, IHealthCheckCommonContext>> argHealthChecks, AnalyticsMonitorContext? argAnalyticsMonitorContext, out Tuple<IHealthCheck, IHealthCheckCommonContext> argTriggeredOnceCheckToExcludeFromFurtherChecks)
		{
			argTriggeredOnceCheckToExcludeFromFurtherChecks = null;
			foreach (Tuple<IHealthCheck, IHealthCheckCommonContext> checkWithContextTuple in argHealthChecks)
			{
				// A null record means the check found nothing on this object.
				IPCB_HealthCheckRecord record = checkWithContextTuple.Item1.Check(argObject, checkWithContextTuple.Item2);
				if (record != null)
				{
					OnAddRecord(record, false);
					OnReportProgress(checkWithContextTuple.Item1.HealthCheckId(), argCheckedObjectsCount, argTotalObjectsToCheckCount, false);

					bool isBoolCheck = checkWithContextTuple.Item1 is IBoolHealthCheck;
					if (argAnalyticsMonitorContext != null)
					{
						string analyticsName = HealthCheckAnalyticsNameGetter.Get(checkWithContextTuple.Item1);
						ReportToAnalyticsMonitor(argAnalyticsMonitorContext, analyticsName, record.GetViolationsCount(), isBoolCheck);
					}

					if (isBoolCheck)
					{
						argTriggeredOnceCheckToExcludeFromFurtherChecks = checkWithContextTuple;
					}
				}
			}
		}

		/// <summary>
		/// Bool checks accumulate an OR of "has violations" per name. A 0 seed gives false, a later
		/// record with 3 violations makes it true, and it then stays true. Other checks record the
		/// name once and add each violation count as a value.
		/// </summary>
		private void ReportToAnalyticsMonitor(AnalyticsMonitorContext? argAnalyticsMonitorContext, string argAnalyticsName, int argViolationsCount, bool argIsBoolCheck)
		{
			if (argIsBoolCheck)
			{
				bool val;
				if (!argAnalyticsMonitorContext.Value.BoolChecks.TryGetValue(argAnalyticsName, out val))
				{
					argAnalyticsMonitorContext.Value.BoolChecks.Add(argAnalyticsName, argViolationsCount > 0);
					return;
				}
				argAnalyticsMonitorContext.Value.BoolChecks[argAnalyticsName] = val || argViolationsCount > 0;
				return;
			}

			if (!argAnalyticsMonitorContext.Value.SessionReports.Contains(argAnalyticsName))
			{
				argAnalyticsMonitorContext.Value.SessionReports.Add(argAnalyticsName);
			}
			analyticsMonitor.AddValue(argAnalyticsMonitorContext.Value.SessionId, argAnalyticsName, (double)argViolationsCount);
		}

		/// <summary>
		/// Forwards to the trait provider that was also given to the rules.
		/// </summary>
		public IPCB_HealthCheckTypeTrait GetHealthCheckTypeTrait(THealthCheckId argHealthCheckId)
		{
			return healthCheckTraitFactory.Get(argHealthCheckId);
		}

		/// <summary>
		/// Limits how often the canceler is asked. The canceler is asked only after the process has
		/// used at least the set delay of CPU time since the last lap. Once a cancel is seen, the
		/// result stays true.
		/// </summary>
		private class IsCancelledRoutine
		{
			private readonly Process process;
			private readonly IPCB_Canceler canceler;

			TimeSpan startLapTime;
			int maxDelayForCancelInMs;

			bool isCancelled;
			public IsCancelledRoutine(IPCB_Canceler argCanceler)
			{
				canceler = argCanceler;
				process = Process.GetCurrentProcess();
				isCancelled = false;
			}

			/// <summary>
			/// The delay defaults to 300 ms. The lap starts at the current total processor time of
			/// the process (all threads), not wall-clock time.
			/// </summary>
			public void StartTimeSpanBeforeCheck(int argMaxDelayForCancelInMs = 300)
			{
				maxDelayForCancelInMs = argMaxDelayForCancelInMs;
				startLapTime = process.TotalProcessorTime;
			}
			
			public bool IsCancelled()
			{
				if (isCancelled)
				{
					return isCancelled;
				}

				// For example, a lap started at 1000 ms CPU with a 300 ms delay: at 1200 ms
				// nothing is asked and false is returned; at 1350 ms the canceler is asked and the
				// lap restarts at 1350.
				bool actualIsCancelled = (process.TotalProcessorTime - startLapTime).TotalMilliseconds >= maxDelayForCancelInMs;

				isCancelled = actualIsCancelled && canceler.IsCancelled();

				if (actualIsCancelled)
				{
					startLapTime = process.TotalProcessorTime;
				}

				return isCancelled;
			}
		}

		/// <summary>
		/// State for one whole-board analytics session, created in StartAnalyticsMonitor and
		/// consumed in FinishAnalyticsMonitor.
		/// </summary>
		private struct AnalyticsMonitorContext
		{
			public ulong SessionId;
			public ISet<string> SessionReports;
			public IDictionary<string, bool> BoolChecks;
		}
	}
}
