// Stand-in for the host's interop interface Rt_Schematic.ISch_BasicContainer.
namespace Rt_Schematic
{
    public interface ISch_BasicContainer
    {
        ISch_Document GetState_OwnerSchDocument();
        string GetState_Handle();
        string GetState_UniqueId();
        void SchIterator_Destroy(ref ISch_Iterator iterator);
        ISch_Iterator SchIterator_Create();
        ISch_BasicContainer Replicate();
        TObjectId GetState_ObjectId();
        string GetState_DescriptionString();
        string GetState_IdentifierString();
        string GetState_Text();
        void PreProcess_Import_FromUser();
        void PostProcess_Import_FromUser();
        void SetState_Default(TUnitSystem unitSystem);
        void SetState_UniqueId(string value);
        void FreeAllContainedObjects();
    }
}
