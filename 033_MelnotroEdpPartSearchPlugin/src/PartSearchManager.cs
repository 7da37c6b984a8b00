/*
 * Exposes the part search and supply chain features to the host through COM-visible methods. Most
 * methods build a dialog view model, open it through the modal dialog service and turn the outcome
 * into a wrapper or a result model. Many of them first call
 * SupplyChainEntry.EnsureVaultsInitialized. Several catch exceptions, show the message and return
 * a failure value instead of throwing. State is shared through the static acquisition request
 * service, the lazily created analytics monitor and the plugin module passed to the constructor,
 * which the search panel and selection methods rely on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.Classes;
using Melnotro.Edp.PartSearch.Engine.Interfaces;
using Melnotro.Edp.PartSearch.Interfaces;
using Melnotro.Edp.PartSearch.Interfaces.Models;
using Melnotro.Edp.PartSearch.Interfaces.SupplyChain;
using Melnotro.Edp.PartSearch.Plugin.EdpInteraction;
using Melnotro.Edp.PartSearch.Plugin.EdpInteraction.DtoImpl;
using Melnotro.Edp.PartSearch.Plugin.SupplyChain;
using Melnotro.Edp.PartSearch.Views.Common.Infrastructure;
using Melnotro.Edp.PartSearch.Views.Dialogs;
using Melnotro.Edp.PartSearch.Views.Dialogs.ViewModels;
using Melnotro.Edp.PartSearch.Views.PartSearch.ViewModels.FoundPartsGrid;
using Melnotro.Edp.PartSearch.Views.SupplyChain.ViewModels;
using Melnotro.Edp.PartSearch.Views.SupplyChain.Views;
using Melnotro.Edp.Search.Common.Interfaces.Analytics;
using Melnotro.Edp.Search.Common.View.Utils;
using Melnotro.Edp.SupplyChain.Contracts;
using Melnotro.Edp.SupplyChain.Contracts.Dto;
using Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto;
using Melnotro.Edp.SupplyChain.Contracts.PartSearch.Dto.Search;
using DevExpress.Mvvm;
using DXP;
using Rt_Schematic;
using RT_PartSearch;
using RT_SafeInterfaceList;
using RT_SupplyChain;

namespace Melnotro.Edp.PartSearch.Plugin
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    internal class PartSearchManager : IPartSearchManager, IPartSearch
    {
        /// <summary>
        /// Static, so every instance shares one service. It is created during type initialization,
        /// so a failure in GetAcquisitionRequestsService surfaces as a TypeInitializationException
        /// on first use of the class.
        /// </summary>
        private static readonly IAcquisitionRequestsService acquisitionRequestsService = ServiceFactory.Instance.GetAcquisitionRequestsService();

        private IAnalyticsMonitor analyticsMonitor;

        /// <summary>
        /// The first read fetches the monitor from the factory and stores it in analyticsMonitor.
        /// Later reads reuse the stored instance.
        /// </summary>
        private IAnalyticsMonitor AnaliticsMonitor
        {
            get { return analyticsMonitor ?? (analyticsMonitor = ServiceFactory.Instance.GetAnalyticsMonitor()); }
        }

        /// <summary>
        /// Returns an empty wrapper rather than null when the dialog is not confirmed or an
        /// exception is shown, so callers always receive a collection.
        /// </summary>
        public ISupplierPartsCollection BrowseSupplierLinks(string suggestedKeywords)
        {
            try
            {
                var viewModel = new AddSupplierLinkDialogViewModel(suggestedKeywords);
                // Only a true result from Open uses the selection. Anything else falls through to
                // the empty collection below.
                if (DialogService.Open(viewModel))
                {
                    return new SupplierLinksCollectionWrapper(viewModel.SelectedParts);
                }
            }
            catch (Exception exception)
            {
                MessageBox.ShowError(exception.Message, "Error");
            }
            return new SupplierLinksCollectionWrapper(Enumerable.Empty<Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart>());
        }

        /// <summary>
        /// Unlike BrowseSupplierLinks, this returns null when the dialog is not confirmed or fails.
        /// </summary>
        public IManufacturerPart SelectPart()
        {
            try
            {
                var viewModel = new PartSearchDialogViewModel();
                if (DialogService.Open(viewModel))
                {
                    return new EdpInteraction.DtoImpl.ManufacturerPart(viewModel.SelectedPart);
                }
            }
            catch (Exception exception)
            {
                MessageBox.ShowError(exception.Message, "Error");
            }
            return null;
        }

        /// <summary>
        /// Seeds the editor with the component's current manufacturer parts and its suggested
        /// keywords. On confirmation it writes the edited list back, passing both the original and
        /// the edited lists to the helper.
        /// </summary>
        public bool EditSupplierLinks(ISch_Component schComponent)
        {
            try
            {
                var manufacturerParts = SchComponentHelper.ExtractManufacturerPartsFromSchComponent(schComponent);
                // A null extraction result means there is nothing to edit, so it returns false
                // without opening a dialog.
                if (manufacturerParts == null)
                {
                    return false;
                }

                var keywords = schComponent.SuggestedSearchKeywords();
                var viewModel = new EditSupplierLinksDialogViewModel(manufacturerParts, keywords)
                {
                    Caption = GetSupplierLinksDialogCaption(schComponent)
                };
                if (DialogService.Open(viewModel))
                {
                    var editedParts = viewModel.Editor.GetManufacturerParts();
                    SchComponentHelper.UpdateSchComponent(schComponent, manufacturerParts, editedParts);
                    return true;
                }
            }
            catch (Exception exception)
            {
                MessageBox.ShowError(exception.Message, "Error");
            }
            return false;
        }

        /// <summary>
        /// Both the input and the output are flat parameter strings. The bool is marshalled as a
        /// single byte. There is no try/catch here, so exceptions propagate to the caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public bool EditSupplierLinksDB([MarshalAs(UnmanagedType.BStr)] string argParametersIn, [MarshalAs(UnmanagedType.BStr)] out string argParametersOut)
        {
            var partDescriptors = new List<SupplierPartDescriptor>();
            var schComponentName = string.Empty;
            var supplierName = string.Empty;
            var supplierPartNumber = string.Empty;
            var i = 1;
            // The out parameter must be assigned on every path. It stays empty when the dialog is
            // cancelled.
            argParametersOut = string.Empty;
            Utils.GetParamterValue(argParametersIn, @"Name", ref schComponentName);
            // Reading stops at the first index where either key is missing, so numbering gaps end
            // the scan. For example, if keys exist for 1 and 3 but not 2, only pair 1 is read. The
            // && also skips the part number lookup when the supplier key is absent.
            while (Utils.GetParamterValue(argParametersIn, $"Supplier {i}", ref supplierName) &&
                   Utils.GetParamterValue(argParametersIn, $"Supplier Part Number {i}", ref supplierPartNumber))
            {
                // A pair that is present but has an empty value is skipped, and the loop still
                // moves on to the next index.
                if (!string.IsNullOrEmpty(supplierName) && !string.IsNullOrEmpty(supplierPartNumber))
                {
                    partDescriptors.Add(new SupplierPartDescriptor(supplierName, supplierPartNumber));
                }
                i++;
            }
            // Resolves all collected supplier descriptors in one batch into the manufacturer parts
            // that seed the editor. No keywords are passed to the editor.
            var edps = SupplierLinksManagerHelper.BatchPartSearchBySpnList(partDescriptors);

            var viewModel = new EditSupplierLinksDialogViewModel(edps, string.Empty)
            {
                Caption = "Supplier Links for " + schComponentName
            };
            if (DialogService.Open(viewModel))
            {
                var supplierLinksCollection = new SupplierLinksCollectionWrapper(viewModel.Editor.GetManufacturerParts());
                // Output keys are renumbered from 1 in editor order. For example, two links
                // produce "Supplier 1", "Supplier Part Number 1", "Supplier 2" and "Supplier Part
                // Number 2", whatever the input numbering was.
                for (var j = 0; j < supplierLinksCollection.GetCount(); j++)
                {
                    Utils.SetParamterValue(ref argParametersOut, $"Supplier {j + 1}", supplierLinksCollection.GetSupplierPart(j).GetSupplierName());
                    Utils.SetParamterValue(ref argParametersOut, $"Supplier Part Number {j + 1}", supplierLinksCollection.GetSupplierPart(j).GetSupplierPartNumber());
                }
                return true;
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.Interface)]
        public IComponentSupplierPartsDictionary BatchGetSupplierLinksForManagedComponents([MarshalAs(UnmanagedType.Interface)] ISafeInterfaceList argSchComponents)
        {
            return ComponentSupplyChainManagerHelper.BatchGetSupplierLinksForManagedComponents(argSchComponents);
        }

        [return: MarshalAs(UnmanagedType.Interface)]
        public IComponentManufacturerPartsDictionary BatchGetManufacturerPartsForManagedComponents([MarshalAs(UnmanagedType.Interface)] ISafeInterfaceList argSchComponents)
        {
            return ComponentSupplyChainManagerHelper.BatchGetManufacturerPartsForManagedComponents(argSchComponents);
        }

        public void Search(string argSearchString)
        {
            ShowSearchPanel(argSearchString);
        }

        /// <summary>
        /// revisionGuid and parameters are not used, and null is passed as the component
        /// parameters. Vault initialization sits outside the try, so its exceptions reach the
        /// caller instead of being shown.
        /// </summary>
        public bool CreateOrEditPcl([MarshalAs(UnmanagedType.BStr)] string vaultGuid, [MarshalAs(UnmanagedType.BStr)] string itemGuid, [MarshalAs(UnmanagedType.BStr)] string revisionGuid, [MarshalAs(UnmanagedType.BStr)] string parameters)
        {
            SupplyChainEntry.EnsureVaultsInitialized();

            try
            {
                var viewModel = new PartChoiceListEditorDialogHandler(itemGuid, vaultGuid);
                return viewModel.EditPartChoiceList(null);
            }
            catch (Exception exception)
            {
                ExceptionHelper.ShowException(exception);
            }
            return false;
        }

        public IManufacturerPartsCollection GetSelectedParts()
        {
            return new ManufacturerPartsCollectionWrapper(Plugin.GetSelectedManufacturerParts());
        }

        public ISupplierPart SearchBySupplierPartNumber(string supplierName, string supplierPartNumber)
        {
            var getBySpnRequest = new GetBySpnRequest(supplierName, supplierPartNumber);
            // Only the first manufacturer part returned for the supplier part number is used,
            // together with its first supplier link. It returns null when either is absent.
            var manufacturerPart = SupplyChainEntry.Instance.PartManager.Get(getBySpnRequest).ManufacturerParts.FirstOrDefault();
            var part = manufacturerPart?.SupplierLinks?.FirstOrDefault();
            if (part == null)
            {
                return null;
            }
            return new EdpInteraction.DtoImpl.SupplierPart(manufacturerPart, part);
        }

        private static string GetSupplierLinksDialogCaption(ISch_Component schComponent)
        {
            // Library components are captioned with their library reference, and placed ones with
            // their designator text. A null designator makes ?. yield null, which concatenates as
            // empty, giving just "Supplier Links for ".
            return schComponent.InLibrary() ? "Supplier Links for " + schComponent.GetState_LibReference() : "Supplier Links for " + schComponent.GetState_SchDesignator()?.GetState_Text();
        }

        public PluginServerModule Plugin { get; }

        /// <summary>
        /// Resolved from the default service container on every access, not cached.
        /// </summary>
        private static IModalDialogService DialogService
        {
            get { return ServiceContainer.Default.GetService<IModalDialogService>(); }
        }

        public PartSearchManager(PluginServerModule plugin)
        {
            Plugin = plugin;
        }

        public void ShowSearchPanel(string searchString = "")
        {
            // The panel is started before it is made visible and searched. When Plugin is null,
            // only the visibility call runs.
            Plugin?.StartPanel(false);
            DXP.GlobalVars.GUIManager.SetPanelVisibleInCurrentForm("Melnotro.Edp.PartSearch.Plugin", true);
            Plugin?.Search(searchString, true);
        }

        /// <summary>
        /// On cancel, IsSuccess is false and SelectedPart keeps its default value.
        /// </summary>
        public PartSearchDialogModel ShowSelectPartDialog()
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            var result = new PartSearchDialogModel();
            var viewModel = new PartSearchDialogViewModel();
            result.IsSuccess = DialogService.Open(viewModel);
            if (result.IsSuccess)
            {
                result.SelectedPart = viewModel.SelectedPart;
            }
            return result;
        }

        /// <summary>
        /// No dialog is involved. Success simply reflects whether the service returned a part for
        /// the id.
        /// </summary>
        public PartSearchDialogModel GetPartByAcquisitionRequest(string requestId)
        {
            var part = acquisitionRequestsService.GetAndRemoveRequestData(requestId);
            var result = new PartSearchDialogModel();
            result.IsSuccess = part != null;
            result.SelectedPart = part;
            return result;
        }

        public PartSearchDialogModel ShowSelectPartWithOptionsDialog(SelectPartOptions options)
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            var result = new PartSearchDialogModel();
            // Same flow as ShowSelectPartDialog, except the view model is built with the caller's
            // options.
            var viewModel = new PartSearchDialogViewModel(false, false, options);
            result.IsSuccess = DialogService.Open(viewModel);
            if (result.IsSuccess)
            {
                result.SelectedPart = viewModel.SelectedPart;
            }
            return result;
        }

        /// <summary>
        /// Single-selection variant. ShowAddPartChoicesDialog returns the list of selected parts
        /// instead.
        /// </summary>
        [Obsolete]
        public AddPartChoiceDialogModel ShowAddPartChoiceDialog(IDictionary<string, string> componentParameters = null)
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            var result = new AddPartChoiceDialogModel();
            var viewModel = new AddPartChoiceDialogViewModel() { ComponentParameters = componentParameters };
            result.IsSuccess = DialogService.Open(viewModel);
            if (result.IsSuccess)
            {
                result.SelectedPart = viewModel.SelectedPart;
            }
            return result;
        }

        public AddPartChoicesDialogModel ShowAddPartChoicesDialog(IDictionary<string, string> componentParameters = null)
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            // The stopwatch covers only view model construction, not the time the dialog stays
            // open. Elapsed milliseconds are truncated to int for tracking.
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            var result = new AddPartChoicesDialogModel();
            var viewModel = new AddPartChoiceDialogViewModel(componentParameters, true, false);
            stopWatch.Stop();
            AnaliticsMonitor.TrackValue("SCE.AddPartChoice.Window.Open", (int)stopWatch.ElapsedMilliseconds, "A365.Performance");
            result.IsSuccess = DialogService.Open(viewModel);
            if (result.IsSuccess)
            {
                result.SelectedParts = viewModel.SelectedParts;
            }
            return result;
        }

        public EditPartChoiceListDialogModel ShowEditPartChoiceListDialog(IReadOnlyCollection<PartChoiceModel> partChoices, IDictionary<string, string> componentParameters = null)
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            // The model is pre-filled with a copy of the input, so a cancelled dialog returns the
            // original choices. A null partChoices makes ToList throw ArgumentNullException.
            var model = new EditPartChoiceListDialogModel
            {
                PartChoices = partChoices.ToList()
            };
            var viewModel = EditPartChoiceListDialogViewModel.Create(partChoices, EditPartChoiceListDialogViewModel.Mode.OrderChoice, componentParameters);
            model.IsSuccess = DialogService.Open(viewModel);
            if (model.IsSuccess)
            {
                // Only a confirmed dialog replaces the choices with the edited ones.
                model.PartChoices = viewModel.GetPartChoiceModels();
            }
            return model;
        }

        public EditManufacturerLinksDialogModel ShowEditManufacturerLinksDialog(IReadOnlyCollection<PartChoiceModel> manufacturerLinks, IDictionary<string, string> componentParameters = null)
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            var model = new EditManufacturerLinksDialogModel
            {
                ManufacturerLinks = manufacturerLinks.ToList()
            };
            // Same flow as ShowEditPartChoiceListDialog, but the editor runs in manufacturer
            // number link mode.
            var viewModel = EditPartChoiceListDialogViewModel.Create(manufacturerLinks, EditPartChoiceListDialogViewModel.Mode.ManufacturerNumberLinks, componentParameters);
            model.IsSuccess = DialogService.Open(viewModel);
            if (model.IsSuccess)
            {
                model.ManufacturerLinks = viewModel.GetPartChoiceModels();
            }
            return model;
        }

        public async Task<bool> CreateOrEditPclAsync(string vaultGuid, string itemGuid, string revisionGuid,
            IDictionary<string, string> componentParameters = null)
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            try
            {
                var viewModel = new PartChoiceListEditorDialogHandler(itemGuid, vaultGuid);
                // ConfigureAwait(true) resumes on the captured context. That lets the synchronous
                // overload below complete it by pumping the dispatcher. Exceptions raised inside
                // the try are shown and turned into false.
                return await viewModel.EditPartChoiceListAsync(componentParameters).ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                ExceptionHelper.ShowException(exception);
            }

            return false;
        }
        
        /// <summary>
        /// Waits for the async version while pumping dispatcher messages, so its continuations can
        /// run. It keeps the same error handling because that method shows and swallows exceptions
        /// itself.
        /// </summary>
        public bool CreateOrEditPcl(string vaultGuid, string itemGuid, string revisionGuid,
            IDictionary<string, string> componentParameters = null)
        {
            // When the task is already complete, no frame is pushed. Otherwise the thread-pool
            // continuation clears frame.Continue, which makes PushFrame return. An exception from
            // EnsureVaultsInitialized, which lies outside the async method's try, is rethrown by
            // task.Result wrapped in an AggregateException.
            var task = CreateOrEditPclAsync(vaultGuid, itemGuid, revisionGuid, componentParameters);
            if (!task.IsCompleted)
            {
                var frame = new System.Windows.Threading.DispatcherFrame();
                task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
                System.Windows.Threading.Dispatcher.PushFrame(frame);
            }
            return task.Result;
        }

        public ISupplyChainWpfView CreateSupplyChainWpfView(ISupplyChainWpfViewModel viewModel)
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            // IPP view models get the IPP view. Any other view model gets the standard supply
            // chain view.
            if (viewModel is ISupplyChainWpfViewModel_IPP)
            {
                return new SupplyChainView_IPP { DataContext = viewModel };
            }
            return new Views.SupplyChain.Views.SupplyChainView { DataContext = viewModel };
        }

        public ISupplyChainWpfView CreateShortPartChoiceSummaryView_IPP(ISupplyChainWpfViewModel supplyChainViewModel)
        {
            // A null view model returns null before vault initialization. A non-null one must be a
            // SupplyChainViewModel_IPP, otherwise the cast throws InvalidCastException.
            if (supplyChainViewModel == null)
            {
                return null;
            }
            SupplyChainEntry.EnsureVaultsInitialized();
            var viewModel = new StockAndPriceViewModel_IPP((SupplyChainViewModel_IPP)supplyChainViewModel);
            return new ShortPartChoiceSummaryView_IPP { DataContext = viewModel };
        }

        public ISupplyChainWpfViewModel CreateSupplyChainWpfViewModel(SupplyChainWpfViewModelType type)
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            // Part choice lists are turned off when the editor license is in use.
            var withPartChoiceLists = !Utils.IsUsingEditorLicense(Plugin);
            switch (type)
            {
                case SupplyChainWpfViewModelType.VaultBased:
                    return new SupplyChainViewModel_VaultBased(withPartChoiceLists);

                case SupplyChainWpfViewModelType.FileBased:
                    return new SupplyChainViewModel_FileBased(withPartChoiceLists);

                case SupplyChainWpfViewModelType.IPP:
                    return new SupplyChainViewModel_IPP(withPartChoiceLists);

                // Any enum value not handled above, including an undefined cast value, throws.
                default:
                    throw new Exception("Invalid SupplyChainWpfViewModelType");
            }
        }

        public async Task<FoundPartsIntro> GetPredictedPartSearchResultCountAsync(string searchString)
        {
            SupplyChainEntry.EnsureVaultsInitialized();

            try
            {
                // Size is 1 because only TotalFound is read from the result. The "OnlyWithModels"
                // option limits the count, which is reported as CountWithModels.
                var request = new FacetedSearchRequest
                {
                    SearchData = searchString,
                    Size = 1,
                    FacetsSearchMode = FacetsSearchMode.AllZeroes
                };
                request.Options.Add("OnlyWithModels");
                // ConfigureAwait(false) lets the continuation run off the calling context. It only
                // builds a DTO from the result.
                var result = await SupplyChainEntry.Instance.PartManager.SearchAsync(request).ConfigureAwait(false);
                return new FoundPartsIntro
                {
                    Success = true,
                    CountWithModels = result.TotalFound,
                    ErrorText = string.Empty
                };
            }
            catch (Exception exception)
            {
                // Failures are reported through Success and ErrorText instead of throwing.
                // CountWithModels keeps its default.
                return new FoundPartsIntro
                {
                    Success = false,
                    ErrorText = exception.GetErrorMessage()
                };
            }
        }

        public string PutAcquisitionRequest(Melnotro.Edp.SupplyChain.Contracts.Dto.ManufacturerPart part)
        {
            return acquisitionRequestsService.NewRequest(part);
        }

        /// <summary>
        /// Runs the dialog's search command without showing the dialog and returns every found part
        /// as a successful model. Any exception, including an InvalidCastException from the command
        /// cast, yields an empty list. That cannot be told apart from a search with no results.
        /// </summary>
        public async Task<List<PartSearchDialogModel>> GetPartsWithOptionsAsync(SelectPartOptions options)
        {
            SupplyChainEntry.EnsureVaultsInitialized();
            try
            {
                var viewModel = new PartSearchDialogViewModel(false, false, options);
                viewModel.PartSearchViewModel.Filters.SearchKeywordText = options.SearchString;
                await ((AsyncCommand<object>)viewModel.PartSearchViewModel.SearchCommand).ExecuteAsync(null).ConfigureAwait(false);
                return viewModel.PartSearchViewModel.FoundParts.Select(x =>
                {
                    var model = new PartSearchDialogModel();
                    model.IsSuccess = true;
                    model.SelectedPart = x.Data;
                    return model;
                }).ToList();
            }
            catch (Exception)
            {
                return new List<PartSearchDialogModel>();
            }
        }
    }
}
