// Stand-in for the host's interop interface Rt_SystemDesign.IModuleEntryDrawingObject.
namespace Rt_SystemDesign
{
    public interface IModuleEntryDrawingObject : IParametrizedDrawingPrimitive
    {
        int GetNumberOfPins();
        int GetEntryNumber();
        IDrawingObjectAddress[] GetAddresses();
        IDrawingObjectMatedPartMap[] GetMatedParts();
        void MapPins(IDrawingObjectMatedPartMap currentPartMap, PinMappingType mappingType);
        bool CanChangeIsSystem();
        EntryType GetEntryType();
        void SetEntryType(EntryType value);
        bool GetIsSystem();
        void SetIsSystem(bool value);
    }
}
