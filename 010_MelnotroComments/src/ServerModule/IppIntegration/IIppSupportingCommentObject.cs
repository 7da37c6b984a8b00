namespace Melnotro.Comments.ServerModule.IppIntegration
{
  /// <summary>
  /// A comment object the Interactive Properties panel can show, through its data object.
  /// </summary>
  public interface IIppSupportingCommentObject
  {
    object GetDataObject();
  }
}
