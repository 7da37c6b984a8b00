// Stand-in for the host's interop interface SCHInterfaces.ISchSheetSymbol.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface ISchSheetSymbol : IParametrizedGroup
    {
        void SetState_VaultGUID(string value);
        void SetState_ItemGUID(string value);
        void SetState_RevisionGUID(string value);
        int CalculateWidthToFit(ISchDocument document);
        void SetState_XSize(int value);
        int GetState_YSize();
        void SetState_YSize(int value);
        bool GetState_IsSolid();
        bool GetState_ShowHiddenFields();
        ISheetName GetState_SheetName();
        ISheetFileName GetState_SheetFileName();
        void SetOwnerContainerForFieldObjects();
        TLocation GetState_Location();
        int GetState_XSize();
        TSize GetState_LineWidth();
        TSheetSymbolType GetState_SymbolType();
        bool IsMultichannel();
    }
}
