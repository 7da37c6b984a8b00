/*
 * Backs the property panel for harness shield objects. Each property reads from and writes to the
 * current selection through the base's GetDataObjectPropertyValue and SetDataObjectPropertyValue,
 * then raises a change notification. A reload refreshes the selected source and the
 * component-issues list. It then refreshes the supply-chain panel unless fileless mode is on, and
 * last reloads the vault source under a cancellation token that is replaced whenever a load is
 * still running. Library commands act on the first selected object and then report the dialog to
 * the view representation service.
 */
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.SCH.Views.Behaviors;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using RT_Workspace;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using InteractiveProperties.Providers.Harness.Views.Properties;
using EnumsDescriptionUtils = InteractiveProperties.Providers.Harness.Views.ViewModels.EnumsDescriptionUtils;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
    [WarmUp]
    public class SchHarnessShieldViewModel : SchRectangleObjectWithParametersViewModel,
                                             ISchComponentDataProvider,
                                             ISupplyChainDataSource
    {
        /// <summary>
        /// Also passed to the base constructor; kept here so NavigateToProperty can call it
        /// directly.
        /// </summary>
        private readonly INavigationSchService navigationSchService;
        private readonly IViewRepresentationService viewRepresentationService;

        private ICommand navigateToObjectCommand;
        private ICommand exploreLibraryCommand;
        private RelayCommand validateLinkCommand;
        private RelayCommand chooseFromLibraryCommand;

        /// <summary>
        /// Token for the running VaultSource.LoadDataAsync. OnReload cancels it and swaps in a new
        /// source only while a load is in progress, so the next load never starts with an
        /// already-cancelled token.
        /// </summary>
        private CancellationTokenSource vaultSourceCancelTokenSource = new CancellationTokenSource();

        public Dictionary<THarnessShieldStyle, string> HarnessShieldStyleDescription => EnumsDescriptionUtils.HarnessShieldStyleDescription;
        public Dictionary<TSize, string> LineWidthDescription => EnumsDescriptionUtils.LineWidthDescription;
        /// <summary>
        /// Navigation is offered only when none of the base flags is set: library editing, placing,
        /// primitive defaults, dragging or dialog mode. Any one of them being true disables it.
        /// </summary>
        public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;
        /// <summary>
        /// In fileless mode the supply-chain panel is hidden, and OnReload then skips its reload.
        /// </summary>
        public bool IsSupplyChainVisible => !IsFilelessMode;

        public SchComponentIssuesViewModel ComponentIssuesViewModel { get; }
        public SchSupplyChainViewModel SupplyChainViewModel { get; }

        public SchHarnessShieldViewModel(INavigationSchService navigationSchService,
                                         IViewRepresentationService viewRepresentationService,
                                         ISettingsService settingsService,
                                         IAnalyticsService analyticsService,
                                         IColorService colorService,
                                         IVaultHelperService vaultHelperService) 
            : base(navigationSchService, settingsService, analyticsService, colorService, vaultHelperService)
        {
            this.navigationSchService = navigationSchService;
            this.viewRepresentationService = viewRepresentationService;
            // Both child view models receive this instance, which implements
            // ISchComponentDataProvider and ISupplyChainDataSource.
            ComponentIssuesViewModel = new SchComponentIssuesViewModel(this);
            SupplyChainViewModel = new SchSupplyChainViewModel(this);
        }

        /// <summary>
        /// The steps run in a fixed order: base reload, SelectedSource notification, cancelling any
        /// vault load still in flight, issues reload, awaited supply-chain reload, and finally the
        /// vault load. The method returns to its caller at the first await, so the vault load
        /// starts only after the supply-chain reload completes.
        /// </summary>
        protected override async void OnReload()
        {
            base.OnReload();

            OnPropertyChanged(nameof(SelectedSource));
            // A load that is still running is cancelled so it can stop before the new one begins.
            // The fresh token source keeps the new load from inheriting the cancelled token. When
            // nothing is loading, the existing token is reused.
            if (VaultSource.IsLoading)
            {
                vaultSourceCancelTokenSource.Cancel();
                vaultSourceCancelTokenSource = new CancellationTokenSource();
            }

            ComponentIssuesViewModel.Reload();
            if (IsSupplyChainVisible)
            {
                await ReloadSupplyChainAsync();
            }

            // Reads the token field at this point, so the load uses whichever source is current
            // once the supply-chain reload has finished.
            await VaultSource.LoadDataAsync(vaultSourceCancelTokenSource.Token);
        }

        public override string DefaultFocusedPropertyName => nameof(Designator);

        public string Designator
        {
            get { return (string)GetDataObjectPropertyValue(nameof(Designator)); }
            set
            {
                // Skips the write and the notification when the value is unchanged. Without this
                // check, re-setting the same text would still write to the selection.
                if (!Equals(Designator, value))
                {
                    SetDataObjectPropertyValue(nameof(Designator), value);
                    OnPropertyChanged(nameof(Designator));
                }
            }
        }

        public string Comment
        {
            get { return (string)GetDataObjectPropertyValue(nameof(Comment)); }
            set
            {
                if (!Equals(Comment, value))
                {
                    SetDataObjectPropertyValue(nameof(Comment), value);
                    OnPropertyChanged(nameof(Comment));
                }
            }
        }

        private async Task ReloadSupplyChainAsync()
        {
            await SupplyChainViewModel.ReloadAsync();
        }

        /// <summary>
        /// Returns a one-element list, so HarnessShieldBehavior is the only behavior type
        /// associated with this view model.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(HarnessShieldBehavior)
            };
        }

        /// <summary>
        /// Only Designator gets a postprocess converter. For every other property name the result
        /// is null.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == nameof(Designator))
            {
                return BackspaceRemovalValueConverter.Default;
            }

            return null;
        }

        #region Commands

        /// <summary>
        /// Created on first access and cached. The command parameter is the property name handed to
        /// NavigateToProperty.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty));

        private void NavigateToProperty(string propertyName)
        {
            navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
        }

        public ICommand ExploreLibraryCommand => exploreLibraryCommand ?? (exploreLibraryCommand = new RelayCommand(ExploreLibrary, IsValidComponentSource, nameof(ExploreLibraryCommand), this));

        private void ExploreLibrary(object obj)
        {
            // A library-sourced component that is not in the vault only gets an information
            // message. The method then returns early, so no dialog is reported as presented.
            if (Source == ComponentSource.Library && !VaultSource.IsInVault)
            {
                Melnotro.Controls.Wpf.MessageBox.Show(Resources.ComponentNotFoundInLibrariesText, Resources.InformationText, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (VaultSource.IsInVault)
            {
                // Only the first selected object is shown in the vault explorer. An empty or null
                // selection does nothing here.
                DataObjects?.FirstOrDefault()?.ShowInVaultExplorer();
            }

            viewRepresentationService.ViewModelDialogPresented(this);
        }

        /// <summary>
        /// Can-execute check shared by ExploreLibraryCommand and ValidateLinkCommand. A missing or
        /// unknown source disables them. A library source outside the vault is rejected when its
        /// path contains "VaultGUID" in any letter case, because both sides are lowercased. For
        /// example, a path "C:\Libs\vaultguid\Shield.SchLib" gives false, while a null path gives
        /// true.
        /// </summary>
        private bool IsValidComponentSource(object obj)
        {
            if (SelectedSource == null || SelectedSource is UnknownInfo)
            {
                return false;
            }
            if (VaultSource.IsInVault == false && SelectedSource is LibraryInfo library)
            {
                return !(library.Path?.ToLower().Contains("VaultGUID".ToLower()) ?? false);
            }
            return true;
        }

        public ICommand ValidateLinkCommand => validateLinkCommand ?? (validateLinkCommand = new RelayCommand(ValidateLink, IsValidComponentSource, nameof(ValidateLinkCommand), this));

        private void ValidateLink(object obj)
        {
            // The timer is stopped in the finally block, so the elapsed time is recorded even on
            // the early return for an empty selection or when ValidateLink throws.
            Stopwatch recordTime = StartRecordTime();
            try
            {
                var component = DataObjects?.FirstOrDefault();
                if (component == null)
                {
                    return;
                }

                component.ValidateLink();
            }
            finally
            {
                StopRecordTime(recordTime, nameof(ValidateLinkCommand));
            }
        }

        /// <summary>
        /// Always executable. The method itself does nothing when there is no selected object.
        /// </summary>
        public ICommand ChooseFromLibraryCommand => chooseFromLibraryCommand ?? (chooseFromLibraryCommand = new RelayCommand(ChooseFromLibrary, p => true, nameof(ChooseFromLibraryCommand), this));

        private void ChooseFromLibrary(object obj)
        {
            var component = DataObjects?.FirstOrDefault();
            if (component != null)
            {
                // The first selected object performs the choice, and every other selected object
                // is passed along to be updated. For example, with shields A, B and C selected,
                // A.ChooseFromLibrary receives [B, C].
                SchHarnessShieldDataObject[] compsToUpdate = DataObjects.Where(x => x != component).ToArray();
                component.ChooseFromLibrary(compsToUpdate);
                
                // After the library choice, the source state is refreshed and DesignItemId is
                // re-announced so the panel shows the newly chosen item. Only then is the dialog
                // reported as presented.
                UpdateSource();
                UpdateComponentSource();
                OnPropertyChanged(nameof(DesignItemId));

                viewRepresentationService.ViewModelDialogPresented(this);
            }
        }

        /// <summary>
        /// Only the two RelayCommand fields are suspended here. The null checks cover commands that
        /// were never accessed and so were never created.
        /// </summary>
        public override void SuspendCommands()
        {
            base.SuspendCommands();
            validateLinkCommand?.Suspend();
            chooseFromLibraryCommand?.Suspend();
        }

        public override void ResumeCommands()
        {
            base.ResumeCommands();
            validateLinkCommand?.Resume();
            chooseFromLibraryCommand?.Resume();
        }
        #endregion

        #region Cleanup wrappers

        /// <summary>
        /// The supply-chain view model is disposed before the base cleanup runs.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            SupplyChainViewModel.Dispose();
            base.ImmediateCleanupWrappers();
        }

        #endregion

        #region ISchComponentDataProvider class specific methods

        /// <summary>
        /// These provider methods need a non-null selection. If DataObjects is null, Count and
        /// First throw. First also throws on an empty selection, so the GetFirst methods assume at
        /// least one object.
        /// </summary>
        public int GetDataObjectsCount()
        {
            return DataObjects.Count();
        }

        public ComponentSource GetFirstComponentSource()
        {
            return DataObjects.First().Source;
        }

        public string GetFirstComponentItemGuid()
        {
            return DataObjects.First().ItemGUID;
        }

        public string GetFirstComponentVaultGuid()
        {
            return DataObjects.First().VaultGUID;
        }

        #endregion

        #region Scalar properties

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchHarnessShieldDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SchHarnessShieldDataObject> DataObjects
        {
            // Returns null, not an empty sequence, when nothing is selected. The cast is applied
            // lazily on enumeration.
            get { return DataObjectsInternal != null ? DataObjectsInternal.Cast<SchHarnessShieldDataObject>() : null; }
            set
            {
                // Assigning the same instance returns early without raising DataObjects changed.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => Resources.ShieldText;

        /// <summary>
        /// Re-entrancy guard for Rotation. While SetRotation runs, including the notification it
        /// raises, any nested set of Rotation is ignored. The finally block clears the flag even
        /// when the set throws, so later edits are not blocked. The other supress fields guard
        /// their properties the same way.
        /// </summary>
        private bool supressRotation;
        public TRotationBy90 Rotation
        {
            get { return GetRotation(); }
            set
            {
                if (!supressRotation)
                {
                    try
                    {
                        supressRotation = true;
                        SetRotation(value);
                    }
                    finally
                    {
                        supressRotation = false;
                    }
                }
            }
        }

        private bool supressStyle;
        public THarnessShieldStyle Style
        {
            get { return GetStyle(); }
            set
            {
                if (!supressStyle)
                {
                    try
                    {
                        supressStyle = true;
                        SetStyle(value);
                    }
                    finally
                    {
                        supressStyle = false;
                    }
                }
            }
        }

        private bool supressComponentKind;

        [DisplayName("Type")]
        public TComponentKind ComponentKind
        {
            get { return GetComponentKind(); }
            set
            {
                if (!supressComponentKind)
                {
                    try
                    {
                        supressComponentKind = true;
                        SetComponentKind(value);
                    }
                    finally
                    {
                        supressComponentKind = false;
                    }
                }
            }
        }

        private bool supressDesignatorVisible;
        public bool DesignatorVisible
        {
            get { return GetDesignatorVisible(); }
            set
            {
                if (!supressDesignatorVisible)
                {
                    try
                    {
                        supressDesignatorVisible = true;
                        SetDesignatorVisible(value);
                    }
                    finally
                    {
                        supressDesignatorVisible = false;
                    }
                }
            }
        }
        
        private bool supressDesignatorLocked;
        public bool DesignatorLocked
        {
            get { return GetDesignatorLocked(); }
            set
            {
                if (!supressDesignatorLocked)
                {
                    try
                    {
                        supressDesignatorLocked = true;
                        SetDesignatorLocked(value);
                    }
                    finally
                    {
                        supressDesignatorLocked = false;
                    }
                }
            }
        }

        private bool supressCommentVisible;
        public bool CommentVisible
        {
            get { return GetCommentVisible(); }
            set
            {
                if (!supressCommentVisible)
                {
                    try
                    {
                        supressCommentVisible = true;
                        SetCommentVisible(value);
                    }
                    finally
                    {
                        supressCommentVisible = false;
                    }
                }
            }
        }
        
        private bool supressCommentLocked;
        public bool CommentLocked
        {
            get { return GetCommentLocked(); }
            set
            {
                if (!supressCommentLocked)
                {
                    try
                    {
                        supressCommentLocked = true;
                        SetCommentLocked(value);
                    }
                    finally
                    {
                        supressCommentLocked = false;
                    }
                }
            }
        }

        public bool IsFilelessMode => GetIsFilelessMode();

        /// <summary>
        /// With no selection, this returns the enum's zero value without calling
        /// GetDataObjectPropertyValue. The other getters below follow the same pattern, returning 0
        /// or false.
        /// </summary>
        private TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }
            return (TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
        }
        /// <summary>
        /// Writes to the selection unconditionally, with no equality check. Repeated writes of the
        /// same value are prevented only by the supress flag in the property setter.
        /// </summary>
        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private THarnessShieldStyle GetStyle()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }
            return (THarnessShieldStyle)GetDataObjectPropertyValue(nameof(Style));
        }
        private void SetStyle(THarnessShieldStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(Style), newValue);
            OnPropertyChanged(nameof(Style));
        }

        private TComponentKind GetComponentKind()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }
            return (TComponentKind)GetDataObjectPropertyValue(nameof(ComponentKind));
        }
        private void SetComponentKind(TComponentKind newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentKind), newValue);
            OnPropertyChanged(nameof(ComponentKind));
        }

        private bool GetDesignatorVisible()
        {
            if (DataObjectsInternal == null)
            {
                return false;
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
                return false;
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
                return false;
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
                return false;
            }
            return (bool)GetDataObjectPropertyValue(nameof(CommentLocked));
        }
        private void SetCommentLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentLocked), newValue);
            OnPropertyChanged(nameof(CommentLocked));
        }

        /// <summary>
        /// False with no selection. Its result decides IsSupplyChainVisible, and through that
        /// whether OnReload reloads the supply chain.
        /// </summary>
        private bool GetIsFilelessMode()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }
            return (bool)GetDataObjectPropertyValue(nameof(IsFilelessMode));
        }

        #endregion
    }
}
