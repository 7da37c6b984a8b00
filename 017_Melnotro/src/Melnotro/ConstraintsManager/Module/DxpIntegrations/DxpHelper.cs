using DXP;
using RT_ClientServerInterface;

namespace Melnotro.ConstraintsManager.Module.DxpIntegrations
{
	/// <summary>
	/// The host objects the constraints manager's integrations reach.
	/// </summary>
	internal static class DxpHelper
	{
		public static IDXPWorkSpace Workspace => GlobalVars.DXPWorkSpace;
	}
}
