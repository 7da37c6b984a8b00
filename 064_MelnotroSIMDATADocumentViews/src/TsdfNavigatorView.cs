/*
 * Document view that shows a WPF server panel form under a given view name and caption, and sends
 * server view notifications to the handler registered in its constructor.
 */
using Melnotro.Dxp.Classes.Wpf;
using RT_ClientServerInterface;

namespace Melnotro.SimData.DocumentViews
{
	public class TsdfNavigatorView : WpfDocumentView, SDFInterfaces.ISDFNavigatorViewInterface
	{
        public TsdfNavigatorView(DXP.ServerPanelForm argFrm, string argViewName, IServerDocument argOwnerDocument, IServerViewNotificationHandler handle, string argCaption = null)
			: base(argFrm, argViewName, argOwnerDocument, argCaption)
		{
			RegisterServerViewNotificationHandler(handle);
		}
	}
}
