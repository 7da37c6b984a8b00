/*
 * Display items that pair a mechanical layer kind or pair kind with its shown name, for selection
 * lists.
 */
namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels
{
	public class MechanicalLayerKindLookupItem
	{
		public RT_PCB.TMechanicalLayerKind LayerKind { get; set; }
		public string LayerKindName { get; set; }
		public LayerPairState PairState { get; set; }
	}

	public class LayerPairKindLookupItem
	{
		public RT_PCB.TMechanicalLayerPairKind PairKind { get; set; }
		public string PairKindName { get; set; }
	}
}
