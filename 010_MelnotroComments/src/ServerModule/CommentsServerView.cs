/*
 * Panel view that holds the comments panel form under a view name and caption, adding nothing to
 * ServerPanelView.
 */
using System.Runtime.InteropServices;
using DXP;


namespace Melnotro.Comments.ServerModule
{
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  public class CommentsServerView : ServerPanelView
  {
    public CommentsServerView(ServerPanelForm argFrm, string argViewName, string argCaption) : base(argFrm, argViewName, argCaption)
    {
    } 
  }
}
