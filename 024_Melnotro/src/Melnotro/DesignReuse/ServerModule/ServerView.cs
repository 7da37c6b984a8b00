/*
 * Thin panel view that wraps a form with a view name and caption; AutoDispatch exposes it to COM
 * late binding.
 */
using System.Runtime.InteropServices;
using DXP;

namespace Melnotro.DesignReuse.ServerModule
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class ServerView : ServerPanelView
    {
        public ServerView(ServerPanelForm argFrm, string argViewName, string argCaption) : base(argFrm, argViewName, argCaption)
        {
        }
    }
}
