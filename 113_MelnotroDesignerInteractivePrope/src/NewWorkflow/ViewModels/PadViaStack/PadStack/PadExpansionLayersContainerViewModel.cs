/*
 * Groups up to two PadExpansionLayerViewModel rows under one name and keeps them in sync. A
 * LayerPropertyChanged from either row makes the other row Update, then re-raises the container's
 * expansion-mode and column-header properties. Mode and headers are read from layer 0, or from
 * layer 1 when layer 0 is null.
 */
using System;
using System.Collections.Generic;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
	internal class PadExpansionLayersContainerViewModel : NotifyPropertyChangedBase
	{
		/// <summary>
		/// Chains to the one-layer constructor first, so layer 0 and the owner are set before layer
		/// 1 is subscribed.
		/// </summary>
		public PadExpansionLayersContainerViewModel(string name, PadExpansionLayerViewModel layer0ViewModel,
			PadExpansionLayerViewModel layer1ViewModel, PadStackViewModel owner)
			: this(name, layer0ViewModel, owner)
		{
			Layer1ViewModel = layer1ViewModel;
			if (Layer1ViewModel != null)
				Layer1ViewModel.LayerPropertyChanged += OnLayer1PropertyChanged;
		}

		public PadExpansionLayersContainerViewModel(string name, PadExpansionLayerViewModel layer0ViewModel, PadStackViewModel owner)
		{
			this.name = name;
			Layer0ViewModel = layer0ViewModel;
			if (Layer0ViewModel != null)
				Layer0ViewModel.LayerPropertyChanged += OnLayer0PropertyChanged;
			Owner = owner;
		}

		/// <summary>
		/// Refreshes the other layer rather than the sender, so an expansion-mode change on one row
		/// shows on its partner.
		/// </summary>
		private void OnLayer0PropertyChanged(object sender, EventArgs e)
		{
			Layer1ViewModel?.Update();

			OnPropertyChanged(nameof(IsExpansionMode));
			OnPropertyChanged(nameof(IsDefinedExpansionMode));
			OnPropertyChanged(nameof(Col0Header));
			OnPropertyChanged(nameof(Col1Header));
		}

		private void OnLayer1PropertyChanged(object sender, EventArgs e)
		{
			Layer0ViewModel?.Update();

			OnPropertyChanged(nameof(IsExpansionMode));
			OnPropertyChanged(nameof(IsDefinedExpansionMode));
			OnPropertyChanged(nameof(Col0Header));
			OnPropertyChanged(nameof(Col1Header));
		}

		public PadExpansionLayerViewModel Layer0ViewModel { get; }
		public PadExpansionLayerViewModel Layer1ViewModel { get; }
		public PadStackViewModel Owner { get; }

		public bool IsDefinedExpansionMode => GetLayer().IsDefinedExpansionMode;
		public bool IsExpansionMode => GetLayer().IsExpansionMode;

		/// <summary>
		/// The headers follow the mode. Undefined gives "-" and "-". Expansion mode gives the
		/// Expansion label and "%". Otherwise they are the X and Y size labels.
		/// </summary>
		public string Col0Header =>
			!IsDefinedExpansionMode ? "-" : IsExpansionMode ? Resources.PadLayerEditor_Expansion : Resources.PadLayerEditor_XSize;

		public string Col1Header =>
			!IsDefinedExpansionMode ? "-" : IsExpansionMode ? "%" : Resources.PadLayerEditor_YSize;

		/// <summary>
		/// Yields the container's own name and headers first, then the strings of each non-null
		/// layer.
		/// </summary>
		public IEnumerable<string> GetSearchableStrings()
		{
			yield return name;
			yield return Col0Header;
			yield return Col1Header;
			yield return Resources.PadLayerEditor_Shape;
			yield return Resources.PadLayerEditor_Enabled;

			if (Layer0ViewModel != null)
			{
				foreach (var s in Layer0ViewModel.GetSearchableStrings())
					yield return s;
			}

			if (Layer1ViewModel != null)
			{
				foreach (var s in Layer1ViewModel.GetSearchableStrings())
					yield return s;
			}
		}

		/// <summary>
		/// Yields only the layers that exist, layer 0 before layer 1.
		/// </summary>
		public IEnumerable<PadExpansionLayerViewModel> EnumerateLayers()
		{
			if (Layer0ViewModel != null)
				yield return Layer0ViewModel;
			if (Layer1ViewModel != null)
				yield return Layer1ViewModel;
		}

		private PadExpansionLayerViewModel GetLayer()
		{
			return (Layer0ViewModel ?? Layer1ViewModel);
		}

		private readonly string name;
	}
}
