/*
 * Keeps a component's dynamic parameters as a read-only list and loads them from its vault and
 * item GUIDs only when marked as needing a refresh. The async load clears the list and returns
 * false for a missing or unavailable component. Otherwise it takes the result from a shared cache
 * of TaskCompletionSource objects keyed by those GUIDs, or becomes the loader for that key and
 * completes the cache entry with its result or error. The bool result tells the caller whether the
 * list should be treated as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rt_EDMS;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter
{
	public sealed partial class DynamicParametersCollection : IReadOnlyCollection<IDynamicParameter>
	{
		private readonly SchComponentDataObject component;
		private readonly List<DynamicParameterWrapper> dynamicParameters = new List<DynamicParameterWrapper>();
		/// <summary>
		/// Starts true so the first load always runs; SetNeedsDynamicParametersRefresh sets it back
		/// to true.
		/// </summary>
		private bool needsDynamicParametersRefresh = true;
		private bool areDynamicParametersLoading = false;

		public DynamicParametersCollection(SchComponentDataObject component)
		{
			this.component = component;
		}

		public int Count
		{
			get { return dynamicParameters.Count; }
		}

		public IEnumerator<IDynamicParameter> GetEnumerator()
		{
			return dynamicParameters.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void SetNeedsDynamicParametersRefresh()
		{
			this.needsDynamicParametersRefresh = true;
		}

		/// <summary>
		/// Returns <see langword="true" /> if dynamic parameters changed after async load, <see langword="false" /> otherwise
		/// </summary>
		public async Task<Boolean> LoadDynamicParametersAsync(Dictionary<(String VaultGuid, String ItemGuid), TaskCompletionSource<IReadOnlyCollection<IDynamicParameter>>> cache)
		{
			// A second load started before the first finishes is refused with an exception, not
			// queued.
			if (this.areDynamicParametersLoading)
			{
				throw new InvalidOperationException("Dynamic parameters are already loading");
			}

			if (!this.needsDynamicParametersRefresh)
			{
				return false;
			}

			// Cleared before loading, so a load that fails is not repeated until
			// SetNeedsDynamicParametersRefresh is called again.
			this.needsDynamicParametersRefresh = false;

			var prevCount = this.dynamicParameters.Count;

			if (!component.IsAvailable)
			{
				this.dynamicParameters.Clear();

				// Returns true only if parameters were present before clearing, for example 3
				// before and 0 now, and false for 0 before.
				return prevCount > 0;
			}

			var vaultGuid = component.VaultGUID;
			var itemGuid = component.ItemGUID;

			if (String.IsNullOrEmpty(vaultGuid) || String.IsNullOrEmpty(itemGuid))
			{
				this.dynamicParameters.Clear();

				return prevCount > 0;
			}

			TaskCompletionSource<IReadOnlyCollection<IDynamicParameter>> cachedParameters = null;

			try
			{
				this.areDynamicParametersLoading = true;

				if (cache != null)
				{
					var key = (vaultGuid, itemGuid);

					// Another collection has already started or finished loading this vault and
					// item pair; its result is copied into new wrappers made from each parameter's
					// name and value.
					if (cache.TryGetValue(key, out cachedParameters))
					{
						this.dynamicParameters.Clear();
						this.dynamicParameters.AddRange((await cachedParameters.Task).Select(p => new DynamicParameterWrapper(p.Name, p.Value)));

						// True whenever any parameters are present, or when the count changed to
						// zero: 2 before and 2 now gives true, 0 before and 0 now gives false.
						return prevCount != this.dynamicParameters.Count || this.dynamicParameters.Count > 0;
					}

					cachedParameters = new TaskCompletionSource<IReadOnlyCollection<IDynamicParameter>>();
					// Registering the pending source before the await lets later callers with the
					// same key wait for this load instead of starting their own.
					cache.Add(key, cachedParameters);
				}

				var loadedParameters = await LoadDynamicParametersAsync(vaultGuid, itemGuid);

				this.dynamicParameters.Clear();
				this.dynamicParameters.AddRange(loadedParameters);

				cachedParameters?.SetResult(loadedParameters);

				return prevCount != this.dynamicParameters.Count || this.dynamicParameters.Count > 0;
			}
			catch (Exception e)
			{
				// Passes the error to anyone waiting on this key; TrySetException has no effect on
				// a source that is already completed, as on the cache-hit path.
				cachedParameters?.TrySetException(e);

				return false;
			}
			finally
			{
				this.areDynamicParametersLoading = false;
			}
		}
	}
}
