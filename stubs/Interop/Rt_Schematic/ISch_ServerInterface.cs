// Stand-in for the host's interop interface Rt_Schematic.ISch_ServerInterface.
namespace Rt_Schematic
{
    public interface ISch_ServerInterface : RT_ClientServerInterface.IServerModule
    {
        bool SaveSchDocument(ISch_Document document, string fileName, string formatName);
        ISch_Document GetSchDocumentByPathWrapped(string documentPath);
        ISch_BasicContainer SchObjectFactory(TObjectId objectId, TObjectCreationMode creationMode);
        ISch_FontManager GetState_FontManager();
        ISch_Component LoadComponent(RT_Library.TLibIdentifierKind kind, string libraryIdentifier, string designItemId);
        void DestroySchObject(ref ISch_BasicContainer argObject);
        ISch_RobotManager GetState_RobotManager();
        ISch_Document LoadSchDocumentByPath(string documentPath);
        ISch_Document GetSchDocumentByPath(string documentPath);
        ISch_Document GetCurrentSchDocument();
        uint PaintLoadedComponentThumbnail(ISch_Component component, int partId, int width, int height);
        IComponentMetafilePainter CreateComponentMetafilePainter();
        ISch_Preferences GetState_SchPreferences();
    }
}
