/*
 * View models that read and write a LayerModel directly, raising a change notice on each set.
 * LayerViewModel adds the names, visibility and a snapshot built from the id and visibility. The
 * subclasses fix the model type, and the mechanical one adds a layer number and kind.
 * ComponentLayerViewModel pairs a top and a bottom layer and takes its snapshot from their two
 * visibilities.
 */
namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels
{
	using System.Linq;
	using Models;

	/// <summary>
	/// A layer with a visibility switch, shown in the layer tree.
	/// </summary>
	public class LayerViewModel<T> : LayerViewModelBase<T>, ILayerViewModel, ILayerTreeItem where T : LayerModel
	{
		public LayerViewModel(T model) : base(model)
		{
		}

		public string Name
		{
			get { return Model.Name; }
			set
			{
				Model.Name = value;
				RaisePropertyChanged(nameof(Name));
			}
		}

		public string ShortName
		{
			get { return Model.ShortName; }
			set
			{
				Model.ShortName = value;
				RaisePropertyChanged(nameof(ShortName));
			}
		}

		public bool IsEnabled { get { return Model.IsEnabled; } }

		public bool IsVisible
		{
			get { return Model.IsVisible; }
			set
			{
				// The model is set first so that listeners reading IsVisible get the new value.
				Model.IsVisible = value;
				RaisePropertyChanged(nameof(IsVisible));
			}
		}

		public virtual int GetItemSnapshot()
		{
			// Example: ModelId 2 gives 794 ^ 1 = 795 when visible and 794 ^ 0 = 794 when hidden;
			// in unchecked code, ids above int.MaxValue become negative in the cast.
			return ((int)ModelId * 397) ^ IsVisible.GetHashCode();
		}
	}

	public class SignalAndPlaneLayerViewModel : LayerViewModel<LayerModel>
	{
		public SignalAndPlaneLayerViewModel(LayerModel model) : base(model)
		{
		}
	}

	public class OtherLayerViewModel : LayerViewModel<LayerModel>
	{
		public OtherLayerViewModel(LayerModel model) : base(model)
		{
		}
	}

	public class MechanicalLayerViewModel : LayerViewModel<MechanicalLayerModel>
	{
		public MechanicalLayerViewModel(MechanicalLayerModel model) : base(model)
		{
		}

		/// <summary>
		/// The number is the digits of the short name.
		/// </summary>
		public int LayerNumber
		{
			get
			{
				int number;
				// Keeps only the digits: "M12" gives 12, while a null or digitless name gives ""
				// and so 0. Digits separated by letters merge, so "M1A2" gives 12, and a result
				// too large for an int also gives 0.
				return int.TryParse(new string((ShortName ?? string.Empty).Where(char.IsDigit).ToArray()), out number) ? number : 0;
			}
		}

		public RT_PCB.TMechanicalLayerKind MechLayerKind
		{
			get { return Model.MechLayerKind; }
			set
			{
				Model.MechLayerKind = value;
				RaisePropertyChanged(nameof(MechLayerKind));
			}
		}
	}

	/// <summary>
	/// The top and bottom component layers of one component stack.
	/// </summary>
	public class ComponentLayerViewModel : ILayerTreeItem
	{
		public ComponentLayerViewModel(string sourceIdentity, string sourceName, ILayerViewModel top, ILayerViewModel bottom, bool canChangeVisibility)
		{
			SourceIdentity = sourceIdentity;
			SourceName = sourceName;
			Top = top;
			Bottom = bottom;
			CanChangeVisibility = canChangeVisibility;
		}

		public string SourceIdentity { get; }
		public string SourceName { get; }
		public ILayerViewModel Top { get; }
		public ILayerViewModel Bottom { get; }
		public bool CanChangeVisibility { get; }

		public int GetItemSnapshot()
		{
			// Example: a visible top and hidden bottom give 397 ^ 0 = 397, both visible give 397 ^
			// 1 = 396, only the bottom visible gives 1, and neither gives 0.
			return (Top.IsVisible.GetHashCode() * 397) ^ Bottom.IsVisible.GetHashCode();
		}
	}
}
