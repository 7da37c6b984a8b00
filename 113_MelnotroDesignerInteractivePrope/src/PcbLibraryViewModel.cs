/*
 * Presents library-level options for a PCB document. The first data object supplies footprint
 * data, and each reload either refreshes or builds a child footprint view model from it. The
 * selection filter, cursor snap options and grid manager are looked up by property name through
 * the base class, and are null while no data objects are set. Command suspension, resumption and
 * wrapper cleanup go to the footprint child first and then to the base class, so both follow the
 * same lifecycle.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    [WarmUp]
    public class PcbLibraryViewModel : PcbBaseDocumentViewModel
    {
        private ViewModels.Models.LibraryFootprintViewModel footprintViewModel;
        /// <summary>
        /// Links PcbFootprintBehavior to this view model. A new list is built on each call.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type>
        {
            typeof(PcbFootprintBehavior),
        };

        private readonly IViewRepresentationService viewRepresentationService;
        private readonly IColorService colorService;
        private readonly IVaultHelperService vaultHelperService;

        public PcbLibraryViewModel(IViewRepresentationService viewRepresentationService, IColorService colorService, IVaultHelperService vaultHelperService, INavigationPcbService navigationPcbService)
          : base(navigationPcbService)
        {
            this.viewRepresentationService = viewRepresentationService;
            this.colorService = colorService;
            this.vaultHelperService = vaultHelperService;
        }

        public override bool IsGridManagerCompColumnVisible => false;

        public override string GridManagerEnabledColumnHeader => "Enabled";

        /// <summary>
        /// Only the first data object feeds the footprint. This is null when DataObjects is null or
        /// empty.
        /// </summary>
        public PcbLibraryDataObject FirstObject => DataObjects?.FirstOrDefault();

        public ViewModels.Models.LibraryFootprintViewModel FootprintViewModel
        {
            get { return footprintViewModel; }
            private set
            {
                footprintViewModel = value;
                OnPropertyChanged(nameof(FootprintViewModel));
            }
        }
        
        /// <summary>
        /// Because this is async void, callers get control back at the first incomplete await,
        /// before the footprint reload finishes, and its exceptions cannot be caught by them.
        /// </summary>
        protected override async void OnReload()
        {
            // While the footprint is being edited, the whole reload is skipped so open edits are
            // not overwritten. A null child counts as not editing.
            if (FootprintViewModel?.IsEditting ?? false)
            {
                return;
            }
            
            base.OnReload();

            // The existing child is reused only when it and the footprint data both exist. On
            // first load, or when the footprint data is null, the else branch builds a new child,
            // even from null data.
            if (FirstObject?.FootprintDataModel != null && FootprintViewModel !=null)
            {
                FootprintViewModel.UpdateFootprint(FirstObject?.FootprintDataModel);
                await FootprintViewModel.Reload();
            }
            else
            {
                // Going through the property setter raises change notification, so bindings move
                // to the new child.
                FootprintViewModel = new ViewModels.Models.LibraryFootprintViewModel(this, FirstObject?.FootprintDataModel, viewRepresentationService, colorService,vaultHelperService);
                await FootprintViewModel.Reload();
            }
        }

        /// <summary>
        /// These read from the child and stay null or false until the first reload creates it.
        /// </summary>
        public string FootprintSourceLibraryName => FootprintViewModel?.SourceLibraryName;

        public bool IsVisibleFootprintVaultSource => FootprintViewModel?.IsVisibleVaultSource ?? false;

        /// <summary>
        /// The child is handled before the base class. The same order is used for resume and
        /// cleanup.
        /// </summary>
        public override void SuspendCommands()
        {
            FootprintViewModel?.SuspendCommands();

            base.SuspendCommands();
        }

        public override void ResumeCommands()
        {
            FootprintViewModel?.ResumeCommands();

            base.ResumeCommands();
        }

        public override void ImmediateCleanupWrappers()
        {
            FootprintViewModel?.ImmediateCleanupWrappers();

            base.ImmediateCleanupWrappers();
        }
        
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbLibraryDataObject);
        
        [ViewGeneratorIgnore]
        public new IEnumerable<PcbLibraryDataObject> DataObjects
        {
            // The cast is lazy. An item that is not a PcbLibraryDataObject throws only when the
            // sequence is enumerated.
            get { return DataObjectsInternal?.Cast<PcbLibraryDataObject>(); }
            set
            {
                // Reference equality, so assigning the same collection again raises no
                // notification.
                if (DataObjectsInternal == value) { return; }
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Library Options";

        /// <summary>
        /// These are recomputed on every read, not cached.
        /// </summary>
        public PcbSelectionFilter SelectionFilter => GetSelectionFilter();
        public PcbCursorSnapOptionsWrapper CursorSnapOptions => GetCursorSnapOptions();
        public PcbGridManagerWrapper GridManager => GetGridManager();

        /// <summary>
        /// The property name is the lookup key, so renaming these properties changes which data
        /// object property is read.
        /// </summary>
        private PcbSelectionFilter GetSelectionFilter() =>
            DataObjectsInternal == null
                ? null
                : (PcbSelectionFilter)GetDataObjectPropertyValue(nameof(SelectionFilter));
        
        private PcbCursorSnapOptionsWrapper GetCursorSnapOptions() =>
            DataObjectsInternal == null
                ? null
                : (PcbCursorSnapOptionsWrapper)GetDataObjectPropertyValue(nameof(CursorSnapOptions));

        private PcbGridManagerWrapper GetGridManager() =>
            DataObjectsInternal == null
                ? null
                : (PcbGridManagerWrapper)GetDataObjectPropertyValue(nameof(GridManager));
    }
}
