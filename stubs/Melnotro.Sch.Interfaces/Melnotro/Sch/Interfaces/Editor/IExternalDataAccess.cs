// Stand-in for the host's Melnotro.Sch.Interfaces.Editor.IExternalDataAccess: the schematic editor's access to documents and libraries outside the model.
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Interfaces.Editor
{
    public interface IExternalDataAccess
    {
        void PushPartToSheet(ISchDocument document, ISchComponent component);
        void CreateDocumentFromSheetSymbolAndTryAddItToProject(ISchSheetSymbol sheetSymbol, ISchDocument document);
        ISchSheetSymbol CreateSheetSymbolFromDocument(ISchDocument docToPlaceSheetSymbolOn, string docToCreateSheetSymbolFromFilePath, bool interactiveCreate, TSheetSymbolType symbolType,
            bool reversePortConnections, string designItemId, string sourceLibraryName, string vaultGuid, string itemGuid, string revisionGuid);
        bool PlaceSheetSymbolOnDocument(ISchSheetSymbol sheetSymbol, ISchDocument docToPlaceSheetSymbolOn, bool interactivePlace, int locationX, int locationY);
        IComponentSubPartsInfo GetComponentSubPartsInfo(ISchComponent component);
        IComponentSubPartsInfo GetComponentSubPartsInfo(RT_Workspace.IPart dmPart);
        void UpdateComponentSubPartsToGivenRevision(IComponentSubPartsInfo componentSubPartsInfo, string vaultGuid, string itemGuid, string revisionGuid, string designItemId, string sourceLibraryName);
        IManagedSheetParentSymbolsInfo GetManagedSheetParentSymbolsInfo(ISchSheetSymbol sheetSymbol);
        IManagedSheetParentSymbolsInfo GetManagedSheetParentSymbolsInfo(RT_Workspace.ISheetSymbol dmSheetSymbol);
        void UpdateManagedSheetParentSymbolsToGivenRevision(IManagedSheetParentSymbolsInfo managedSheetParentSymbolsInfo, string vaultGuid, string itemGuid, string revisionGuid);
    }
}
