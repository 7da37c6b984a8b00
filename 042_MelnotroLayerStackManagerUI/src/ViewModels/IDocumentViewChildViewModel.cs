/*
 * A view model that belongs to a document view model and can reach it.
 */
namespace Melnotro.LayerStackManager.UI.ViewModels
{
  public interface IDocumentViewChildViewModel
  {
    IDocumentViewModel DocumentViewModel { get; }
  }
}
