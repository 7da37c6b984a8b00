/*
 * View model for the properties panel of one or more schematic harness cables. Each editable
 * property reads and writes through the base class's name-keyed GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue helpers, then raises a change notification. Commands that touch the
 * library or vault act on the first selected cable, and ChooseFromLibrary applies to the rest of
 * the selection as well. OnReload refreshes the issues list and the supply-chain data, then the
 * vault source, and replaces the cancellation source if a previous vault load is still running.
 * Child issue and supply-chain view models are given this instance when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using InteractiveProperties.Providers.Harness.Views.Properties;
using InteractiveProperties.Providers.Harness.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Controls.Wpf;
using RT_Workspace;
using Rt_Schematic;
using EnumsDescriptionUtils = InteractiveProperties.Providers.Harness.Views.ViewModels.EnumsDescriptionUtils;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
    /// <summary>
    /// Serves as its own ISchComponentDataProvider and ISupplyChainDataSource, and hands itself to
    /// the child view models in the constructor.
    /// </summary>
    [WarmUp]
    public class SchHarnessCableViewModel : SchRectangleObjectWithParametersViewModel , ISchComponentDataProvider, ISupplyChainDataSource
    {
        private readonly INavigationSchService navigationSchService;
        private readonly IViewRepresentationService viewRepresentationService;

        private ICommand navigateToObjectCommand;
        private ICommand exploreLibraryCommand;
        private RelayCommand validateLinkCommand;
        private RelayCommand chooseFromLibraryCommand;

        /// <summary>
        /// Each flag blocks re-entry into one setter. While a write is in progress, a nested call
        /// to the same setter returns without writing again.
        /// </summary>
        private bool supressRotation;
        private bool supressDesignatorVisible;
        private bool supressDesignatorLocked;
        private bool supressCommentVisible;
        private bool supressCommentLocked;
        private bool supressComponentKind;

        /// <summary>
        /// Shared description table for TSize values, exposed for display.
        /// </summary>
        public Dictionary<Rt_Schematic.TSize, string> LineWidthDescription => EnumsDescriptionUtils.LineWidthDescription;

        /// <summary>
        /// True only when none of the five conditions holds: library editing, placing, primitive
        /// defaults, dragging or dialog mode.
        /// </summary>
        public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing &&  !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

        /// <summary>
        /// Designator is the property that takes focus first.
        /// </summary>
        public override string DefaultFocusedPropertyName => "Designator";

        public string Designator
        {
            set
            {
                // Compares the new value with the current combined value. If they are equal,
                // nothing is written to the data objects and no notification is raised.
                if (!Equals(Designator, value))
                {
                    SetDataObjectPropertyValue(nameof(Designator), value);
                    OnPropertyChanged(nameof(Designator));
                }
            }

            get => (string)GetDataObjectPropertyValue(nameof(Designator));
        }

        public string Comment
        {
            set
            {
                // Same equality check as Designator: unchanged text causes no write and no
                // notification.
                if (!Equals(Comment, value))
                {
                    SetDataObjectPropertyValue(nameof(Comment), value);
                    OnPropertyChanged(nameof(Comment));
                }
            }

            get => (string)GetDataObjectPropertyValue(nameof(Comment));
        }

        public SchComponentIssuesViewModel ComponentIssuesViewModel { get; }

        public SchSupplyChainViewModel SupplyChainViewModel { get; }
        /// <summary>
        /// IsFilelessMode returns false when there are no data objects, so the supply chain counts
        /// as visible in that case.
        /// </summary>
        public bool IsSupplyChainVisible =>  !IsFilelessMode;

        /// <summary>
        /// Replaced in OnReload whenever a vault load is still running. Each later LoadDataAsync
        /// therefore gets a token that has not been cancelled.
        /// </summary>
        private CancellationTokenSource vaultSourceCancelTokenSource = new CancellationTokenSource();
        public SchHarnessCableViewModel(IViewRepresentationService viewRepresentationService, INavigationSchService navigationSchService,
                                       ISettingsService settingsService, IAnalyticsService analyticsService, IColorService colorService, IVaultHelperService vaultHelperService)
            : base(navigationSchService, settingsService, analyticsService, colorService, vaultHelperService)
        {
            this.navigationSchService = navigationSchService;
            this.viewRepresentationService = viewRepresentationService;

            // Both child view models are created after the injected services are stored, and each
            // receives this instance.
            ComponentIssuesViewModel = new SchComponentIssuesViewModel(this);
            SupplyChainViewModel = new SchSupplyChainViewModel(this);
        }

        #region Commands

        /// <summary>
        /// Created on first access and reused after that. The command parameter is the property
        /// name passed to navigation.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ??= new RelayCommand<string>(NavigateToProperty);

        private void NavigateToProperty(string propertyName)
        {
            navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
        }

        /// <summary>
        /// Created lazily. It can run only while IsValidComponentSource returns true.
        /// </summary>
        public ICommand ExploreLibraryCommand => exploreLibraryCommand ??= new RelayCommand(ExploreLibrary, IsValidComponentSource, nameof(ExploreLibraryCommand), this);

        private void ExploreLibrary(object obj)
        {
            // If the source is Library but the component is not in the vault, an information
            // message is shown and the method returns. In that case the dialog-presented call
            // below is never reached.
            if (Source == ComponentSource.Library && !VaultSource.IsInVault)
            {
                MessageBox.Show(Resources.ComponentNotFoundInLibrariesText, Resources.InformationText, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            if (VaultSource.IsInVault)
            {
                // Only the first selected data object is shown in the vault explorer. A null or
                // empty selection shows nothing.
                DataObjects?.FirstOrDefault()?.ShowInVaultExplorer();
            } 

            // Reached for components in the vault and for any source other than Library.
            viewRepresentationService.ViewModelDialogPresented(this);
        }

        private bool IsValidComponentSource(object obj)
        {
            // With no selection or an unknown source, both ExploreLibrary and ValidateLink are
            // disabled.
            if (SelectedSource == null || SelectedSource is UnknownInfo)
            {
                return false;
            }

            // The comparison lowercases both sides, so it ignores case. For example, a library
            // path containing "vaultguid" disables the commands when the component is not in the
            // vault. A null path skips this check.
            if (!VaultSource.IsInVault && SelectedSource is LibraryInfo library &&
                library.Path?.ToLower().Contains("VaultGUID".ToLower()) == true)
            {
                return false;
            }

            return true;
        }

        public ICommand ValidateLinkCommand => validateLinkCommand ??= new RelayCommand(ValidateLink, IsValidComponentSource, nameof(ValidateLinkCommand), this);

        private void ValidateLink(object obj)
        {
            // Timing stops in the finally block, so it is recorded even when the selection is
            // empty or ValidateLink throws.
            var stopwatch = StartRecordTime();
            try
            {
                // Only the first selected cable has its link validated.
                var component = DataObjects?.FirstOrDefault();
                if (component == null)
                {
                    return;
                }

                component.ValidateLink();
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(ValidateLinkCommand));
            }
        }

        /// <summary>
        /// The can-execute predicate always returns true. The null check inside ChooseFromLibrary
        /// handles an empty selection.
        /// </summary>
        public ICommand ChooseFromLibraryCommand => chooseFromLibraryCommand ??= new RelayCommand(ChooseFromLibrary, p => true, nameof(ChooseFromLibraryCommand), this);

        private void ChooseFromLibrary(object obj)
        {
            var component = DataObjects?.FirstOrDefault();

            if (component != null)
            {
                // The first cable is the target, and every other selected object is passed along
                // with it. For example, with cables A, B and C selected, A.ChooseFromLibrary
                // receives [B, C]. Any entry equal to A is excluded as well.
                var selectedComponents = DataObjects.Where(x => x != component).ToArray();

                component.ChooseFromLibrary(selectedComponents);

                // Refreshes the source, the component source and DesignItemId so the panel shows
                // the new library link before the dialog-presented call.
                UpdateSource();
                UpdateComponentSource();
                OnPropertyChanged(nameof(DesignItemId));
                viewRepresentationService.ViewModelDialogPresented(this);
            }
        }

        #endregion

        /// <summary>
        /// Only the two commands held as RelayCommand fields are suspended here. Null fields are
        /// skipped if a command was never created.
        /// </summary>
        public override void SuspendCommands()
        {
            base.SuspendCommands();

            validateLinkCommand?.Suspend();
            chooseFromLibraryCommand?.Suspend();
        }

        /// <summary>
        /// Mirrors SuspendCommands by resuming the same two commands.
        /// </summary>
        public override void ResumeCommands()
        {
            base.ResumeCommands();

            validateLinkCommand?.Resume();
            chooseFromLibraryCommand?.Resume();
        }


        #region Reload
        /// <summary>
        /// The order matters. The base reload runs first, then a running vault load is cancelled,
        /// the issues list reloads synchronously, and supply-chain data is awaited. The vault load
        /// starts only after the supply-chain reload completes.
        /// </summary>
        protected override async void OnReload()
        {
            base.OnReload();

            if (VaultSource.IsLoading)
            {
                // A cancelled token source cannot be reset. A new one is therefore created so the
                // upcoming LoadDataAsync does not start already cancelled.
                vaultSourceCancelTokenSource.Cancel();
                vaultSourceCancelTokenSource = new CancellationTokenSource();
            }

            ComponentIssuesViewModel.Reload();
            // In fileless mode the supply-chain reload is skipped and the vault load starts
            // immediately.
            if (IsSupplyChainVisible)
            {
                await ReloadSupplyChainAsync();
            }
            await VaultSource.LoadDataAsync(vaultSourceCancelTokenSource.Token);
        }

        private Task ReloadSupplyChainAsync()
        {
            return SupplyChainViewModel.ReloadAsync();
        }
        #endregion

        /// <summary>
        /// The supply-chain view model is disposed before the base cleanup runs.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            SupplyChainViewModel.Dispose();
            base.ImmediateCleanupWrappers();
        }

        #region ISchComponentDataProvider
        /// <summary>
        /// These provider methods require DataObjects to be non-null. The three First-based methods
        /// also need at least one object, because First throws on an empty sequence.
        /// </summary>
        public int GetDataObjectsCount() => DataObjects.Count();
        public ComponentSource GetFirstComponentSource() => DataObjects.First().Source;
        public string GetFirstComponentItemGuid() => DataObjects.First().ItemGUID;
        public string GetFirstComponentVaultGuid() => DataObjects.First().VaultGUID;
        #endregion

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // HarnessCableBehavior is the only behavior associated with this view model.
            return new List<Type> { typeof(HarnessCableBehavior) };
        }

        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            // Designator input goes through the backspace-removal converter. Every other property
            // name gets null, meaning no post-processing.
            if (propertyName == nameof(Designator))
            {
                return Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters.BackspaceRemovalValueConverter.Default;
            }

            return null;
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchHarnessCableDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SchHarnessCableDataObject> DataObjects
        {
            // Casts the base collection lazily, so an element of another type throws only when it
            // is enumerated. Returns null when no collection is set.
            get => DataObjectsInternal?.Cast<SchHarnessCableDataObject>();

            set
            {
                // Assigning the same collection again raises no notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => Resources.CableText;

        public TRotationBy90 Rotation
        {
            get => GetRotation();

            set
            {
                // A nested call made while SetRotation is still running returns here, so a change
                // notification that loops back to this setter cannot write again.
                if (supressRotation)
                {
                    return;
                }

                try
                {
                    this.supressRotation = true;

                    SetRotation(value);
                }
                finally
                {
                    // Clearing the flag in finally means an exception from SetRotation does not
                    // leave the setter permanently disabled.
                    this.supressRotation = false;
                }
            }
        }

        public bool DesignatorVisible
        {
            get => GetDesignatorVisible();

            set
            {
                if (supressDesignatorVisible)
                {
                    return;
                }

                // Same re-entry guard as Rotation, with the flag cleared in finally.
                try
                {
                    this.supressDesignatorVisible = true;

                    SetDesignatorVisible(value);
                }
                finally
                {
                    this.supressDesignatorVisible = false;
                }
            }
        }

        public bool DesignatorLocked
        {
            get => GetDesignatorLocked();

            set
            {
                if (supressDesignatorLocked)
                {
                    return;
                }

                // Same re-entry guard as Rotation, with the flag cleared in finally.
                try
                {
                    this.supressDesignatorLocked = true;

                    SetDesignatorLocked(value);
                }
                finally
                {
                    this.supressDesignatorLocked = false;
                }
            }
        }

        public bool CommentVisible
        {
            get => GetCommentVisible();

            set
            {
                if (supressCommentVisible)
                {
                    return;
                }

                // Same re-entry guard as Rotation, with the flag cleared in finally.
                try
                {
                    this.supressCommentVisible = true;

                    SetCommentVisible(value);
                }
                finally
                {
                    this.supressCommentVisible = false;
                }
            }
        }

        public bool CommentLocked
        {
            get => GetCommentLocked();

            set
            {
                if (supressCommentLocked)
                {
                    return;
                }

                // Same re-entry guard as Rotation, with the flag cleared in finally.
                try
                {
                    this.supressCommentLocked = true;

                    SetCommentLocked(value);
                }
                finally
                {
                    this.supressCommentLocked = false;
                }
            }
        }

        /// <summary>
        /// Read-only: it has no setter and therefore no suppression flag.
        /// </summary>
        public bool IsFilelessMode => GetIsFilelessMode();

        /// <summary>
        /// Shown in the panel under the label "Type".
        /// </summary>
        [DisplayName("Type")]
        public TComponentKind ComponentKind
        {
            get => GetComponentKind();

            set
            {
                if (supressComponentKind)
                {
                    return;
                }

                // Same re-entry guard as the other setters, with the flag cleared in finally.
                try
                {
                    this.supressComponentKind = true;

                    SetComponentKind(value);
                }
                finally
                {
                    this.supressComponentKind = false;
                }
            }
        }

        private TRotationBy90 GetRotation()
        {
            // With no data objects, each getter of this kind returns the type's default value
            // (false, or the zero enum value) instead of querying the base helper.
            if (DataObjectsInternal == null)
            {
                return default;
            }

            return (TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            // The value is written first and the notification follows, so any handler reading
            // Rotation sees the new value.
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private bool GetDesignatorVisible()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(nameof(DesignatorVisible));
        }

        private void SetDesignatorVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorVisible), newValue);
            OnPropertyChanged(nameof(DesignatorVisible));
        }

        private bool GetDesignatorLocked()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(nameof(DesignatorLocked));
        }

        private void SetDesignatorLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorLocked), newValue);
            OnPropertyChanged(nameof(DesignatorLocked));
        }

        private bool GetCommentVisible()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }

            return (bool)GetDataObjectPropertyValue(nameof(CommentVisible));
        }

        private void SetCommentVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentVisible), newValue);
            OnPropertyChanged(nameof(CommentVisible));
        }

        private bool GetCommentLocked()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }

            return(bool)GetDataObjectPropertyValue(nameof(CommentLocked));
        }

        private void SetCommentLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentLocked), newValue);
            OnPropertyChanged(nameof(CommentLocked));
        }

        /// <summary>
        /// Returns false when there are no data objects. That default is what makes
        /// IsSupplyChainVisible true for an empty selection.
        /// </summary>
        private bool GetIsFilelessMode()
        {
            if(DataObjectsInternal == null)
            {
                return default;
            }


            return (bool)GetDataObjectPropertyValue(nameof(IsFilelessMode));
        }

        /// <summary>
        /// Returns the zero TComponentKind value when there are no data objects.
        /// </summary>
        private TComponentKind GetComponentKind()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }

            return (TComponentKind)GetDataObjectPropertyValue(nameof(ComponentKind));
        }

        private void SetComponentKind(TComponentKind newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentKind), newValue);
            OnPropertyChanged(nameof(ComponentKind));
        }
    }
}
