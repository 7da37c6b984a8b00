/*
 * Reads and writes string options under the ConstraintsManager name in the host's options store,
 * fetching a fresh options manager and reader or writer on every call.
 */
using DXP;
using Melnotro.ConstraintsManager.Abstractions.Integrations;
using Melnotro.Edp.Classes.Utils;
using RT_ClientServerInterface;

namespace Melnotro.ConstraintsManager.Module.DxpIntegrations
{
	public class SettingsService : ISettingsService
	{
		public string ReadSection(string sectionName, string parameterName)
		{
			var manager = GlobalVars.Client.GetOptionsManager();
			var service = manager.GetOptionsReader("ConstraintsManager", null);
			// Both COM objects are released when the block exits, whether the read returns
			// normally or throws.
			using (new ComObjectReleaser(manager))
			using (new ComObjectReleaser(service))
			{
				return service.ReadString(sectionName, parameterName, null);
			}
		}

		public void WriteSection(string sectionName, string parameterName, string parameterValue)
		{
			var manager = GlobalVars.Client.GetOptionsManager();
			var service = manager.GetOptionsWriter("ConstraintsManager");
			using (new ComObjectReleaser(manager))
			using (new ComObjectReleaser(service))
			{
				service.WriteString(sectionName, parameterName, parameterValue);
			}
		}
	}
}
