/*
 * Drives the schematic document options panel. On construction and on each reload it rebuilds an
 * "add" menu of two items wired to the parameters and rules lists' add commands. Reload also
 * refreshes vault data when the document is in a vault, then signals IsManagedTemplate. Reset
 * clears each data object's cache. Template choices come from the first data object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using System.Collections.ObjectModel;
using Melnotro.Edp.Interfaces.DataHelpers;
using InteractiveProperties.Providers.SCH.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchDocumentViewModel : SchDocumentWithTemplateViewModel
    {
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(SchSchematicBehavior),
            };
        }

        public SchDocumentViewModel(
            IColorService colorService,
            IVaultHelperService vaultHelperService,
            INavigationSchService navigationSchService,
            ISettingsService settingsService,
            IAnalyticsService analyticsService)
            : base(colorService, vaultHelperService, navigationSchService, settingsService, analyticsService)
        {
            // The collection must exist before ReloadCommandsTypes fills it. It is get-only, so
            // the same instance stays bound and is only refilled.
            AddCommands = new ObservableCollection<MenuItem>();
            ReloadCommandsTypes();
        }

        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            if (prop.Name == nameof(Template))
            {
                // Only the first data object supplies templates. No objects, or null DataObjects,
                // give null, and a first object of another type makes the cast throw.
                var templates = (SchDocumentWithTemplateDataObject)this.DataObjects?.FirstOrDefault();
                return templates?.Templates;
            }

            return base.GetPropertyPossibleValues(prop);
        }

        private void ReloadCommandsTypes()
        {
            // Clearing first keeps repeated reloads from stacking duplicate Parameter and Rule
            // entries.
            AddCommands.Clear();

            AddCommands.Add(new MenuItem()
            {
                Header = Resources.ParameterText,
                Command = ParametersViewModel.AddItemCommand,
            });

            AddCommands.Add(new MenuItem()
            {
                Header = Resources.RuleText,
                Command = RulesViewModel.AddItemCommand,
            });
        }

        public ObservableCollection<MenuItem> AddCommands { get; }

        protected override void OnReset()
        {
            base.OnReset();
            // Runs after the base reset, and then clears each object's cache.
            ResetCache();
        }

        /// <summary>
        /// Because this is async void, the caller resumes at the first await, and the
        /// IsManagedTemplate notification fires only after vault loading finishes.
        /// </summary>
        protected override async void OnReload()
        {
            base.OnReload();
            ReloadCommandsTypes();

            if (IsVisibleVaultSection)
            {
                // Command availability is re-evaluated before the load starts.
                VaultSource.RaiseCommandCanExecuteChanged();
                await VaultSource.LoadDataAsync();
            }

            OnPropertyChanged(nameof(IsManagedTemplate));
        }

        private void ResetCache()
        {
            // Null DataObjects skips cache clearing. Each object is cast to the template type, so
            // any other type throws.
            if (this.DataObjects == null)
            {
                return;
            }

            foreach (var viewModel in this.DataObjects)
            {
                ((SchDocumentWithTemplateDataObject)viewModel).ResetCache();
            }
        }

        /// <summary>
        /// This is false when VaultSource is null.
        /// </summary>
        public bool IsVisibleVaultSection => VaultSource?.IsInVault ?? false;

        public override bool IsEditable => true;

        [ViewGeneratorIgnore()]
        public override Type DataObjectType
        {
            get
            {
                return typeof(SchDocumentDataObject);
            }
        }

        [ViewGeneratorIgnore()]
        public new IEnumerable<SchDocumentDataObject> DataObjects
        {
            get
            {
                return base.DataObjectsInternal?.Cast<SchDocumentDataObject>();
            }
            set
            {
                // Equality is by reference, as in the designator view model, so only a different
                // sequence instance notifies.
                if (this.DataObjectsInternal != value)
                {
                    this.DataObjectsInternal = value;
                    OnPropertyChanged(nameof(DataObjects));
                }
            }
        }

        [ViewGeneratorIgnore()]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "Document Options";
            }
        }
    }
}
