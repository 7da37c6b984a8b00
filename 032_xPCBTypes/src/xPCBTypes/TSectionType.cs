/*
 * Byte enum numbered implicitly from 0: eSectionType_LayerStack is 0, eSectionType_WorkspaceColors
 * is 5.
 */
namespace xPCBTypes;

public enum TSectionType : byte
{
    eSectionType_LayerStack,
    eSectionType_Otherlayers,
    eSectionType_MechanicalLayers,
    eSectionType_Options,
    eSectionType_OtherOptions,
    eSectionType_WorkspaceColors,
}
