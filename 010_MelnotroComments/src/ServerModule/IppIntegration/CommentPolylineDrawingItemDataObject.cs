using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Comments.Interfaces;

namespace Melnotro.Comments.ServerModule.IppIntegration
{
  /// <summary>
  /// The freehand tool's color and line size as the properties panel edits them; each change goes
  /// straight to the carrier.
  /// </summary>
  public class CommentPolylineDrawingItemDataObject : BaseDataObject
  {
    private readonly ICommentPolylineDrawingItemCarrier carrier;

    public CommentPolylineDrawingItemDataObject(ICommentPolylineDrawingItemCarrier carrier)
    {
      this.carrier = carrier;
    }

    public uint Color
    {
      get => carrier.GetColor();
      set => carrier.SetColor(value);
    }

    public TDrawingLineSize LineSize
    {
      get => carrier.GetLineSize();
      set => carrier.SetLineSize(value);
    }
  }
}
