// Stand-in for the host's interop interface Rt_SystemDesign.IConnectionEntryDrawingObject.
namespace Rt_SystemDesign
{
    public interface IConnectionEntryDrawingObject : IParametrizedDrawingPrimitive
    {
        int GetNumberOfPins();
        int GetEntryNumber();
        bool CanChangeIsSystem();
        bool CanChangeTerminationType();
        string GetPart();
        IDrawingObjectAddress[] GetAddresses();
        IDrawingObjectMatedPartMap[] GetMatedParts();
        void MapPins(IDrawingObjectMatedPartMap currentPartMap, PinMappingType mappingType);
        bool AddPartToEntry(ref string errorReason);
        void RemovePartFromEntry();
        void ValidateLink();
        string GetVaultGUID();
        string GetRevisionGUID();
        string GetItemGUID();
        void AddManagedPartToEntry(string vaultGuid, string itemGuid, string revisionGuid, bool update);
        EntryType GetEntryType();
        void SetEntryType(EntryType value);
        bool GetIsSystem();
        void SetIsSystem(bool value);
        TerminationType GetTerminationType();
        void SetTerminationType(TerminationType value);
        string GetFirstChildDesignator();
        void SetFirstChildDesignator(string value);
        string GetLastChildDesignator();
    }
}
