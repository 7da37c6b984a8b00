/*
 * Three placements for an insert relative to a chosen item: before it, after it or into it.
 */
namespace Melnotro.LayerStackManager.UI.Common
{
  public enum LayerStackInsertDirection
  {
    Before,
    After,
    Into
  }
}
