// Stand-in for the host's interop interface SCHInterfaces.INote.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface INote : ITextFrame
    {
        bool GetState_Collapsed();
        void SetState_Collapsed(bool collapsed);
    }
}
