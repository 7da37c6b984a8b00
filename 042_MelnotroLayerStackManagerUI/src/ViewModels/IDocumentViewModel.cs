/*
 * Empty interface that gives document view models a common type.
 */
namespace Melnotro.LayerStackManager.UI.ViewModels
{
  public interface IDocumentViewModel
  {
  }
}
