using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;

/// <summary>
/// Provides helper methods for managing accumulated changes and applying cumulative changes to data objects.
/// </summary>
public static class AccumulatedChangesHelper
{
	/// <summary>
	/// Applies all accumulated changes to the specified list of accumulate change proxy data objects.
	/// </summary>
	/// <param name="accumulateChangeProxies"> List of accumulate change proxy data objects to apply changes to. </param>
	public static void ApplyAccumulatedChanges(IReadOnlyList<IAccumulateChangesProxyDataObject> accumulateChangeProxies)
	{
		if (accumulateChangeProxies.Count == 0)
			return;

		// Every proxy is flagged before the group update opens, so none sees a change from another
		// proxy as a fresh edit to accumulate.
		foreach (var proxyDataObject in accumulateChangeProxies)
			proxyDataObject.SetApplyingAccumulationChanges();

		try
		{
			// The group update wraps all proxies at once, so their changes are ended together when
			// the scope is disposed, even if one proxy throws.
			using var groupUpdateScope = new GroupUpdateScope<IAccumulateChangesProxyDataObject>(accumulateChangeProxies, false);

			foreach (var proxyDataObject in accumulateChangeProxies)
			{
				proxyDataObject.BeforeApplyCumulativeChanges();
				proxyDataObject.SendChangesAndClear();
				proxyDataObject.ApplyCumulativeChanges();
			}
		}
		finally
		{
			// Runs even on failure, so no proxy stays flagged as applying once this method
			// returns.
			foreach (var proxyDataObject in accumulateChangeProxies)
				proxyDataObject.UnsetApplyingAccumulationChanges();
		}
	}

	/// <summary>
	/// Cancels all cumulative changes the specified list of accumulate change proxy data objects.
	/// </summary>
	/// <param name="accumulateChangeProxies"> List of accumulate change proxy data objects . </param>
	public static void CancelAccumulatedChanges(IReadOnlyList<IAccumulateChangesProxyDataObject> accumulateChangeProxies)
	{
		// Each proxy's pending changes are dropped with no group update, because nothing is sent
		// to the data objects.
		foreach (var proxyDataObject in accumulateChangeProxies)
			proxyDataObject.ClearChanges(true);
	}
}
