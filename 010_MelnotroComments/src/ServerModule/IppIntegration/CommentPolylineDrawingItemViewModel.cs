using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Comments.ServerModule.IppIntegration
{
  /// <summary>
  /// The properties panel's view of a CommentPolylineDrawingItemDataObject.
  /// </summary>
  public class CommentPolylineDrawingItemViewModel : IViewModel
  {
  }
}
