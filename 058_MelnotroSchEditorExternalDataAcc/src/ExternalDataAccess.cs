using System.Linq;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Editor.ExternalDataAccess.HierarchyUtils;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Sch.Editor.ExternalDataAccess
{
    /// <summary>
    /// The schematic editor's access to documents outside the model, which the schematic core
    /// loads from this assembly by name. The hierarchy calls work on the host's client and
    /// workspace.
    /// </summary>
    public class ExternalDataAccess : IExternalDataAccessExt
    {
        private static IWorkspace Workspace => DXP.GlobalVars.DXPWorkSpace as IWorkspace;

        public void CreateDocumentFromSheetSymbolAndTryAddItToProject(ISchSheetSymbol sheetSymbol, ISchDocument document)
        {
            HierarchyCreator.CreateDocumentFromSheetSymbolAndTryAddItToProject(sheetSymbol, document, DXP.GlobalVars.Client, Workspace);
        }

        public ISchSheetSymbol CreateSheetSymbolFromDocument(ISchDocument docToPlaceSheetSymbolOn, string docToCreateSheetSymbolFromFilePath, bool interactiveCreate, TSheetSymbolType symbolType,
            bool reversePortConnections, string designItemId, string sourceLibraryName, string vaultGuid, string itemGuid, string revisionGuid)
        {
            return HierarchyCreator.CreateSheetSymbolFromDocument(docToPlaceSheetSymbolOn, docToCreateSheetSymbolFromFilePath, interactiveCreate, symbolType,
                reversePortConnections, designItemId, sourceLibraryName, vaultGuid, itemGuid, revisionGuid, DXP.GlobalVars.Client, Workspace);
        }

        public bool PlaceSheetSymbolOnDocument(ISchSheetSymbol sheetSymbol, ISchDocument docToPlaceSheetSymbolOn, bool interactivePlace, int locationX, int locationY)
        {
            return HierarchyCreator.PlaceSheetSymbolOnDocument(sheetSymbol, docToPlaceSheetSymbolOn, interactivePlace, locationX, locationY);
        }

        // Nothing in the tree says how a part is pushed to a sheet: no change is made.
        public void PushPartToSheet(ISchDocument document, ISchComponent component)
        {
        }

        /// <summary>
        /// The sub-parts of the compiled component that holds this part, from the compiled model
        /// of its project; null when the part is in no compiled component.
        /// </summary>
        public IComponentSubPartsInfo GetComponentSubPartsInfo(ISchComponent component)
        {
            var projectPath = (component as ISch_BasicContainer)?.Sch_GetOwnerProject()?.DM_ProjectFullPath();
            if (string.IsNullOrEmpty(projectPath)) return null;

            var projectAdapter = (SchCompilator.Instance.GetDDMProject(projectPath) as ProjectContainer)?.ProjectAdapter;
            var subParts = projectAdapter?.GetComponentAdapters()
                .Select(compiledComponent => compiledComponent.SubParts.Select(subPart => subPart.GetSourceObject()?.GetOwner() as ISch_Component).Where(subPart => subPart != null).ToList())
                .FirstOrDefault(parts => parts.Contains(component as ISch_Component));
            return subParts == null ? null : new ComponentSubPartsInfo(subParts);
        }

        public IComponentSubPartsInfo GetComponentSubPartsInfo(IPart dmPart)
        {
            return GetComponentSubPartsInfo((dmPart as IDDMObject)?.GetSourceObject()?.GetOwner() as ISchComponent);
        }

        /// <summary>
        /// Links each sub-part left in the info to the vault item revision, as the caller does for
        /// its own part.
        /// </summary>
        public void UpdateComponentSubPartsToGivenRevision(IComponentSubPartsInfo componentSubPartsInfo, string vaultGuid, string itemGuid, string revisionGuid, string designItemId, string sourceLibraryName)
        {
            if (!(componentSubPartsInfo is ComponentSubPartsInfo subPartsInfo)) return;

            foreach (var subPart in subPartsInfo.SubParts)
            {
                VaultUtils.UpdateToVaultItemRevision(subPart, vaultGuid, itemGuid, revisionGuid, designItemId, sourceLibraryName);
            }
        }

        // No file here gathers a managed sheet's parent symbols; callers take null as "none".
        public IManagedSheetParentSymbolsInfo GetManagedSheetParentSymbolsInfo(ISchSheetSymbol sheetSymbol) => null;

        public IManagedSheetParentSymbolsInfo GetManagedSheetParentSymbolsInfo(ISheetSymbol dmSheetSymbol) => null;

        public void UpdateManagedSheetParentSymbolsToGivenRevision(IManagedSheetParentSymbolsInfo managedSheetParentSymbolsInfo, string vaultGuid, string itemGuid, string revisionGuid)
        {
        }

        // Nothing in the tree says how cross references are worked out from the compiled data.
        public void UpdateCrossReferencesIfRequired(CompiledData compiledData)
        {
        }
    }
}
