/*
 * Builds PcbFootprintData for a schematic footprint in one of three states: found with a preview,
 * not found, or not loaded yet. GetFootprintByCurrentItem first looks in the component preview's
 * footprint list by name, then asks the footprint service using library kind, identifier and name,
 * and otherwise returns a placeholder. GetFootPrintPreviewModel separately looks up a footprint
 * revision by GUID in the enterprise vault and wraps its details in a preview model.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Edp;
using Melnotro.Edp.Classes.ComponentService;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Edp.Interfaces.ComponentService.Data;
using Melnotro.Edp.UI.Classes;
using Melnotro.Edp.UI.Contracts;
using Melnotro.Edp.UI.Contracts.Services;
using Melnotro.Edp.UI.Controls;

namespace InteractiveProperties.Providers.SCH.Views.Extensions;

/// <summary>
/// Helper class for loading the footprint specific information.
/// </summary>
public static class FootprintHelper
{
    public static PcbFootprintData GetFootprintByCurrentItem(
        IPcbFootprintService pcbFootprintService,
        ComponentPreviewModel previewModel,
        ISchFootprint schFootprint,
        bool forceLoad = false)
    {
        // The name match ignores case in the invariant culture; a null schFootprint yields a null
        // name, which matches only footprints whose name is also null.
        var footprint = previewModel.ComponentDetails.Footprints.FirstOrDefault(f => string.Equals(schFootprint?.Name, f.Name, System.StringComparison.InvariantCultureIgnoreCase));
        if (footprint != null)
        {
            // Local-library footprints report their own file path; any other footprint falls back
            // to the component's source.
            var librarySource = (footprint as PreviewModelLocalLibrary)?.DisplayFilePath ?? previewModel.ComponentDetails.Source;
            return GetPcbFootprint(schFootprint, footprint, librarySource, previewModel.IsLoaded, previewModel.ComponentDetails.IsManaged);
        }

        // Without a library kind no service key can be built, so this returns not found, and it
        // also covers a null schFootprint.
        if (schFootprint?.LibIdentifierKind == null)
        {
            return GetPcbFootprintNotFound(schFootprint);
        }

        var key = new KeyPcbFootprint(schFootprint.LibIdentifierKind.Value, schFootprint.LibraryIdentifier, schFootprint.Name);
        var pcbFootprintInfo = pcbFootprintService.GetFootprint(key, forceLoad);

        if (pcbFootprintInfo != null)
        {
            // A service result with no library path counts as not found.
            if (string.IsNullOrEmpty(pcbFootprintInfo.LibraryPath))
            {
                return GetPcbFootprintNotFound(schFootprint);
            }

            // A service hit is marked loaded whatever the preview model's own IsLoaded state is.
            return GetPcbFootprint(
                schFootprint,
                new PreviewModelLocalLibrary(
                    schFootprint?.Name,
                    pcbFootprintInfo.LibraryPath),
                pcbFootprintInfo.LibrarySource,
                true,
                previewModel.ComponentDetails.IsManaged);
        }

        // A null result after a forced load means the footprint is missing; without forcing, it is
        // reported as not loaded rather than not found.
        return forceLoad ? GetPcbFootprintNotFound(schFootprint) : GetPcbFootprintNotLoaded(schFootprint);
    }

    public static PcbFootprintData GetPcbFootprint(ISchFootprint schFootprint, PreviewModel footprint, string librarySource, bool isLoaded, bool isManaged)
    {
        return new PcbFootprintData
        {
            Description = schFootprint?.Description,
            Name = schFootprint?.Name,
            PcbPreviewModel = new PreviewInfo(footprint),
            Library = librarySource,
            IsLoaded = isLoaded,
            IsManaged = isManaged
        };
    }

    /// <summary>
    /// Not-found data has no preview and is marked loaded, so the state is final rather than
    /// pending.
    /// </summary>
    public static PcbFootprintData GetPcbFootprintNotFound(ISchFootprint schFootprint)
    {
        return new PcbFootprintData
        {
            Description = schFootprint?.Description,
            Name = schFootprint?.Name,
            Library = "Not found",
            IsLoaded = true,
        };
    }

    /// <summary>
    /// IsLoaded false with a null library marks a lookup that has not completed.
    /// </summary>
    public static PcbFootprintData GetPcbFootprintNotLoaded(ISchFootprint schFootprint)
    {
        return new PcbFootprintData
        {
            Description = schFootprint?.Description,
            Name = schFootprint?.Name,
            Library = null,
            IsLoaded = false,
        };
    }
    
    /// <summary>
    /// Method to find an footprint preview model using its footprint Guid
    /// </summary>
    /// <param name="footPrintGuid">The unique identifier of the footprint</param>
    /// <returns>ComponentPreviewModel, which contains the footprint preview model</returns>
    public static ComponentPreviewModel GetFootPrintPreviewModel(string footPrintGuid)
    {
        var vaultItemService = new VaultItemService();
        // Returns null when there is no enterprise vault or no revision with this GUID.
        var vault = EDP.Utils.GetDXPServerManager().GetEnterpriseVault();
        if (vault != null)
        {
            var vaultGuid = vault.GetVaultGUID();
            var footprintRevision = vaultItemService.GetItemRevisionByGuid(vaultGuid, footPrintGuid);
            if(footprintRevision != null)
            {
                return new  ComponentPreviewModel(new ComponentServiceByVault().GetDetailsForFootPrintRevision(vaultGuid, footprintRevision), string.Empty);
            }
        }

        return null;
    }
}
