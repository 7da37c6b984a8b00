// Stand-in for the host's interop interface RT_PCB.IPCB_ComponentBody.
namespace RT_PCB
{
    public interface IPCB_ComponentBody : IPCB_Primitive
    {
        bool GetOverrideColor();
        void SetOverrideColor(bool value);
        uint GetBodyColor3D();
        void SetBodyColor3D(uint value);
        float GetBodyOpacity3D();
        void SetBodyOpacity3D(float value);
    }
}
