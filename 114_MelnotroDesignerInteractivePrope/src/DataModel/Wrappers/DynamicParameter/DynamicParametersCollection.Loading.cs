using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Edp.Classes.Vault;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter
{
	public sealed partial class DynamicParametersCollection
	{
		/// <summary>
		/// The parameters that the component's vault item holds itself (they are keyed by the item,
		/// not its revision, so they change without a new revision), read from the installed vault
		/// away from the calling thread. None when the vault is not installed or doesn't know the
		/// item.
		/// </summary>
		private static async Task<IReadOnlyCollection<DynamicParameterWrapper>> LoadDynamicParametersAsync(String vaultGuid, String itemGuid)
		{
			var parameters = await Task.Run(() =>
			{
				var item = VaultUtils.GetVaultByGuid(vaultGuid)?.ItemByGUID(itemGuid);
				var count = item?.GetParameterCount() ?? 0;
				return Enumerable.Range(0, count)
					.Select(i => item.GetParameterName(i))
					.Select(name => (Name: name, Value: item.GetParameterByName(name)))
					.ToList();
			});

			return parameters.Select(p => new DynamicParameterWrapper(p.Name, p.Value)).ToList();
		}
	}
}
