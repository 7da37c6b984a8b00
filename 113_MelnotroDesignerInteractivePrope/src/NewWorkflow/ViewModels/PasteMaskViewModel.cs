/*
 * Builds the paste-mask expansion property for the selected PCB primitives. It offers a Rule mode
 * and a Manual mode. The chosen mode is cached from the first object and written through the
 * shared update strategy to all objects. Whenever the mode is set, a content view model is
 * rebuilt: a percent editor when every object is a pad, an absolute editor when none is a pad, and
 * nothing for a mixed selection. Update re-reads the mode, refreshes every binding and then
 * updates the child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.MaskExpansion;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PasteMask;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Controls.Wpf;
using Basic;
using DevExpress.Mvvm.Native;
using PCB;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
	internal class PasteMaskViewModel : PropertyViewModelBase<PcbPrimitiveDataObject>
	{
		#region Fields

		private readonly IUpdateStrategy updateStrategy;

		private readonly LengthValueConverter lengthFormatter;
		private readonly DoublePercentageConvertor percentageConvertor;
		private readonly PcbPropertiesSharedData propertiesSharedData;

		private	MaskModeViewModel selectedPasteMaskMode;

		#endregion
		
		#region Init

		public PasteMaskViewModel(
			IReadOnlyList<PcbPrimitiveDataObject> dataObjects,
			LengthValueConverter lengthFormatter,
			DoublePercentageConvertor percentageConvertor, PcbPropertiesSharedData propertiesSharedData)
			: base(dataObjects)
		{
			this.lengthFormatter = lengthFormatter;
			this.percentageConvertor = percentageConvertor;
			this.propertiesSharedData = propertiesSharedData;
			
			updateStrategy = propertiesSharedData.UpdateStrategy;
			// Both modes must be added before SetupSelectedMode runs, because it searches this
			// list with First.
			PasteMaskModes.Add(new MaskModeViewModel(PCB.Views.Properties.Resources.ViaSolderMask_Rule, TMaskExpansionMode.eMaskExpansion_Rule, this));
			PasteMaskModes.Add(new MaskModeViewModel(PCB.Views.Properties.Resources.ViaSolderMask_Manual, TMaskExpansionMode.eMaskExpansion_Manual, this));

			SetupSelectedMode();
			SetupContentViewModel();
		}

		public ObservableCollectionEx<MaskModeViewModel> PasteMaskModes { get; } = new ObservableCollectionEx<MaskModeViewModel>();

		#endregion

		#region Public properties

		public BasePasteMaskViewModel ContentViewModel { get; private set; }

		public AbsolutePasteMaskViewModel AbsolutePasteMaskViewModel
		{
			get
			{
				return ContentViewModel as AbsolutePasteMaskViewModel;
			}
		}

		public PercentPasteMaskViewModel PercentPasteMaskViewModel
		{
			get
			{
				return ContentViewModel as PercentPasteMaskViewModel;
			}
		}

		public MaskModeViewModel SelectedPasteMaskMode
		{
			get
			{
				// When the base check reports the mode as undefined across the selection, null is
				// returned so no mode shows as selected; the cached field keeps its value.
				if (!GetIsPropertyValueDefined(primitive => primitive.PasteMaskExpansionMode))
				{
					return null;
				}

				return selectedPasteMaskMode;
			}
			set
			{
				selectedPasteMaskMode = value;
				// The mode is written to every wrapped object, unchecked ones included, through
				// the shared strategy, with the last argument passed as true.
				updateStrategy.ExecuteUpdate(DataObjectsUnchecked, primitive => primitive.PasteMaskExpansionMode = value.Mode, PropertyId, "PasteMaskExpansionMode", true);
				OnPropertyChanged(nameof(SelectedPasteMaskMode));

				// The child view model is recreated after the write and announced again;
				// InvokeNotifyDependentProperties then runs, though this property lists no
				// dependent ids.
				SetupContentViewModel();
				InvokeNotifyDependentProperties();
			}
		}

		public override string PropAutomationId => "PasteMaskExpansion";

		public override void ReleaseDataObjects()
		{
			ReleaseDataObjectsBase();
			// The child wraps the same primitives, so its objects are released along with this
			// one's.
			ContentViewModel?.ReleaseDataObjects();
		}

		public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

		#endregion

		public override void Update()
		{
			SetupSelectedMode();
			// An empty property name raises a change for every binding, so the view re-reads the
			// mode and the typed child accessors.
			RaisePropertyChanged(string.Empty);
			ContentViewModel?.Update();
		}

		protected override bool IsReadOnlyOverride()
		{
			if (propertiesSharedData.IsLockPrimitive)
			{
				return true;
			}

			// The property is read-only if the primitive lock is on, if any checked object is a
			// library-linked stack object, or if any checked object's layer is neither a signal
			// layer nor the multilayer.
			return DataObjectsChecked.Any(primitive => primitive is PcbStackObjectDataObject { IsLinkedToLibrary: true }) ||
				   DataObjectsChecked.Any(primitive => !new V7_Layer(primitive.Layer).IsSignalLayer() && !new V7_Layer(primitive.Layer).IsMultiLayer());

		}

		protected override bool IsVisibleOverride()
		{
			// The property is hidden when the pad same-mode helper condition holds, or when the
			// first checked object has a custom mask in edit mode.
			return !Helper.GetIsOnlyPadsWithSameModeCondition(DataObjectsChecked) &&
				!GetFromFirstObjectChecked(f =>
				{
					// The out layer is required by the helper's signature but is not used here.
					TV7_Layer layer = default;
					return PcbHelper.IsCustomMaskInEditMode(f.WrappedPcbObject, out layer);
				});
		}

		protected override IEnumerable<string> GetSearchableStrings()
		{
			yield return PCB.Views.Properties.Resources.ViaSolderMask_Manual;
			yield return PCB.Views.Properties.Resources.ViaSolderMask_Rule;

			if (ContentViewModel != null)
			{
				foreach (string contentViewModelSearchableString in ContentViewModel.GetSearchableStrings())
				{
					yield return contentViewModelSearchableString;
				}
			}
		}

		private void SetupSelectedMode()
		{
			// First throws if the first object's mode matches neither entry, so that mode must be
			// Rule or Manual.
			selectedPasteMaskMode = PasteMaskModes.First(m => m.Mode == FirstObjectUnchecked.PasteMaskExpansionMode);
		}

		private void SetupContentViewModel()
		{
			// Example: three pads give the percent editor, two non-pad objects give the absolute
			// editor, and one pad with one track gives null; All is true on an empty list, so an
			// empty selection takes the pad branch.
			if (DataObjectsUnchecked.All(primitive => primitive is PcbPadDataObject))
			{
				var pads = DataObjectsUnchecked.Cast<PcbPadDataObject>().ToArray();
				ContentViewModel = new PercentPasteMaskViewModel(pads, lengthFormatter, percentageConvertor, propertiesSharedData, this);
			}
			else if (DataObjectsUnchecked.All(primitive => !(primitive is PcbPadDataObject)))
			{
				ContentViewModel = new AbsolutePasteMaskViewModel(DataObjectsUnchecked, lengthFormatter, updateStrategy, this);
			}
			else
			{
				ContentViewModel = null;
			}

			// All three names are raised because the typed accessors are casts of ContentViewModel
			// and change with it.
			RaisePropertyChanged(nameof(ContentViewModel));
			RaisePropertyChanged(nameof(AbsolutePasteMaskViewModel));
			RaisePropertyChanged(nameof(PercentPasteMaskViewModel));
		}
	}
}
