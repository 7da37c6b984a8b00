// Stand-in for the host's interop interface SCHInterfaces.ISchSheetSymbol.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface ISchSheetSymbol
    {
        bool GetState_IsSolid();
        bool GetState_ShowHiddenFields();
        ISheetName GetState_SheetName();
        ISheetFileName GetState_SheetFileName();
        void SetOwnerContainerForFieldObjects();
        TLocation GetState_Location();
    }
}
