// Stand-in for the host's interop interface SCHInterfaces.ISchPinText.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface ISchPinText
    {
        bool GetState_Autoposition();
    }
}
