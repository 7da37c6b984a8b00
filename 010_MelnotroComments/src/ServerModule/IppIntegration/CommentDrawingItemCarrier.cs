using Rt_Comments.Interfaces;

namespace Melnotro.Comments.ServerModule.IppIntegration
{
  /// <summary>
  /// Color (a Delphi color) and line size that the next placed drawing item takes.
  /// </summary>
  public abstract class CommentDrawingItemCarrier : CommentCarrier
  {
    public uint Color { get; set; }

    public TDrawingLineSize LineSize { get; set; }
  }
}
