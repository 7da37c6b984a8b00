// Stand-in for the host's interop interface DMObjectInteraction.Interfaces.IDMObjectHelper: host-side helpers the compiler asks about documents and parts.
namespace DMObjectInteraction.Interfaces
{
    public interface IDMObjectHelper
    {
        bool Document_IsFileLessEditing(RT_Workspace.IDocument document);
        int GetImageIndexFromDocumentKind(string documentKind);
        void PartProperties_GetCapabilitiesByDeviceName(RT_Workspace.IPartProperties partProperties, RT_Workspace.ICapabilityList capabilities);
    }
}
