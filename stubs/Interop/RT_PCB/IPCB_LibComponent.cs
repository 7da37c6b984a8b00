// Stand-in for the host's interop interface RT_PCB.IPCB_LibComponent.
namespace RT_PCB
{
    public interface IPCB_LibComponent : IPCB_Group
    {
        string GetState_Pattern();
        IPCB_Pad[] GetPads();
        void SetState_Pattern(string value);
        string GetState_Description();
        void SetState_Description(string value);
        int GetState_Height();
        void SetState_Height(int value);
        double GetState_Area();
        void SetState_Area(double value);
        RT_Workspace.TComponentKind GetState_ComponentKind();
        void SetState_ComponentKind(RT_Workspace.TComponentKind value);
        string GetState_ItemRevisionGUID();
        void SetState_ItemRevisionGUID(string value);
        string GetState_VaultGUID();
        void SetState_VaultGUID(string value);
        string GetState_ItemGUID();
        void SetState_ItemGUID(string value);
    }
}
