// Stand-in for the host's interop interface SCHInterfaces.IBasicContainer.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface IBasicContainer
    {
        TObjectId GetState_ObjectId();
        bool GetState_IsAccessible();
        SCHInterfaces.ISchDocument GetOwnerDocumentExt();
        object I_Replicate_SetOriginal();
        bool GetState_IsInContainer();
        void I_RestoreFromCopy(IBasicContainer source);
        bool GetState_IsEditable();
        bool GetState_IsSchematicBlockObject();
    }
}
