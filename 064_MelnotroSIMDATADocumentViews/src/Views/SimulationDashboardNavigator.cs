using Melnotro.Dxp.Classes.Wpf;
using RT_ClientServerInterface;

namespace Melnotro.SimData.DocumentViews
{
	/// <summary>
	/// The dashboard's navigator view: document notifications go to the dashboard view model.
	/// </summary>
	public class SimulationDashboardNavigator : TsdfNavigatorView
	{
		public SimulationDashboardNavigator(DXP.ServerPanelForm argFrm, string argViewName, IServerDocument argOwnerDocument, IServerViewNotificationHandler handle, string argCaption = null)
			: base(argFrm, argViewName, argOwnerDocument, handle, argCaption)
		{
		}
	}
}
