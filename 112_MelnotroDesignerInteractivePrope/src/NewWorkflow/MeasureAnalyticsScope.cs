/*
 * Times an edit and reports it to an analytics service: the constructor may report a property
 * change and starts a stopwatch, and Dispose stops it and reports the elapsed milliseconds, so
 * callers wrap the edit in a using block.
 */
using System;
using System.Diagnostics;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;

public class MeasureAnalyticsScope : IDisposable
{
	private readonly IAnalyticsService? analyticsService;
	private readonly string scope;
	private readonly string analyticsPropName;
	private readonly Stopwatch? sw;

	public MeasureAnalyticsScope(IAnalyticsService? analyticsService, string scope, string analyticsPropName, bool reportStartChanging = true)
	{
		this.analyticsService = analyticsService;
		this.scope = scope;
		this.analyticsPropName = analyticsPropName;

		if (analyticsService != null && analyticsService.Enabled && !string.IsNullOrEmpty(scope) && !string.IsNullOrEmpty(analyticsPropName))
		{
			if (reportStartChanging)
				analyticsService.ReportPropertyValueChangedNewWorkflow(scope, analyticsPropName);

			sw = Stopwatch.StartNew();
		}
	}

	public void Dispose()
	{
		// The stopwatch is only created when the service is present and enabled and both names are
		// non-empty, so a null stopwatch means nothing is reported.
		if (sw == null)
			return;

		sw.Stop();
		analyticsService!.ReportPropertyEditingTimeNewWorkflow(scope, analyticsPropName, sw.ElapsedMilliseconds);
	}
}
