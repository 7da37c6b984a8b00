// Stand-in for the host's interop interface RT_Workspace.INetItem.
namespace RT_Workspace
{
    public interface INetItem : IDMObject
    {
        string DM_FullUniqueId();
        IPart DM_Part();
        string DM_FullPinName();
        INet DM_OwnerNetLogical();
        INet DM_OwnerNetPhysical();
        int DM_PartID();
        string DM_PinNumber();
        string DM_NetName();
        string DM_NetLabelText();
        string DM_FlattenedNetName();
        bool DM_IsBusElement();
        bool DM_IsInferredObject();
        bool DM_IsInferredFromHarness();
        string DM_Id();
        int DM_LocationX();
        int DM_LocationY();
        string DM_PinName();
    }
}
