/*
 * Presents one library footprint for property editing, passing reads and writes straight through
 * to a LibraryFootprintDataModel and raising a change notification after each write. The
 * constructor creates a parameters collection view model and a vault source view model and
 * connects to each by an event. When the parameters collection reports a change, the selection is
 * saved, the items are cleared and reloaded, and the selection is restored. UpdateFootprint swaps
 * in another data model and re-announces the bound properties. Reload rebuilds the parameters,
 * awaits the vault source load and then refreshes the parameter view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Models;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models
{
    public class LibraryFootprintViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase, IVaultSource
    {
        private readonly IViewRepresentationService viewRepresentationService;

        private readonly PcbFootprintParametersCollectionViewModel parametersViewModel;

        private readonly PcbLibraryViewModel parentModel;

        /// <summary>
        /// Not readonly because UpdateFootprint replaces it; most getters and setters dereference
        /// it without a null check, so only Parameters, ItemRevisions, Source, ExploreLibrary and
        /// ReloadParameters tolerate a null model.
        /// </summary>
        private LibraryFootprintDataModel footprintDataModel;

        /// <summary>
        /// Cache behind Parameters; null means "read again from the data model on next access",
        /// which is why UpdateFootprint and ReloadParametersInt reset it.
        /// </summary>
        private PcbParameterWrapperCollection parameters;

        private ICommand exploreLibraryCommand;

        /// <summary>
        /// Shared by all instances; maps each listed component kind to its localized display text,
        /// and a kind not listed here has no entry.
        /// </summary>
        private static readonly Dictionary<RT_Workspace.TComponentKind, string> componentKinds =
            new Dictionary<RT_Workspace.TComponentKind, string>
            {
                { RT_Workspace.TComponentKind.eComponentKind_Standard, Resources.FootprintEditor_Type_Standard },
                { RT_Workspace.TComponentKind.eComponentKind_Mechanical, Resources.FootprintEditor_Type_Mechanical },
                { RT_Workspace.TComponentKind.eComponentKind_Graphical, Resources.FootprintEditor_Type_Graphical },
                { RT_Workspace.TComponentKind.eComponentKind_NetTie_BOM, Resources.FootprintEditor_Type_NetTie_BOM },
                { RT_Workspace.TComponentKind.eComponentKind_NetTie_NoBOM, Resources.FootprintEditor_Type_NetTie_NoBOM },
                { RT_Workspace.TComponentKind.eComponentKind_Standard_NoBOM, Resources.FootprintEditor_Type_Standard_NoBom },
                { RT_Workspace.TComponentKind.eComponentKind_Standard_Jumper, Resources.FootprintEditor_Type_Standard_Jumper }
            };
        
        public LibraryFootprintViewModel(PcbLibraryViewModel parentModel, LibraryFootprintDataModel footprintDataModel, IViewRepresentationService viewRepresentationService, IColorService colorService, IVaultHelperService vaultHelperService)
        {
            this.parentModel = parentModel;
            this.footprintDataModel = footprintDataModel;
            this.viewRepresentationService = viewRepresentationService;
            // The collection view model gets both the parent library and this footprint, so it can
            // reach either.
            parametersViewModel = new PcbFootprintParametersCollectionViewModel(parentModel, this);
            // Built with the choose and update flags turned off; its Loaded event and IsInVault
            // state drive ExploreLibrary and the vault-derived properties below.
            VaultSource = new VaultSourceViewModel(this, "CB09A478-E317-11DF-B822-12313F0024A2", colorService, vaultHelperService)
            {
                ShowChoose = false,
                ShowUpdate = false
            };
            // Both handlers are attached here only; nothing in this class detaches them.
            parametersViewModel.ParametersCollectionModified += OnParametersCollectionModified;
            VaultSource.Loaded += OnVaultSourceLoaded;
        }

        public void UpdateFootprint(LibraryFootprintDataModel footprintDataModel)
        {
            this.footprintDataModel = footprintDataModel;
            // Dropping the cache makes the next read of Parameters come from the new data model
            // rather than the old one.
            parameters = null;
            OnPropertyChanged("Parameters");
            OnPropertyChanged("Pattern");
            OnPropertyChanged("Description");
            OnPropertyChanged("Height");
            OnPropertyChanged("Area");
            OnPropertyChanged("MeasurementSystem");
            OnPropertyChanged("ComponentKind");
            OnPropertyChanged("ItemGUID");
            OnPropertyChanged("ItemRevisionGUID");
            OnPropertyChanged("VaultGUID");
            OnPropertyChanged("ItemRevisions");
            OnPropertyChanged("ItemRevisions");
        }
        
        /// <summary>
        /// Order matters: the selection is saved before the items are cleared so
        /// RestoreSelectedItems can reapply it once ReloadParameters has rebuilt them;
        /// ReloadParametersInt in between also drops the cached wrapper collection and notifies its
        /// contents.
        /// </summary>
        private void OnParametersCollectionModified(object sender, EventArgs e)
        {
            if (parametersViewModel != null)
            {
                if (parametersViewModel.IsItems)
                {
                    parametersViewModel.SaveSelectedItems();
                    parametersViewModel.ClearItems();
                }
                parametersViewModel.ReloadParameters();
                ReloadParametersInt();
                parametersViewModel.NotifyPropertiesChanged();
                parametersViewModel.RestoreSelectedItems();
            }
        }

        public Dictionary<RT_Workspace.TComponentKind, string> ComponentKinds => componentKinds;

        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public VaultSourceViewModel VaultSource { get; }

        [ViewGeneratorIgnore]
        public PcbParameterWrapperCollection Parameters => (parameters ?? (parameters = footprintDataModel?.Parameters));

        [HiddenForMultiselectionDissimilarObjects]
        public PcbFootprintParametersCollectionViewModel ParametersViewModel => parametersViewModel;

        /// <summary>
        /// Created on first access and reused; can-execute is always true, so ExploreLibrary itself
        /// decides whether anything happens.
        /// </summary>
        public ICommand ExploreLibraryCommand =>
            exploreLibraryCommand ?? (exploreLibraryCommand = new RelayCommand(ExploreLibrary,
                                                               p => true, nameof(ExploreLibraryCommand),
                                                               parentModel));

        /// <summary>
        /// Does nothing for a footprint that is not in the vault; otherwise it shows the item and
        /// then reports the parent model to the view representation service.
        /// </summary>
        private void ExploreLibrary(object obj)
        {
            if (VaultSource.IsInVault)
            {
                footprintDataModel?.ShowInVaultExplorer();
                viewRepresentationService.ViewModelDialogPresented(parentModel);
            }
        }

        /// <summary>
        /// These three properties are read from VaultSource, so they are re-announced once it
        /// finishes loading.
        /// </summary>
        private void OnVaultSourceLoaded(object sender, EventArgs e)
        {
            OnPropertyChanged("DesignItemID");
            OnPropertyChanged("SourceLibraryName");
            OnPropertyChanged("RevisionDescription");
        }

        public string SourceLibraryName => VaultSource?.VaultHrid;

        public string DesignItemID => VaultSource?.RevisionHrid;

        public string RevisionDescription => VaultSource?.RevisionDetails;

        public string Pattern
        {
            get => footprintDataModel.Pattern;
            set
            {
                ValidatePattern(value);
                footprintDataModel.Pattern = value;
                OnPropertyChanged("Pattern");
            }
        }

        /// <summary>
        /// Compares case-insensitively against the library's component names after removing the
        /// current pattern, so keeping the same name passes. With components {"R0805","C0603"} and
        /// current "R0805", "r0805" passes and "c0603" throws; the setter calls this first, so a
        /// rejected name leaves the model unchanged.
        /// </summary>
        private void ValidatePattern(string newValue)
        {
            var libraryComponents = new HashSet<string>(footprintDataModel.LibraryComponents, StringComparer.OrdinalIgnoreCase);
            libraryComponents.Remove(Pattern);
            if (libraryComponents.Contains(newValue))
            {
                throw new ValidationException(Resources.ViewModel_Validation_UniqueValue);
            }
        }

        public string Description
        {
            get => footprintDataModel.Description;
            set
            {
                footprintDataModel.Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public SmartNumericValue<int> Height
        {
            get => footprintDataModel.Height;
            set
            {
                // A calculated entry is evaluated against the stored height before assignment.
                footprintDataModel.Height = ComputeValue(value, footprintDataModel.Height);
                OnPropertyChanged(nameof(Height));
                // A second notification is queued at ApplicationIdle priority, so bound views
                // re-read the stored value after pending dispatcher work has run; this needs
                // Application.Current to exist.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    OnPropertyChanged(nameof(Height));
                }), DispatcherPriority.ApplicationIdle);    
            }
        }

        public SmartNumericValue<double> Area
        {
            get => footprintDataModel.Area;
            set
            {
                // Same pattern as Height: compute against the stored area, notify now and again
                // once the dispatcher is idle.
                footprintDataModel.Area = ComputeValue(value, footprintDataModel.Area);
                OnPropertyChanged(nameof(Area));
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    OnPropertyChanged(nameof(Area));
                }), DispatcherPriority.ApplicationIdle);    
            }
        }

        /// <summary>
        /// Forwarded from the parent library; this class raises no change notification for it
        /// except in UpdateFootprint.
        /// </summary>
        public MeasurementSystem MeasurementSystem => parentModel.MeasurementSystem;

        public bool IsReloading => parentModel.IsReloading;

        public RT_Workspace.TComponentKind ComponentKind
        {
            get => footprintDataModel.ComponentKind;
            set
            {
                footprintDataModel.ComponentKind = value;
                OnPropertyChanged("ComponentKind");
            }
        }

        public string ItemGUID
        {
            get => footprintDataModel.ItemGUID;
            set
            {
                footprintDataModel.ItemGUID = value;
                OnPropertyChanged("ItemGUID");
            }
        }
        public string ItemRevisionGUID
        {
            get => footprintDataModel.ItemRevisionGUID;
            set
            {
                footprintDataModel.ItemRevisionGUID = value;
                OnPropertyChanged("ItemRevisionGUID");
            }
        }
        public string VaultGUID
        {
            get => footprintDataModel.VaultGUID;
            set
            {
                footprintDataModel.VaultGUID = value;
                OnPropertyChanged("VaultGUID");
            }
        }
        /// <summary>
        /// A new list is built on every read, holding zero or one element: the data model itself.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions
        {
            get
            {
                var result = new List<IVaultItemRevision>();
                if (footprintDataModel != null)
                {
                    result.Add(footprintDataModel);
                }
                return result;
            }
        }

        [HiddenForMultiselectionDissimilarObjects]
        public bool IsVisibleVaultSource => VaultSource?.IsInVault ?? false;

        /// <summary>
        /// A null data model or an empty VaultGUID both give Local; any non-empty VaultGUID gives
        /// Vault.
        /// </summary>
        public ComponentSource Source
        {
            get => string.IsNullOrEmpty(footprintDataModel?.VaultGUID) ? ComponentSource.Local : ComponentSource.Vault;
        }
        public void SuspendCommands()
        {
            parametersViewModel?.SuspendCommands();
        }

        public void ResumeCommands()
        {
            parametersViewModel?.ResumeCommands();
        }

        public void ImmediateCleanupWrappers()
        {
            parametersViewModel?.DisposeItems();
        }

        public bool IsEditting => parametersViewModel?.IsEditing ?? false;

        /// <summary>
        /// Same save-and-clear steps as OnParametersCollectionModified; Reload later calls
        /// RestoreSelectedItems to put the selection back.
        /// </summary>
        public void SaveSelection()
        {
            if (parametersViewModel.IsItems)
            {
                parametersViewModel.SaveSelectedItems();
                parametersViewModel.ClearItems();
            }
        }

        /// <summary>
        /// Parameters are reset before awaiting the vault load, and the parameter view model is
        /// rebuilt only after that load completes, then the saved selection is restored.
        /// </summary>
        public async Task Reload()
        {
            ReloadParametersInt();
            VaultSource.RaiseCommandCanExecuteChanged();
            await VaultSource.LoadDataAsync();
            if (parametersViewModel != null)
            {
                parametersViewModel.ReloadParameters();
                parametersViewModel.NotifyPropertiesChanged();
                parametersViewModel.RestoreSelectedItems();
            }
        }
        
        /// <summary>
        /// For a calculated value the old value is handed in as its numeric parameter before
        /// Compute, so the entry is worked out relative to what is stored; otherwise Compute runs
        /// on the value as entered.
        /// </summary>
        private T ComputeValue<T>(SmartNumericValue<T> value, T oldValue) where T : struct, IFormattable
        {
            if (value.IsCalculated)
            {
                value.SetNumericParam(oldValue);
            }
            return value.Compute();
        }

        /// <summary>
        /// After clearing items and the cache, reading Parameters re-fetches the collection from
        /// the data model before notifying it.
        /// </summary>
        private void ReloadParametersInt()
        {
            parametersViewModel?.ClearItems();
            parameters = null;
            Parameters?.NotifyPropertiesChanged();
        }
        
        public void BeginUpdate()
            => parentModel?.BeginUpdate();

        /// <summary>
        /// Always ends the parent's update with the flag set to true.
        /// </summary>
        public void EndUpdate()
            => parentModel?.EndUpdate(true);

        public void DeleteParameter(int index)
        {
            // Passed to the data model without a null check or range check here.
            footprintDataModel.DeleteParameter(index);
        }

        public PcbParameterInterfaceWrapper AddParameter()
        {
            return footprintDataModel.AddParameter();
        }

        public void ReloadParameters()
        {
            footprintDataModel?.ReloadParameters();
        }
    }
}
