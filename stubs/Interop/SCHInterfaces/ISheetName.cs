// Stand-in for the host's interop interface SCHInterfaces.ISheetName.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISheetName : IComplexText
    {
        bool GetState_Autoposition();
        TTextHorzAnchor GetState_TextHorzAnchor();
        TTextVertAnchor GetState_TextVertAnchor();
        bool GetState_IsHidden();
    }
}
