/*
 * A property view model for a harness layout drawing document, built on the schematic
 * document-with-template view model. It types the bound data objects as
 * SchHarnessLayoutDrawingDataObject and pairs the view with HarnessDocumentBehavior. It also
 * builds an add menu whose one entry runs the parameters view model's add-item command. The menu
 * is built in the constructor and rebuilt on each reload. The length unit is read from and written
 * to the data objects through the base property helpers.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
	[WarmUp]
	public class SchHarnessLayoutDrawingViewModel : SchDocumentWithTemplateViewModel
	{
		public SchHarnessLayoutDrawingViewModel(IColorService colorService, IVaultHelperService vaultHelperService, INavigationSchService navigationSchService,
			ISettingsService settingsService, IAnalyticsService analyticsService) : base(colorService, vaultHelperService,
            navigationSchService, settingsService, analyticsService)
		{
			// Created before ReloadCommandsTypes, which clears and fills it; the get-only property
			// keeps bindings on one instance.
			AddCommands = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.MenuItem>();
			ReloadCommandsTypes();
		}

		public System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.MenuItem> AddCommands { get; }

		public override IEnumerable<Type> GetAssociatedBehaviorTypes()
		{
			return new List<Type> { typeof(HarnessDocumentBehavior) };
		}

		protected override void OnReload()
		{
			base.OnReload();
			// Runs after base.OnReload so the menu entry takes the command from
			// ParametersViewModel as it is after the reload.
			ReloadCommandsTypes();
		}

        private void ReloadCommandsTypes()
        {
            AddCommands.Clear();
            // The cast throws InvalidCastException if ParametersViewModel is not this generic
            // collection view model.
            AddCommands.Add(new System.Windows.Controls.MenuItem { Header = "Parameter", Command = ((BaseSchWrapperGroupEditCollectionViewModel<SchParameterWrapperCollection, ISchParameter>)ParametersViewModel).AddItemCommand });
        }

		[ViewGeneratorIgnore]
		public override Type DataObjectType
		{
			get { return typeof(SchHarnessLayoutDrawingDataObject); }
		}

		[ViewGeneratorIgnore]
		public IEnumerable<SchHarnessLayoutDrawingDataObject> DataObjects
		{
			// Yields null, not an empty sequence, when nothing is set; the lazy Cast fails only on
			// enumeration if an element has another type.
			get { return DataObjectsInternal == null ? null : DataObjectsInternal.Cast<SchHarnessLayoutDrawingDataObject>(); }
			set
			{
				// Compares references only, so assigning a different but equal collection still
				// raises the change notification.
				if (DataObjectsInternal == value)
				{
					return;
				}

				DataObjectsInternal = value;
				OnPropertyChanged(nameof(DataObjects));
			}
		}

		[ViewGeneratorIgnore]
		public override string DataObjectTypeDisplayName
		{
			get { return Resources.DocumentOptionsText; }
		}

		#region Designer Unit
		/// <summary>
		/// While true, a nested set of LengthUnit, such as one raised from its own change
		/// notification, is ignored.
		/// </summary>
		private bool supressLengthUnit;

		public THarnessLengthUnit LengthUnit
		{
			get { return GetLengthUnit(); }
			set
			{
				if (supressLengthUnit)
				{
                    return;
				}

                try
                {
				    supressLengthUnit = true;
				    SetLengthUnit(value);
                }
                finally
                {
                    supressLengthUnit = false;
                }
			}
		}

		private THarnessLengthUnit GetLengthUnit()
		{
			if (DataObjectsInternal == null)
			{
				// With no data objects the unit falls back to the enum's default instead of
				// reading a property.
				return default(THarnessLengthUnit);
			}
			return (THarnessLengthUnit)GetDataObjectPropertyValue(nameof(LengthUnit));
		}

		private void SetLengthUnit(THarnessLengthUnit newValue)
		{
			SetDataObjectPropertyValue(nameof(LengthUnit), newValue);
			OnPropertyChanged(nameof(LengthUnit));
		}

		public IReadOnlyDictionary<THarnessLengthUnit, string> LengthUnitDescription
		{
			get
			{
				return Consts.cHarnessLengthUnits;
			}
		}
		#endregion
	}
}
