/*
 * Per-layer row view model over a list of pad data objects that stores the layer id and the owning
 * property view model, and raises IsExpandedChanged whenever the expansion state changes.
 * Subclasses supply the name, color, automation id, searchable strings and release logic, and
 * ToString returns Name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
	[SuppressMessage("Performance", "CA1812:Avoid uninstantiated internal classes", Justification = "Set via XAML data templates")]
	internal abstract class PadLayerViewModelBase : ViewModelBase<PcbPadDataObject>, ILayerViewBase
	{
		protected PadLayerViewModelBase(IReadOnlyList<PcbPadDataObject> dataObjects, uint layerId, 
			IPropertyViewModelBase owner) : base(dataObjects)
		{
			LayerId = layerId;
			Owner = owner;
		}

		public event EventHandler? IsExpandedChanged;

		/// <summary>
		/// Protected so subclasses can read or write the state directly; writing the field bypasses
		/// the IsExpanded setter, so no notification or IsExpandedChanged event is raised.
		/// </summary>
		protected bool IsExpandedProtected;

		public bool IsExpanded
		{
			get => IsExpandedProtected;
			set
			{
				// When Set returns false the early return skips the event, so IsExpandedChanged
				// fires only after a call where Set reports a change.
				if (!Set(ref IsExpandedProtected, value, nameof(IsExpanded)))
					return;

				IsExpandedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public abstract IEnumerable<string> GetSearchableStrings();

		public abstract SolidColorBrush Color { get; }

		public abstract string Name { get; }

		public IPropertyViewModelBase Owner { get; }

		public uint LayerId { get; protected set; }

		public abstract string AutomationId { get; }

		public override string ToString()
		{
			return Name;
		}

		public abstract void ReleaseDataObjects();

	}
}
