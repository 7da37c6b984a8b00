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
        IBasicContainer I_Replicate_SetOriginal();
        bool GetState_IsInContainer();
        void I_RestoreFromCopy(IBasicContainer source);
        bool GetState_IsEditable();
        bool GetState_IsSchematicBlockObject();
        string GetState_UniqueId();
        void SetState_UniqueId(string value);
        string GetState_IdentifierString();
        IBasicContainer GetState_Container();
        IBasicContainer GetState_OriginalContainer();
        int ObjectsCount();
        void AddContainedObject(IBasicContainer container);
        void RemoveContainedObject(IBasicContainer container);
        IBasicContainer I_Replicate_ForgetOriginal();
        void I_CopyTo_ForgetOriginal(IBasicContainer container);
        void I_CopyTo_KeepOriginal(IBasicContainer container);
        ushort GetState_GeneralField();
        void SetState_GeneralField(ushort value);
        void SetState_Default(TUnitSystem unit);
        ISchParameter GetState_ParameterByName(string name);
        int GetState_OwnerIndexForSave();
        void SetState_IsAccessible(bool value);
        void DestroyObject();
        bool Import_FromUser();
        bool ContainsAsFieldObject(IBasicContainer container);
        void MoveObjectToBeginning(IBasicContainer container);
        void MoveObjectToEnd(IBasicContainer container);
        void MoveObjectBeforeReference(IBasicContainer container, IBasicContainer reference);
        void MoveObjectBehindReference(IBasicContainer container, IBasicContainer reference);
    }
}
