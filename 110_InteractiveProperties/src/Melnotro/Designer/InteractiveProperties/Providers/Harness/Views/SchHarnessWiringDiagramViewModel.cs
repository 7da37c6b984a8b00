/*
 * View model for a harness wiring diagram document, built on the schematic document-with-template
 * view model. It exposes its data objects typed as wiring diagram data objects and reads and
 * writes LengthUnit through the base property helpers. It keeps an Add menu that the constructor
 * and every reload rebuild, so its single Parameter entry always holds the AddItemCommand that
 * ParametersViewModel has at that moment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
    [WarmUp]
    public class SchHarnessWiringDiagramViewModel : SchDocumentWithTemplateViewModel
    {
        /// <summary>
        /// True only while a LengthUnit write is running, so a nested set raised during that write
        /// is dropped instead of recursing.
        /// </summary>
        private bool supressLengthUnit;
        public ObservableCollection<System.Windows.Controls.MenuItem> AddCommands { get; }
        /// <summary>
        /// Maps each length unit to its display text from the shared constant table, for the unit
        /// selector.
        /// </summary>
        public IReadOnlyDictionary<THarnessLengthUnit, string> LengthUnitDescription => Consts.cHarnessLengthUnits;

        public SchHarnessWiringDiagramViewModel(
            IColorService colorService,
            IVaultHelperService vaultHelperService,
            INavigationSchService navigationSchService,
            ISettingsService settingsService,
            IAnalyticsService analyticsService)
            : base(colorService, vaultHelperService, navigationSchService, settingsService, analyticsService)
        {
            // Created once and then only cleared and refilled, so anything bound to AddCommands
            // keeps the same collection instance; it must exist before ReloadCommandsTypes runs.
            AddCommands = new ObservableCollection<System.Windows.Controls.MenuItem>();
            ReloadCommandsTypes();
        }
        /// <summary>
        /// Only HarnessDocumentBehavior is attached to this view model.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>()
            {
                typeof(HarnessDocumentBehavior)
            };
        }
        protected override void OnReload()
        {
            base.OnReload();
            // Rebuilt after the base reload so the menu entry uses the command from the reloaded
            // ParametersViewModel.
            ReloadCommandsTypes();
        }
        private void ReloadCommandsTypes()
        {
            var item = AddCommands;
            // Clearing first keeps exactly one entry however many reloads happen.
            item.Clear();
            item.Add(new System.Windows.Controls.MenuItem {Header = "Parameter", Command = ParametersViewModel.AddItemCommand});
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Function cannot be property.")]
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchHarnessWiringDiagramDataObject);
        [ViewGeneratorIgnore]
        public new IEnumerable<SchHarnessWiringDiagramDataObject> DataObjects
        {
            // Casting is lazy: null when no objects are set, and an item of another type throws
            // InvalidCastException only when the sequence is enumerated.
            get => DataObjectsInternal?.Cast<SchHarnessWiringDiagramDataObject>();
            set
            {
                // Reference comparison: assigning the same sequence instance again raises no
                // notification.
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => Resources.DocumentOptionsText;
        public THarnessLengthUnit LengthUnit
        {
            get => GetLengthUnit();
            set
            {
                // Re-entrancy guard; the finally block clears the flag even when SetLengthUnit
                // throws, so later writes are not blocked.
                if (!supressLengthUnit)
                {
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
        }
        private THarnessLengthUnit GetLengthUnit()
        {
            // With no data objects the enum default (the member valued 0) is returned without
            // querying the base helper.
            if (DataObjectsInternal == null) return default(THarnessLengthUnit);
            return (THarnessLengthUnit)GetDataObjectPropertyValue("LengthUnit");
        }
        private void SetLengthUnit(THarnessLengthUnit newValue)
        {
            // The value is written to the data objects before the change notification, so
            // listeners re-reading LengthUnit see the new value.
            SetDataObjectPropertyValue("LengthUnit", newValue);
            OnPropertyChanged("LengthUnit");
        }
    }
}
