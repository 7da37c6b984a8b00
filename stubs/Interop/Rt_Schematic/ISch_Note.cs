// Stand-in for the host's interop interface Rt_Schematic.ISch_Note.
namespace Rt_Schematic
{
    public interface ISch_Note : ISch_TextFrame
    {
        string GetState_Author();
        bool GetState_Collapsed();
        void SetState_Author(string value);
        void SetState_Collapsed(bool value);
    }
}
