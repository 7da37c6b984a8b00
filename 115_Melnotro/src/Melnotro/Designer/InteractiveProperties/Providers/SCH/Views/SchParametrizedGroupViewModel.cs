/*
 * Abstract base view-model for schematic objects that carry parameter and rule collections. It can
 * own a parameters collection view-model and a rules collection view-model, each built by a
 * constructor and possibly null. Command suspension, command resumption and wrapper cleanup are
 * passed on to whichever of them exist. On reload it keeps their selection across the data
 * refresh, and it skips the reload entirely while either one is being edited. Data objects live in
 * DataObjectsInternal and are exposed cast to SchParametrizedGroupDataObject.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SCH.Views.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public abstract class SchParametrizedGroupViewModel : SchGraphicalObjectViewModel, ISchParametrizedGroupViewModel
    {
        public virtual bool CanShowLessParameters => false;

        public virtual bool CanAddParametersToFavorite => false;

        /// <summary>
        /// The property is virtual and get-only, so a subclass can return a different name set.
        /// Each instance gets its own new set.
        /// </summary>
        public virtual HashSet<string> PreferredParameters { get; } = new ()
        {
            "Power",
            "Value",
            "Resistance",
            "Res",
            "Capacitance",
        };

        /// <summary>
        /// This overload always builds the parameters view-model and never the rules view-model, so
        /// RulesViewModel stays null.
        /// </summary>
        protected SchParametrizedGroupViewModel(
            INavigationSchService navigationSchService,
            ISettingsService settingsService,
            IAnalyticsService analyticsService)
        {
            this.parametersViewModel = new SchParametersCollectionViewModel(
                this,
                navigationSchService,
                settingsService,
                analyticsService);
        }

        /// <summary>
        /// If a flag is false, its field stays null. Every member below reaches these fields
        /// through ?. or a pattern check, so a null collection is skipped.
        /// </summary>
        protected SchParametrizedGroupViewModel(
            bool parameters,
            bool rules,
            INavigationSchService navigationSchService,
            ISettingsService settingsService,
            IAnalyticsService analyticsService)
        {
            if (parameters)
            {
                this.parametersViewModel = new SchParametersCollectionViewModel(
                    this,
                    navigationSchService,
                    settingsService,
                    analyticsService);
            }

            if (rules)
            {
                this.rulesViewModel = new SchRulesCollectionViewModel(
                    this,
                    navigationSchService,
                    settingsService,
                    analyticsService);
            }
        }

        [ViewGeneratorIgnore]
        public SchParameterWrapperCollection Parameters => (SchParameterWrapperCollection)GetDataObjectPropertyValue("Parameters");

        [HiddenForMultiselectionDissimilarObjects]
        public SchParametersCollectionViewModel ParametersViewModel => parametersViewModel;

        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public SchParameterWrapperCollection Rules => (SchParameterWrapperCollection)GetDataObjectPropertyValue("Rules");

        [HiddenForMultiselection]
        public SchRulesCollectionViewModel RulesViewModel => rulesViewModel;

        private readonly SchParametersCollectionViewModel parametersViewModel;
        private readonly SchRulesCollectionViewModel rulesViewModel;

        IEnumerable<ISchParametrizedGroupDataObject> ISchParametrizedGroupViewModel.DataObjects => DataObjects;

        /// <summary>
        /// This is false when DataObjects is null, because a null result compared with true gives
        /// false. It is true only if at least one object reports the flag.
        /// </summary>
        [ViewGeneratorIgnore]
        public bool IsLocketByImportToConstraintManager =>
            DataObjects?.Any(parameter => parameter.IsLocketByImportToConstraintManager) == true;

        public override void SuspendCommands()
        {
            base.SuspendCommands();

            parametersViewModel?.SuspendCommands();
            rulesViewModel?.SuspendCommands();
        }

        public override void ResumeCommands()
        {
            base.ResumeCommands();

            parametersViewModel?.ResumeCommands();
            rulesViewModel?.ResumeCommands();
        }

        protected override void OnReload()
        {
            // An edit in progress in either collection cancels the whole reload. The base reload
            // and the change notifications are skipped as well.
            if (parametersViewModel is { IsEditing: true })
            {
                return;
            }

            if (rulesViewModel is { IsEditing: true })
            {
                return;
            }

            // The selection is saved and the items are cleared before the base reload replaces the
            // data. The selection is restored after the collections are rebuilt below.
            if (parametersViewModel is { IsItems: true })
            {
                parametersViewModel.SaveSelectedItems();
                parametersViewModel.ClearItems();
            }

            if (rulesViewModel is { IsItems: true })
            {
                rulesViewModel.SaveSelectedItems();
                rulesViewModel.ClearItems();
            }

            base.OnReload();

            OnPropertyChanged("IsLocketByImportToConstraintManager");

            // Only the parameters are re-read through ReloadParameters. The rules view-model is
            // only notified and has its selection restored.
            if (parametersViewModel is not null)
            {
                parametersViewModel.ReloadParameters();
                parametersViewModel.NotifyPropertiesChanged();
                parametersViewModel.RestoreSelectedItems();
            }

            if (rulesViewModel is not null)
            {
                rulesViewModel.NotifyPropertiesChanged();
                rulesViewModel.RestoreSelectedItems();
            }
        }

        public override void ImmediateCleanupWrappers()
        {
            // Each collection gets its own GetDeferredCollectionUpdate() result. The collections
            // are disposed before the base cleanup runs.
            parametersViewModel?.DisposeItems(GetDeferredCollectionUpdate());
            rulesViewModel?.DisposeItems(GetDeferredCollectionUpdate());

            base.ImmediateCleanupWrappers();
        }

        [ViewGeneratorIgnore]
        public IEnumerable<SchParametrizedGroupDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<SchParametrizedGroupDataObject>();
            set
            {
                // Assigning the same reference returns early, so no change notification is raised.
                if (ReferenceEquals(DataObjectsInternal, value)) return;

                DataObjectsInternal = value;
                OnPropertyChanged();
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Parametrized Group";
    }
}
