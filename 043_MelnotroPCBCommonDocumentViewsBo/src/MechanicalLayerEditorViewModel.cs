/*
 * Edits a working copy of a mechanical layer's name, number and kind, and writes it back to a
 * MechanicalLayerViewModel. Initialize must run first, because IsDefaultName and GetIsChanged read
 * the loaded layer. Layer-number validation is delegated to two predicates supplied by the caller.
 * ApplyChanges copies only the fields that differ.
 */
namespace Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels
{
	using System;
	using Melnotro.Controls.Wpf;
	using Melnotro.Dxp.Interfaces;
	using Melnotro.Pcb.Common.Helpers;
	using Infra;

	public class MechanicalLayerEditorViewModel : LayerEditorViewModel
	{
		#region Fields
		private MechanicalLayerViewModel layer;
		private Predicate<int> layerNumberValidationAccess;
		private Predicate<int> layerNumberValidationAvailable;
		private RT_PCB.TMechanicalLayerKind mechLayerKind;
		private bool isNameChanged;
		private bool isForced;
		private int layerNumber;
		#endregion

		#region Properties
		public bool IsDefaultName
		{
			get
			{
				return LayerName == LayerNameGeneratorHelper.GetLayerDefaultName(layer.ShortName);
			}
		}

		public RT_PCB.TMechanicalLayerKind MechLayerKind
		{
			get { return mechLayerKind; }
			set
			{
				// The name follows the kind only when all three hold: the current name is the
				// layer's default or the description of the current kind, the new kind is not
				// eNoMechanical, and the starting name was a default one. For example, a
				// default-named layer switched to another kind takes that kind's description as
				// its name.
				if (IsDefaultName || LayerName == LayerKindHelper.GetMechanicalLayerKindDescription(MechLayerKind))
				{
					if (value != RT_PCB.TMechanicalLayerKind.eNoMechanical && !isNameChanged)
					{
						LayerName = LayerKindHelper.GetMechanicalLayerKindDescription(value);
					}
				}
				
				mechLayerKind = value;
				RaisePropertyChanged(nameof(MechLayerKind));
				RaisePropertyChanged(nameof(IsChanged));
			}
		}

		public int LayerNumber
		{
			get { return layerNumber; }
			set
			{
				layerNumber = value;
				RaisePropertyChanged(nameof(LayerNumber));
				RaisePropertyChanged(nameof(IsChanged));
			}
		}

		public ObservableCollectionEx<MechanicalLayerKindLookupItem> AvailableMechLayerKinds { get; private set; }
		#endregion

		#region Initializer
		public void Initialize(MechanicalLayerViewModel mechLayer,
			ObservableCollectionEx<MechanicalLayerKindLookupItem> availableMechLayerKinds, Predicate<int> validationAccessible, Predicate<int> validationAvailability, bool forceChanged = false)
		{
			layer = mechLayer;
			// The kind is stored straight into its field so loading a layer never renames it;
			// layer must be set first because IsDefaultName reads it.
			LayerName = layer.Name;
			LayerNumber = layer.LayerNumber;
			mechLayerKind = layer.MechLayerKind;
			RaisePropertyChanged(nameof(MechLayerKind));
			RaisePropertyChanged(nameof(IsChanged));
			AvailableMechLayerKinds = availableMechLayerKinds;
			layerNumberValidationAccess = validationAccessible;
			layerNumberValidationAvailable = validationAvailability;
			isForced = forceChanged;
			// Computed from the layer's starting name and used by later kind changes.
			isNameChanged = layer.Name != LayerNameGeneratorHelper.GetLayerDefaultName(layer.ShortName);
			RestrictEdit = LayerKindHelper.IsViaStructureKind(layer.MechLayerKind);
		}
		#endregion

		#region Methods
		protected override bool GetIsChanged()
		{
			// Reports a change, including a forced one, only while the last validation passed.
			if (layer.Name != LayerName || LayerNumber != layer.LayerNumber || MechLayerKind != layer.MechLayerKind || isForced)
			{
				if (IsValid)
				{
					return true;
				}
			}
			return false;
		}

		protected override string ValidateProperty(string propertyName)
		{
			if (propertyName == nameof(LayerNumber))
			{
				// The two predicates run in order and stop at the first failure, which leaves
				// IsValid false. Other property names return null and leave IsValid unchanged.
				IsValid = layerNumberValidationAccess(LayerNumber);

				if (!IsValid)
				{
					return "Layer number already exist";
				}
				IsValid = layerNumberValidationAvailable(LayerNumber);
				if (!IsValid)
				{
					return string.Format("Layer number should range from 1 to {0}", 1024);
				}
			}
			return null;
		}

		public void ApplyChanges(MechanicalLayerViewModel mechLayer)
		{
			// Name and kind are applied before the number.
			ApplyChangesNameAndKind(mechLayer);
			ApplyChangesLayerNumber(mechLayer);
		}

		public void ApplyChangesLayerNumber(MechanicalLayerViewModel mechLayer)
		{
			if (mechLayer.LayerNumber != LayerNumber)
			{
				// The number is written back as decimal text through ShortName rather than through
				// LayerNumber.
				mechLayer.ShortName = LayerNumber.ToString();
			}
		}

		public void ApplyChangesNameAndKind(MechanicalLayerViewModel mechLayer)
		{
			if (mechLayer.MechLayerKind != MechLayerKind)
			{
                mechLayer.MechLayerKind = MechLayerKind;
			}
			if (mechLayer.Name != LayerName)
			{
				mechLayer.Name = LayerName;
			}

		}
		#endregion
	}
}
