/*
 * Declares a polyline drawing item carrier that adds nothing to its base carrier.
 */
namespace Melnotro.Comments.ServerModule.IppIntegration
{
  public class CommentPolylineDrawingItemCarrier : CommentDrawingItemCarrier
  {
  }
}
