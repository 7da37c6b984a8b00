// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectEntry.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectEntry
    {
        string GetDesignator();
        void SetDesignator(string value);
        EntryType GetEntryType();
        void SetEntryType(EntryType value);
        bool GetDesignatorVisible();
        void SetDesignatorVisible(bool value);
        string GetPart();
        object GetMated();
        void SetMated(object value);
        KeyValuePair[] GetAvailableMatedEntries();
        bool IsComplex();
        IDrawingObjectMatedPartMap[] GetPartsMap();
    }
}
