/*
 * Acts as the property-panel view model for a harness component on a schematic, extending the base
 * component view model with associated parts, cavities and physical models. The constructor builds
 * those three child view models and passes this object as their source, so they read the selection
 * back through the interface members below. Most queries and actions go only to the first selected
 * data object, and an empty or null selection gives null or false. A reload refreshes associated
 * parts and cavities, then the base data, then the physical models. UpdatePhysicalModel loads the
 * current footprint, copies its file path, pattern and managed flag into an image parameter, and
 * hands that parameter to the data object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.Properties;
using InteractiveProperties.Providers.Harness.Views.ViewModels;
using InteractiveProperties.Providers.Harness.Views.ViewModels.Collections;
using InteractiveProperties.Providers.Harness.Views.ViewModels.Utils;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.UI.Contracts.Services;
using Melnotro.Controls.Wpf;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using Rt_Schematic;
using SCHInterfaces;
using SchResources = InteractiveProperties.Providers.SCH.Views.Properties.Resources;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
	[WarmUp]
	public class SchHarnessComponentViewModel : SchComponentViewModel, IAssociatedPartSource, ICavitiesSource,
		ISchPhysicalModelSource
	{
		[HiddenForMultiselection]
		public AssociatedPartsViewModel AssociatedParts { get; }

		[HiddenForMultiselection]
		public CavitiesViewModel Cavities { get; }

		[HiddenForMultiselection]
		public SchHarnessPhysicalModelsCollectionViewModel PhysicalModelViewModel { get; }

		public bool HasCounterpartOnWiring => !string.IsNullOrEmpty(WiringDiagramOriginUniqueId);
		
		private ICommand navigateToWiringDiagramCommand;
		/// <summary>
		/// The command is created on first read and kept in the field, so every later read returns
		/// the same instance.
		/// </summary>
		public ICommand NavigateToWiringDiagramCommand => 
			navigateToWiringDiagramCommand ?? (navigateToWiringDiagramCommand = new SimpleCommand(NavigateToWiringDiagram));

		private void NavigateToWiringDiagram()
		{
			// Only the first selected object is navigated, and an empty or null selection does
			// nothing.
			var dataObject = DataObjects?.FirstOrDefault();
			if (dataObject == null)
				return;
			dataObject.NavigateToWiringDiagram();
		}

		public SchHarnessComponentViewModel(INavigationSchService navigationSchService,
			ILibraryHelperService libraryHelperService, IPcbFootprintService pcbFootprintService,
			IViewRepresentationService viewRepresentationService, ISettingsService settingsService,
			IAnalyticsService analyticsService, IColorService colorService, IVaultHelperService vaultHelperService)
			: base(navigationSchService, libraryHelperService, pcbFootprintService, viewRepresentationService,
				  settingsService, analyticsService, colorService, vaultHelperService)
		{
			// Each child gets this object as its source, and so sees DataObjects through the
			// explicit interface members further down.
			AssociatedParts = new AssociatedPartsViewModel(this, libraryHelperService, pcbFootprintService);
			Cavities = new CavitiesViewModel(this);
			PhysicalModelViewModel = new SchHarnessPhysicalModelsCollectionViewModel(this);
		}

		/// <summary>
		/// A new list of the same four behavior types is built on each call.
		/// </summary>
		public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type>
		{
			typeof(UniqueIdBehavior),
			typeof(LocationBehavior),
			typeof(ComponentVaultBehavior),
			typeof(HarnessComponentBehavior)
		};

		protected override void OnReload()
		{
			// Associated parts and cavities reload before base.OnReload runs; the physical models
			// refresh after it.
			AssociatedParts.Reload();
			Cavities.Reload();
			base.OnReload();

			if (PhysicalModelViewModel != null)
			{
				// The selection is saved before the change notification and restored after it, so
				// rebinding the list does not lose the user's selected rows.
				PhysicalModelViewModel.SaveSelectedItems();
				PhysicalModelViewModel.NotifyPropertiesChanged();
				PhysicalModelViewModel.RestoreSelectedItems();
			}
		}

		protected override void ReloadCommandsTypes()
		{
			// Clearing first keeps repeated calls from piling up menu items; the menu ends up with
			// exactly four entries: footprint, parameter, link, rule.
			AddCommands.Clear();
			AddCommands.Add(new MenuItem
			{
				Header = SchResources.FootprintText,
				Command = FootprintCollectionViewModel.AddItemCommand
			});
			AddCommands.Add(new MenuItem
			{
				Header = SchResources.ParameterText,
				Command = ParametersViewModel.AddItemCommand
			});
			AddCommands.Add(new MenuItem
			{
				Header = SchResources.LinkText,
				Command = LinksViewModel.AddLinkItemCommand
			});
			AddCommands.Add(new MenuItem
			{
				Header = SchResources.RuleText,
				Command = RulesViewModel.AddItemCommand
			});
		}

		public bool IsHarnessLayoutDrawingDocument =>
			DataObjects?.FirstOrDefault()?.IsHarnessLayoutDrawingDocument == true;

		public bool IsHarnessWiringDiagramDocument =>
			DataObjects?.FirstOrDefault()?.IsHarnessWiringDiagramDocument == true;

		public bool IsHarnessLibraryDocument => DataObjects?.FirstOrDefault()?.IsHarnessLibraryDocument == true;
		
		/// <summary>
		/// These explicit implementations expose the same typed selection to the child view models
		/// under narrower interfaces.
		/// </summary>
		IEnumerable<IAssociatedPartsOwnerDataObject> IAssociatedPartSource.DataObjects => DataObjects;

		IEnumerable<ICavitiesOwnerDataObject> ICavitiesSource.DataObjects => DataObjects;

		private async Task<FootprintInfo> GetFootprintDataAsync()
		{
			// With no current footprint item there is nothing to read, and the null result makes
			// UpdatePhysicalModel stop early.
			if (!IsModelAvailable)
				return null;

			// The footprint must finish loading before SelectedFootprintData is read below.
			await LoadFootprintAsync();

			if (SelectedFootprintData.PcbPreviewModel == null)
				return null;

			var filePath = await SelectedFootprintData.PcbPreviewModel.FilePath.Value;
			var pattern = await SelectedFootprintData.PcbPreviewModel.Pattern.Value;
			var isManaged = SelectedFootprintData.IsManaged;

			return new FootprintInfo { FilePath = filePath, Pattern = pattern, IsManaged = isManaged };
		}

		public bool IsModelAvailable => FootprintCollectionViewModel.CurrentItem != null;

		public IEnumerable<SchPhysicalModelWrapper> PhysicalModels =>
			DataObjects?.FirstOrDefault()?.PhysicalModels;

		public async Task<ISch_ImageParameter> UpdatePhysicalModel(ISch_ImageParameter parameter, bool isMainModel,
			SchHarnessAssociatedPartWrapper associatedPart, Action datamodelSetter)
		{
			// A null here means no footprint or no preview model, so nothing is created or
			// changed.
			var footprintData = await GetFootprintDataAsync();
			if (footprintData == null)
				return null;

			if (parameter == null)
			{
				// A new parameter starts visible, with its main-model flag taken from the
				// argument; the conditional casts skip these setters if the object lacks that
				// interface.
				parameter = CreateImageParameter();
				(parameter as ISchImageParameter)?.SetState_IsMainModel(isMainModel);
				(parameter as ISchImageParameter)?.SetState_IsHidden(false);
			}

			// A null parameter, or one that does not implement ISchImageParameter, ends the update
			// with null.
			if (parameter is not ISchImageParameter imageParameter)
				return null;

			imageParameter.SetState_LibraryPath(footprintData.FilePath);
			imageParameter.SetState_ModelName(footprintData.Pattern);
			imageParameter.SetState_IsModelManaged(footprintData.IsManaged);

			// The setter callback is passed on unchanged to the first data object, which produces
			// the returned parameter.
			return DataObjects?.FirstOrDefault()?.UpdatePhysicalModel(parameter, datamodelSetter);
		}

		public ISch_ImageParameter CreateImageParameter()
		{
			return DataObjects?.FirstOrDefault()?.CreateImageParameter();
		}

		public void RemovePhysicalModel(SchPhysicalModelWrapper parameter)
		{
			DataObjects?.FirstOrDefault()?.RemovePhysicalModel(parameter);
			// The notification runs even when the selection is empty, so bound views refresh after
			// a removal.
			PhysicalModelViewModel.NotifyPropertiesChanged();
		}
		
		public bool CanNavigateToWiringDiagram => HasCounterpartOnWiring;

		[ViewGeneratorIgnore]
		public override Type DataObjectType => typeof(SchHarnessComponentDataObject);
		[ViewGeneratorIgnore]
		public new IEnumerable<SchHarnessComponentDataObject> DataObjects
		{
			// Cast converts each item only as the sequence is enumerated.
			get => DataObjectsInternal?.Cast<SchHarnessComponentDataObject>();
			set
			{
				// Assigning the same collection reference again raises no change notification.
				if (DataObjectsInternal == value) return;
				DataObjectsInternal = value;
				OnPropertyChanged(nameof(DataObjects));
			}
		}
		[ViewGeneratorIgnore]
		public override string DataObjectTypeDisplayName => Resources.HarnessComponentText;
		
		/// <summary>
		/// The id is looked up again on every read and not cached, so HasCounterpartOnWiring and
		/// CanNavigateToWiringDiagram follow the current selection.
		/// </summary>
		public string WiringDiagramOriginUniqueId => GetWiringDiagramOriginUniqueId();
		
		private string GetWiringDiagramOriginUniqueId()
		{
			if (DataObjectsInternal == null) 
				return null;
			// The value is read by property name through the base helper and cast to string; with
			// no data objects the method returns null before this line.
			return (string)this.GetDataObjectPropertyValue("WiringDiagramOriginUniqueId");
		}
	}
}
