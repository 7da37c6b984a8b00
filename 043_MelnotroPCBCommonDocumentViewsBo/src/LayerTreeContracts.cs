/*
 * Contracts and enums for the layer tree: layer collections by kind, sources that group them, and
 * layer view models with visibility. Snapshot methods return an int that changes with the shown
 * state, so a caller can compare snapshots instead of walking the items.
 */
namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels
{
	using System.Collections.Generic;

	public enum CollectionType
	{
		SignalLayer,
		ComponentLayer,
		MechanicalLayer,
		OtherLayer
	}

	public enum LayerPairState
	{
		None,
		Paired
	}

	/// <summary>
	/// An item of the layer tree; its snapshot changes when its shown state changes.
	/// </summary>
	public interface ILayerTreeItem
	{
		int GetItemSnapshot();
	}

	public interface ILayerCollectionTreeItem
	{
		CollectionType CollectionType { get; }
		IEnumerable<ILayerTreeItem> Layers { get; }
		int GetLayerCollectionSnapshot();
	}

	public interface IGroupLayerSourceCollection
	{
		/// <summary>
		/// A group's layers are fetched by passing back one of the group infos returned here.
		/// </summary>
		LayerGroupInfo[] GetGroups();
		ILayerCollectionTreeItem GetLayersForGroup(LayerGroupInfo groupInfo);
		bool AreGroupsHidden { get; }
	}

	public interface IGroupLayerCollection
	{
		string Identity { get; }
		bool AreAnyGroupComponentLayersVisible { get; set; }
	}

	public interface ILayerTreeWithHeader
	{
		string Header { get; }
	}

	public interface IFilterableLayerCollection
	{
	}

	public interface ILayerViewModelBase
	{
		uint ModelId { get; }
	}

	public interface ILayerViewModel : ILayerViewModelBase
	{
		bool IsVisible { get; set; }
		bool IsEnabled { get; }
	}
}
