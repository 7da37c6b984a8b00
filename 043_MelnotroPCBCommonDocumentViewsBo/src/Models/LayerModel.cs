namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.Models
{
	/// <summary>
	/// A board layer as the view models see it.
	/// </summary>
	public class LayerModel
	{
		public uint Id { get; set; }
		public string Name { get; set; }
		public string ShortName { get; set; }
		public bool IsVisible { get; set; }
		public bool IsEnabled { get; set; }
	}

	public class MechanicalLayerModel : LayerModel
	{
		public RT_PCB.TMechanicalLayerKind MechLayerKind { get; set; }
	}
}
