/*
 * Wraps each layer collection as a tree item that exposes its layers, its collection type and a
 * snapshot number for change detection. Signal, mechanical and other layers are passed through
 * unchanged. Component layers are split into groups keyed by source identity and name, and the
 * groups are rebuilt each time the source collection raises CollectionChanged. Each group adapter
 * holds its own list of the layers at build time and exposes aggregate visibility switches. These
 * switches change many layers between one PostponeBoardRefreshAndModify and
 * CommitBoardRefreshAndModify pair on the shared board view model.
 */
namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using Infra;

	/// <summary>
	/// ILayerCollectionTreeItem implimentation for layer collection
	/// </summary>
	public abstract class LayerCollectionTreeAdapter : NotifyPropertyBase, ILayerCollectionTreeItem
	{
		public CollectionType CollectionType { get; protected set; }

		public IEnumerable<ILayerTreeItem> Layers { get; protected set; }

		/// <summary>
		/// Seeds with this adapter's hash code and folds in each layer's snapshot as (current *
		/// 397) ^ snapshot, so both the values and the order of layers change the result; a null or
		/// empty Layers returns the seed. For example, seed h with two layers a and b gives ((h *
		/// 397) ^ a) * 397 ^ b.
		/// </summary>
		public int GetLayerCollectionSnapshot()
		{
			var initial = GetHashCode();
			return (Layers ?? Enumerable.Empty<ILayerTreeItem>()).Aggregate(initial, (current, layer) => (current * 397) ^ layer.GetItemSnapshot());
		}
	}

	/// <summary>
	/// Tree adapter for signal layer collection
	/// </summary>
    public class SignalLayerCollectionTreeAdapter : LayerCollectionTreeAdapter
	{
        public SignalLayerCollectionTreeAdapter(RangeObservableCollection<SignalAndPlaneLayerViewModel> signalLayers)
		{
			Layers = signalLayers;
			CollectionType = CollectionType.SignalLayer;
		}
	}

	/// <summary>
	/// Tree adapter for component layers grouped in to component stacks
	/// </summary>
	public class ComponentLayerSourceCollectionTreeAdapter : LayerCollectionTreeAdapter, IGroupLayerSourceCollection
	{
		private readonly BoardConfigurationViewModel board;
		/// <summary>
		/// Rebuilt from scratch by FillItemGroups; the values are group adapters built from lists
		/// copied at that moment.
		/// </summary>
		private Dictionary<LayerGroupInfo, ComponentLayerStackGroupTreeAdapter> layerGroups = new Dictionary<LayerGroupInfo, ComponentLayerStackGroupTreeAdapter>();

		public ComponentLayerSourceCollectionTreeAdapter(BoardConfigurationViewModel board, RangeObservableCollection<ComponentLayerViewModel> componentLayers)
		{
			Layers = componentLayers;
			this.board = board;
			componentLayers.CollectionChanged += OnCollectionChanged;
			CollectionType = CollectionType.ComponentLayer;
			FillItemGroups(componentLayers);
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The sender is the subscribed collection; if the cast yields null, FillItemGroups
			// treats it as empty and leaves no groups.
			FillItemGroups(sender as IEnumerable<ComponentLayerViewModel>);
		}

		/// <summary>
		/// Any change (add, remove, reset or move) clears and rebuilds every group, so group
		/// adapters handed out earlier keep their old layer lists.
		/// </summary>
		private void FillItemGroups(IEnumerable<ComponentLayerViewModel> layerSource)
		{
			layerGroups.Clear();
			if (layerSource == null)
			{
				layerSource = Enumerable.Empty<ComponentLayerViewModel>();
			}
			// LayerGroupInfo is a struct with default value equality, so layers that share both
			// identity and name collapse into one key.
			var groupInfos = new HashSet<LayerGroupInfo>();
			foreach (var layer in layerSource)
			{
				var groupInfo = new LayerGroupInfo(layer.SourceIdentity, layer.SourceName);
				if (!groupInfos.Contains(groupInfo))
				{
					groupInfos.Add(groupInfo);
				}
			}

			foreach (var groupInfo in groupInfos)
			{
				// Layers are matched to a group by Identity alone, ignoring Name.
				var groupItems = layerSource.Where(x => x.SourceIdentity == groupInfo.Identity).ToList();
				layerGroups.Add(groupInfo, new ComponentLayerStackGroupTreeAdapter(board, groupItems, groupInfo));
			}
		}

		public LayerGroupInfo[] GetGroups()
		{
			return layerGroups.Keys.ToArray();
		}

		public ILayerCollectionTreeItem GetLayersForGroup(LayerGroupInfo groupInfo)
		{
			// An unknown group gets a new empty adapter that is not added to the dictionary, so
			// callers never receive null.
			if (!layerGroups.ContainsKey(groupInfo))
			{
				return new ComponentLayerStackGroupTreeAdapter(board, Enumerable.Empty<ComponentLayerViewModel>(), groupInfo);
			}
			return layerGroups[groupInfo];
		}

		public bool AreGroupsHidden
		{
			// Groups are hidden when either board flag is false; both must be true to show them.
			get { return (!board.DisplaySeparateComponentLayers || !board.EnableSeparateComponentLayers); }
		}
	}

	/// <summary>
	/// Identifies group of layers
	/// </summary>
	public struct LayerGroupInfo
	{
		public LayerGroupInfo(string identity, string name)
			: this()
		{
			Identity = identity;
			Name = name;
		}
		public string Identity { get; }
		public string Name { get; }
	}

	/// <summary>
	/// Layer collection adapter that groups component layer collection and presents stack group visibility switches
	/// </summary>
	public class ComponentLayerStackGroupTreeAdapter : LayerCollectionTreeAdapter, IGroupLayerCollection, ILayerTreeWithHeader
	{
		private readonly BoardConfigurationViewModel board;
		
		public ComponentLayerStackGroupTreeAdapter(BoardConfigurationViewModel board, IEnumerable<ComponentLayerViewModel> componentLayers, LayerGroupInfo groupInfo)
		{
			// Copied into a list here, so later changes to the source collection do not reach this
			// adapter.
			Layers = componentLayers.ToList();
			CollectionType = CollectionType.ComponentLayer;
			Header = groupInfo.Name;
			Identity = groupInfo.Identity;
			this.board = board;
		}

		protected IEnumerable<ComponentLayerViewModel> ComponentLayers => Layers.OfType<ComponentLayerViewModel>();

		#region Implementation of IGroupLayerCollection
		public string Header { get; }

		/// <inheritdoc />
		public string Identity { get; }

		public bool AreAnyGroupComponentLayersVisible
		{
			get
			{
				return AreAnyGroupComponentTopLayersVisible || AreAnyGroupComponentBottomLayersVisible;
			}
			// Clicking cycles the state. A mixed state is stored under the key and all layers are
			// turned on, because !defined forces true. If all are on, value is applied as given.
			// If none were on and the state was uniform, everything is turned on and then the
			// store is restored under the same key. The postpone/commit pair groups all these
			// changes into one board refresh.
			set
			{
				board.PostponeBoardRefreshAndModify();
				var oldValue = AreAnyGroupComponentLayersVisible;
				// Only enabled layers that allow visibility changes count; Union removes duplicate
				// view models.
				var visibilityLayers = ComponentLayers.Where(x => x.Top.IsEnabled && x.CanChangeVisibility).Select(x => x.Top).OfType<ILayerViewModel>()
						.Union(ComponentLayers.Where(x => x.Bottom.IsEnabled && x.CanChangeVisibility).Select(x => x.Bottom)).ToArray();
				var noneVisibilityMixed = AreGroupComponentBottomLayerSameState && AreGroupComponentTopLayerSameState
					&& (visibilityLayers.All(x => x.IsVisible) || visibilityLayers.All(x => !x.IsVisible));
				if (!noneVisibilityMixed)
				{
					board.StoreCurrentStateOfLayerVisibility("ComponentLayers", visibilityLayers);
				}
				// Writes every component layer on both sides, with no enabled or
				// CanChangeVisibility filter.
				SetGroupComponentLayersVisible(!AreGroupComponentLayersVisibilityDefined | value);
				if (!oldValue & noneVisibilityMixed)
				{
					board.RestoreCurrentStateOfLayerVisibility("ComponentLayers", visibilityLayers);
				}
				board.CommitBoardRefreshAndModify();
				RaisePropertyChanged(nameof(AreAnyGroupComponentLayersVisible));
			}
		}

		public bool AreAnyGroupComponentTopLayersVisible
		{
			get
			{
				return ComponentLayers.Any(componentLayer => componentLayer.Top.IsVisible && componentLayer.Top.IsEnabled && componentLayer.CanChangeVisibility);
			}
			// Same cycle as the combined switch, for top layers only, and using a separate store
			// key. When newValue is true, every changeable top layer is shown, disabled ones
			// included. When it is false, only enabled ones are hidden.
			set
			{
				board.PostponeBoardRefreshAndModify();
				var oldValue = AreAnyGroupComponentTopLayersVisible;
				var noneVisibilityMixed = AreGroupComponentTopLayerSameState;
				var newValue = !AreGroupComponentTopLayersVisibilityDefined | value;
				if (!noneVisibilityMixed)
				{
					board.StoreCurrentStateOfLayerVisibility("ComponentLayersTop", ComponentLayers.Where(x => x.CanChangeVisibility).Select(x => x.Top));
				}
				foreach (var componentLayer in ComponentLayers.Where(x => x.CanChangeVisibility))
				{
					if (newValue || componentLayer.Top.IsEnabled)
					{
						componentLayer.Top.IsVisible = newValue;
					}
				}
				if (!oldValue & noneVisibilityMixed)
				{
					board.RestoreCurrentStateOfLayerVisibility("ComponentLayersTop", ComponentLayers.Where(x => x.CanChangeVisibility).Select(x => x.Top));
				}
				board.CommitBoardRefreshAndModify();
				RaisePropertyChanged(nameof(AreAnyGroupComponentTopLayersVisible));
			}
		}

		public bool AreAnyGroupComponentBottomLayersVisible
		{
			get
			{
				return ComponentLayers.Any(componentLayer => componentLayer.Bottom.IsVisible && componentLayer.Bottom.IsEnabled && componentLayer.CanChangeVisibility);
			}
			// Mirrors the top setter for bottom layers, with its own store key. Disabled bottom
			// layers are never hidden, but they are shown when newValue is true.
			set
			{
				board.PostponeBoardRefreshAndModify();
				var oldValue = AreAnyGroupComponentBottomLayersVisible;
				var noneVisibilityMixed = AreGroupComponentBottomLayerSameState;
				var newValue = !AreGroupComponentBottomLayersVisibilityDefined | value;
				if (!noneVisibilityMixed)
				{
					board.StoreCurrentStateOfLayerVisibility("ComponentLayersBottom", ComponentLayers.Where(x => x.CanChangeVisibility).Select(x => x.Bottom));
				}
				foreach (var componentLayer in ComponentLayers.Where(x => x.CanChangeVisibility))
				{
					if (newValue || componentLayer.Bottom.IsEnabled)
					{
						componentLayer.Bottom.IsVisible = newValue;
					}
				}
				if (!oldValue & noneVisibilityMixed)
				{
					board.RestoreCurrentStateOfLayerVisibility("ComponentLayersBottom", ComponentLayers.Where(x => x.CanChangeVisibility).Select(x => x.Bottom));
				}
				board.CommitBoardRefreshAndModify();
				RaisePropertyChanged(nameof(AreAnyGroupComponentBottomLayersVisible));
			}
		}

		/// <summary>
		/// To check if the visibility of all the layers in the Group are not mixed(Partially Hidden)
		/// </summary>
		public bool AreGroupComponentLayersVisibilityDefined
		{
			// An empty set of enabled changeable layers counts as defined, because All is true on
			// empty input.
			get
			{
				return AreGroupComponentTopLayersVisibilityDefined && AreGroupComponentBottomLayersVisibilityDefined;
			}
		}

		public bool AreGroupComponentTopLayersVisibilityDefined
		{
			get
			{
				return ComponentLayers.Where(x => x.Top.IsEnabled && x.CanChangeVisibility).All(component => component.Top.IsVisible);
			}
		}

		public bool AreGroupComponentTopLayerSameState
		{
			// True when enabled changeable top layers are all visible or all hidden; also true
			// when there are none.
			get
			{
				var visibilityLayers = ComponentLayers.Where(x => x.Top.IsEnabled && x.CanChangeVisibility).ToArray();
				if (!visibilityLayers.All(componentLayer => componentLayer.Top.IsVisible))
				{
					return visibilityLayers.All(componentLayer => !componentLayer.Top.IsVisible);
				}
				return true;
			}
		}

		public bool AreGroupComponentBottomLayersVisibilityDefined
		{
			get
			{
				return ComponentLayers.Where(x => x.Bottom.IsEnabled && x.CanChangeVisibility).All(component => component.Bottom.IsVisible);
			}
		}

		public bool AreGroupComponentBottomLayerSameState
		{
			// Bottom-side counterpart of AreGroupComponentTopLayerSameState; true for all visible,
			// all hidden or none counted.
			get
			{
				var visibilityLayers = ComponentLayers.Where(x => x.Bottom.IsEnabled && x.CanChangeVisibility).ToArray();
				if (!visibilityLayers.All(componentLayer => componentLayer.Bottom.IsVisible))
				{
					return visibilityLayers.All(componentLayer => !componentLayer.Bottom.IsVisible);
				}
				return true;
			}
		}

		private void SetGroupComponentLayersVisible(bool value)
		{
			foreach (var componentLayer in ComponentLayers)
			{
				componentLayer.Top.IsVisible = value;
				componentLayer.Bottom.IsVisible = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// Tree adapter for mechanical layer collection
	/// </summary>
	public class MechanicalLayerCollectionTreeAdapter : LayerCollectionTreeAdapter, IFilterableLayerCollection
	{
        /// <summary>
        /// Layers are passed through unchanged; the class adds IFilterableLayerCollection to the
        /// signal-style adapter shape.
        /// </summary>
        public MechanicalLayerCollectionTreeAdapter(RangeObservableCollection<MechanicalLayerViewModel> mechanicalLayers)
		{
			Layers = mechanicalLayers;
			CollectionType = CollectionType.MechanicalLayer;
		}
	}

	/// <summary>
	/// Tree adapter for other layer collection
	/// </summary>
	public class OtherLayerCollectionTreeAdapter : LayerCollectionTreeAdapter
	{
        public OtherLayerCollectionTreeAdapter(RangeObservableCollection<OtherLayerViewModel> otherLayers)
		{
			Layers = otherLayers;
			CollectionType = CollectionType.OtherLayer;
		}
	}
}
