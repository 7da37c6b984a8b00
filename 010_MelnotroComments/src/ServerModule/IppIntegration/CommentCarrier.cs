namespace Melnotro.Comments.ServerModule.IppIntegration
{
  /// <summary>
  /// Tool state the host keeps while a comment object is being placed.
  /// </summary>
  public abstract class CommentCarrier
  {
  }
}
