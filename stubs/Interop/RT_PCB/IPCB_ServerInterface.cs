// Stand-in for the host's interop interface RT_PCB.IPCB_ServerInterface.
namespace RT_PCB
{
    public interface IPCB_ServerInterface : RT_ClientServerInterface.IServerModule
    {
        IPCB_SystemOptions GetState_SystemOptions();
        GraphicalInterface.IPCBView_Graphite GetState_GraphiteView();
        IPCB_Board GetCurrentPCBBoard();
        IPCB_ContourMaker PCBContourMaker();
        IPCB_ContourUtilities PCBContourUtilities();
        IPCB_Library GetPCBLibraryByPath(string path);
        void PreProcess();
        void PostProcess();
        IPCB_Primitive PCBObjectFactory(TObjectId objectId, TDimensionKind dimensionKind, TObjectCreationMode creationMode);
        IPCB_GeometryMaker PCBGeometryMaker();
        IPCB_ParametersFactory GetParametersFactory();
        IPCB_Board GetPCBBoardByPath(string path);
        IPCB_Board LoadPCBBoardByPath(string path);
        IPCB_SpecialStringConverter GetState_SpecialStringConverter();
        void DestroyPCBObject(ref IPCB_Primitive primitive);
        IPCB_Library GetCurrentPCBLibrary();
        void PreProcess_Clustered();
        void PostProcess_Clustered();
        IPCB_Component LoadCompFromLibrary(string footprintName, string libraryFilePath);
        IPCB_PadViaLibraryManager GetState_PadViaLibraryManager();
        IPCB_LayerUtils LayerUtils();
        object CreatePadViaPainter();
        IPCB_CapabilitiesFactory GetCapabilitiesFactory();
    }
}
