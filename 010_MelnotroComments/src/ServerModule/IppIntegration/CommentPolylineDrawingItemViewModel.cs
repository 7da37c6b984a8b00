using System;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Comments.ServerModule.IppIntegration
{
  /// <summary>
  /// The properties panel's view of a CommentPolylineDrawingItemDataObject.
  /// </summary>
  public class CommentPolylineDrawingItemViewModel : StrictlyTypedViewModel
  {
    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(CommentPolylineDrawingItemDataObject);
  }
}
