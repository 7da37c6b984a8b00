using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;

/// <summary>
/// Source of dynamic parameters for the panel. The cache is passed in by the caller rather than
/// owned here, so several sources can share one dictionary and await the same pending
/// TaskCompletionSource for each key pair.
/// </summary>
public interface IDynamicParametersSource : IDataObject
{
	/// <summary>
	/// Gets the read-only collection of dynamic parameters.
	/// </summary>
	IReadOnlyCollection<IDynamicParameter> DynamicParameters { get; }

	/// <summary>
	/// Sets a flag indicating that dynamic parameters need to be refreshed.
	/// </summary>
	void SetNeedsDynamicParametersRefresh();

	/// <summary>
	/// Loads dynamic parameters asynchronously using the provided cache.
	/// </summary>
	/// <param name="cache">The cache dictionary containing task completion sources for parameter collections.</param>
	/// <returns>True if the parameters were loaded successfully, false otherwise.</returns>
	Task<bool> LoadDynamicParametersAsync(
		Dictionary<(string, string), TaskCompletionSource<IReadOnlyCollection<IDynamicParameter>>> cache);
}
