// Stand-in for the host's interop interface RT_Workspace.IProjectProperties.
namespace RT_Workspace
{
    public interface IProjectProperties
    {
        bool DM_GetNetlistSinglePinNets();
        bool DM_GetNameNetsHierarchically();
        bool DM_GetPowerPortNamesTakePriority();
        bool DM_GetAutoSheetNumbering();
        bool DM_GetNewIndexingOfSheetSymbols();
        int DM_GetAutoCrossReferences();
        void DM_SetAutoCrossReferences(int value);
        TErrorLevel DM_ErrorLevelsForConnections(TConnectionCode first, TConnectionCode second);
        int DM_ProjectDocumentCount();
        IDocument DM_ProjectDocuments(int index);
        int DM_DeviceSheetCount();
        IDocument DM_DeviceSheets(int index);
    }
}
