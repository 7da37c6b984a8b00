/*
 * Places a component found by part search onto the current schematic or PCB document, either
 * through a place command or by starting a drag-and-drop. Both paths first call
 * GetComponentWithModelsAsync, which turns a descriptor into item and revision identifiers plus
 * symbol, footprint and simulation preview models. It uses cached revision data from the
 * descriptor when present and otherwise queries the vault and the component service. It then
 * builds a pipe-separated argument string or a drag-drop object that depends on the document kind.
 * Every await resumes on the captured context, so the later client calls run where the operation
 * began.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Component.specification.AfsFederation;
using Melnotro.Edp.Interfaces.ComponentService.Data;
using Melnotro.Edp.PartSearch.Engine.Interfaces;
using Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction.ComponentPlacement;
using Melnotro.Edp.PartSearch.Plugin.ServiceHost;
using Melnotro.Edp.SupplyChain.Afs;
using Melnotro.Edp.SupplyChain.Afs.Config;
using Melnotro.Edp.SupplyChain.Contracts.AfsInteraction;
using Melnotro.RtDotNetHelpers;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Extentions;
using Melnotro.Sdk.DxpAppServer.VaultServiceProxy;
using IntegratedLibrary;
using RT_ClientServerInterface;
using RT_DragDrop;
using RT_IntegratedLibrary;

namespace Melnotro.Edp.PartSearch.Plugin.EdpInteraction
{
    public class VaultComponentPlacer : IComponentPlacer
    {
        protected const string SchKind = "SCH";
        protected const string PcbKind = "PCB";

        /// <summary>
        /// IsPlacementPossible compares the document kind against these two values with exact,
        /// case-sensitive matching.
        /// </summary>
        private readonly string[] allowedTasks = {SchKind, PcbKind};
        

        private const string PlaceMetricParam = "PlaceMetric";
        private const string PlaceStartTimeParam = "PlaceStartTime";

        private const VaultRequestOption MinimalForDxpOption = (VaultRequestOption)12;

        private static readonly Melnotro.Edp.Classes.ComponentService.ComponentService EdpComponentService = new Melnotro.Edp.Classes.ComponentService.ComponentService();

        /// <inheritdoc />
        public bool IsServiceAvailable()
        {
            return true;
        }

        /// <inheritdoc />
        public bool IsPlacementPossible(string vaultGuid)
        {
            // Requires both a schematic or PCB view and a vault that is known to the configuration
            // for the given GUID.
            return allowedTasks.Contains(GetDocumentKind()) && GetVault(VaultId.FromGuid(vaultGuid)) != null;
        }

        /// <summary>
        /// Возвращает тип текущего окна. Например - SCH
        /// </summary>
        /// <returns></returns>
        protected string GetDocumentKind()
        {
            return DXP.GlobalVars.Client?.GetCurrentView()?.GetOwnerDocument()?.GetKind();
        }

        /// <summary>
        /// Размещает компонент в схему или печатную плату
        /// </summary>
        /// <param name="descriptor">Описывает параметры размещаемого компонента</param>
        public async Task PlaceAsync(PlacementDescriptor descriptor)
        {
            if (descriptor == null)
                return;

            // Null here means the vault is not configured or no revision could be resolved.
            // Placement stops quietly.
            var component = await GetComponentWithModelsAsync(descriptor).ConfigureAwait(true);
            if (component == null)
                return;

            var kind = GetDocumentKind();
            if (kind == null)
                return;

            // Null comes back for any kind other than exactly "SCH" or "PCB", so no command is
            // sent.
            var commandArguments = await GetPlaceCommandArgumentsAsync(kind, component, descriptor.PlaceStartTime).ConfigureAwait(true);
            if (commandArguments == null)
                return;

            DXP.Utils.MessageRouterSendCommandToModule("IntegratedLibrary:PlaceComponent", ref commandArguments, DXP.GlobalVars.Client.GetCurrentView());
        }

        /// <summary>
        /// Запускает процесс Drag&Drop компонента
        /// </summary>
        /// <param name="request">Содержит данные, необходимые для проведения Drag&Drop операции</param>
        public async Task StartDragAndDropAsync(ComponentDragDropRequest request)
        {
            var descriptor = request.Component;

            if (descriptor == null)
                return;

            var component = await GetComponentWithModelsAsync(descriptor).ConfigureAwait(true);
            // Drag-and-drop needs both the item GUID and its HRID; the PCB drag object passes both
            // to the library server.
            if (string.IsNullOrEmpty(component?.ItemGuid) || string.IsNullOrEmpty(component.ItemHrid) )
                return;

            var kind = GetDocumentKind();
            // Unlike IsPlacementPossible, this check ignores case.
            if (!SchKind.Equals(kind, StringComparison.OrdinalIgnoreCase) && 
                !PcbKind.Equals(kind, StringComparison.OrdinalIgnoreCase))
                return;

            var libraryServer = IntegratedLibrary.GlobalVars.IntegratedLibraryServer;
            if (libraryServer == null)
                return;

            // Picks the symbol for schematics and the footprint otherwise. For PCB, a missing
            // footprint makes GetDragDropObjectAsync return null.
            var model = GetModel(kind, component);

            var drapDropObject = await GetDragDropObjectAsync(component, kind, libraryServer, model).ConfigureAwait(true);
            if (drapDropObject == null)
                return;

            // The requesting UI element is set as the drag source before the drag begins.
            drapDropObject.SetSourceWindow(request.Source.UiElement);

            DXP.GlobalVars.Client.GetGUIManager().BeginDragDrop(drapDropObject);
        }
        
        private static async Task<string> GetFootprintNameAsync(PreviewModel footprint)
        {
            // Reads the model's file path asynchronously and keeps only the bare name:
            // "C:\Lib\SOIC8.PcbLib" becomes "SOIC8". A null footprint gives an empty string.
            return footprint == null ? string.Empty : System.IO.Path.GetFileNameWithoutExtension(await footprint.FilePath.Value.ConfigureAwait(true));
        }

        private static PreviewModel GetModel(string kind, ComponentWithModels item)
        {
            return kind == SchKind ? item.Symbol : item.Footprint;
        }
        
        /// <summary>
        /// Returns null when the vault is not configured or no revision is found. It throws only if
        /// the component details themselves are null.
        /// </summary>
        private static async Task<ComponentWithModels> GetComponentWithModelsAsync(PlacementDescriptor descriptor)
        {
            var result = new ComponentWithModels
            {
                VaultGuid = descriptor.VaultGuid
            };

            var vault = GetVault(VaultId.FromGuid(descriptor.VaultGuid))?.VaultClient;
            if (vault == null)
                return null;

            // For an ItemRevision descriptor, Guid is the revision GUID and the item is read from
            // the revision. Otherwise Guid is the item GUID and a revision has to be chosen.
            if (descriptor.Type == ComponentDescriptor.ComponentType.ItemRevision)
            {
                result.ItemRevisionGuid = descriptor.Guid;
                VaultItemRevision revision;
                // A cached last revision from the descriptor avoids a vault round trip. Only a
                // VaultItemRevision is accepted.
                if (!((descriptor.LastRevisionInfo?.LastRevision) is VaultItemRevision item))
                {
                    revision = vault.GetItemRevisionByGuid(result.ItemRevisionGuid, new VaultRequestOptions(new[] { MinimalForDxpOption }));
                    if (revision == null)
                        return null;
                }
                else
                {
                    revision = item;
                }

                result.ItemGuid = revision.ItemGUID;
                result.ItemHrid = revision.ItemHRID;
            }
            else
            {
                result.ItemGuid = descriptor.Guid;

                VaultItemRevision revision;
                if (!((descriptor.LastRevisionInfo?.LastRevision) is VaultItemRevision lastRevision))
                {
                    var request = "ItemGUID = \"" + result.ItemGuid + "\"";
                    // Queries every revision of the item and takes the one with the latest
                    // ReleaseDate. For example, revisions released in March and June resolve to
                    // the June one.
                    revision = vault.GetItemRevisions(request, new VaultRequestOptions(new[] { MinimalForDxpOption })).OrderByDescending(item => item.ReleaseDate).FirstOrDefault();
                    if (revision == null)
                        return null;
                }
                else
                {
                    revision = lastRevision;
                }

                result.ItemRevisionGuid = revision.GUID;
                result.ItemHrid = revision.ItemHRID;
            }

            var lastRevisionDetails = descriptor.LastRevisionInfo?.LastRevisionDetails;
            // Cached details from the descriptor win. Otherwise the details are fetched for the
            // resolved revision.
            var componentDetails = lastRevisionDetails ?? await EdpComponentService.GetComponentDetailAsync(
                               new SpecificationVaultComponent(descriptor.VaultGuid, result.ItemRevisionGuid))
                           .ConfigureAwait(true);

            // Honours the footprint the user selected. The symbol and simulation simply take the
            // first entry.
            result.Footprint = GetCurrentFootprint(componentDetails.Footprints, descriptor.SelectedFootprintGuid);
            result.Symbol = componentDetails.Symbols?.FirstOrDefault();
            result.Simulation = componentDetails.Simulations?.FirstOrDefault();

            return result;
        }

        private static PreviewModel GetCurrentFootprint(System.Collections.Generic.IReadOnlyList<PreviewModel> footprints, string selectedFootprintGuid)
        {
            // A null list gives null. An empty selection gives the first footprint. Otherwise
            // GUIDs are compared ignoring case, and no match gives null.
            return footprints == null
                ? null
                : string.IsNullOrEmpty(selectedFootprintGuid)
                    ? footprints.FirstOrDefault()
                    : footprints.FirstOrDefault(footprint => footprint.Guid.Equals(selectedFootprintGuid, StringComparison.InvariantCultureIgnoreCase));
        }
        private static async Task<string> GetPlaceCommandArgumentsAsync(string kind, ComponentWithModels component, DateTime placeStartTime)
        {
            string metricArgs = "";
            // Metric parameters are appended only for a set start time, which is sent as an OLE
            // Automation date number.
            if (!placeStartTime.IsZeroDateTime())
                metricArgs = $"|{PlaceMetricParam}=MPS.Place|{PlaceStartTimeParam}={placeStartTime.ToOADate()}";

            var vaultId = component.VaultGuid;
            var revisionGuid = component.ItemRevisionGuid;

            switch (kind)
            {
                case SchKind:
                {
                    // A symbol without a part number, or no symbol at all, places part 1. For
                    // example: "VaultGUID=v|RevisionGUID=r|PartId=1|CurFootPrint=SOIC8".
                    var partId = component.Symbol?.PartNumber ?? 1;
                    var fpName = await GetFootprintNameAsync(component.Footprint).ConfigureAwait(true);
                    return $"VaultGUID={vaultId}|RevisionGUID={revisionGuid}|PartId={partId}|CurFootPrint={fpName}" + metricArgs;
                }
                
                case PcbKind:
                    // PCB placement names no footprint and passes this fixed content type GUID
                    // instead.
                    return $"VaultGUID={vaultId}|RevisionGUID={revisionGuid}|ContentTypeGUID=CB09A478-E317-11DF-B822-12313F0024A2" + metricArgs;
            }
            
            return null;
        }
        
        /// <summary>
        /// The revision parameter receives the model chosen by GetModel, so for PCB it is the
        /// footprint whose GUID and name go to the library server.
        /// </summary>
        private static async Task<IDragDropObject> GetDragDropObjectAsync(ComponentWithModels component, string documentKind,
            ILibraryServer libraryServer, PreviewModel revision)
        {
            var vaultGuid = component.VaultGuid;

            switch (documentKind)
            {
                case PcbKind:
                    if (revision == null)
                        return null;
                    return libraryServer.GetDragDropVaultComponent(vaultGuid, component.ItemGuid, component.ItemHrid, revision.Guid, revision.Name,
                        "CB09A478-E317-11DF-B822-12313F0024A2", null, null) as IDragDropObject;

                case SchKind:
                    var item = component.Symbol;
                    var footprintName = await GetFootprintNameAsync(component.Footprint).ConfigureAwait(true);
                    // Uses the same argument format as schematic placement, but without the metric
                    // parameters.
                    return libraryServer.GetDragDropLibraryComponent(
                        $"VaultGUID={vaultGuid}|RevisionGUID={component.ItemRevisionGuid}|PartId={item?.PartNumber ?? 1}|CurFootPrint={footprintName}",
                        "SCHLIB") as IDragDropObject;
            }
            
            return null;
        }

        /// <summary>
        /// Null means the vault GUID is not in the configured vault list.
        /// </summary>
        private static IVaultItem GetVault(VaultId vaultId)
        {
            return Melnotro.Edp.SupplyChain.Afs.Config.Vaults.GetVault(vaultId);
        }
    }
}
