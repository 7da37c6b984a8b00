// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataSheetSymbol.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataSheetSymbol : ISchDataRectangularEntryContainer
    {
        void SetSheetName(ISchDataSheetName argValue);
        ISchDataSheetName GetSheetName();
        TSheetSymbolType GetSymbolType();
        string GetRevisionGUID();
        void SetOwnerContainerForFieldObjects();
        ISchDataSheetFileName GetSheetFileName();
        void SetSheetFileName(ISchDataSheetFileName argValue);
        void SetIsSolid(bool argValue);
        void SetShowHiddenFields(bool argValue);
        void SetSymbolType(TSheetSymbolType argValue);
        void SetDesignItemId(string argValue);
        void SetSourceLibraryName(string argValue);
        void SetVaultGUID(string argValue);
        void SetItemGUID(string argValue);
        void SetRevisionGUID(string argValue);
        string GetDesignItemId();
        string GetSourceLibraryName();
        string GetItemGUID();
        string GetVaultGUID();
    }
}
