// Stand-in for the host's interop interface RT_PCB.IPCB_Text.
namespace RT_PCB
{
    public interface IPCB_Text : IPCB_Primitive
    {
        string GetState_Text();
        int GetState_XLocation();
        int GetState_YLocation();
        void SetState_Text(string value);
        void SetState_XLocation(int value);
        void SetState_YLocation(int value);
        void SetState_Size(int value);
        void SetState_Width(int value);
        void SetState_Rotation(double value);
        void SetState_Mirror(bool value);
        int GetState_Size();
        double GetState_Rotation();
    }
}
