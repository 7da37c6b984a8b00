namespace Melnotro.LayerStackManager.UI.ViewModels.Stackup.Models
{
  /// <summary>
  /// A pasted substack: the first layer copied and how many layers follow it.
  /// </summary>
  public class InsertStackRowData
  {
    public LayerId RefLayerId { get; set; }

    public int LayersCount { get; set; }
  }
}
