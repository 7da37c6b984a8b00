// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectConnectionEntry.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectConnectionEntry
    {
        int GetEntryId();
        string GetDesignator();
        void SetDesignator(string value);
        EntryType GetEntryType();
        void SetEntryType(EntryType value);
        bool GetDesignatorVisible();
        void SetDesignatorVisible(bool value);
        string GetPart();
        TerminationType GetTerminationType();
        void SetTerminationType(TerminationType value);
        bool CanChangeTerminationType();
        KeyValuePair? GetMated();
        void SetMated(KeyValuePair? value);
        KeyValuePair[] GetAvailableModuleEntries();
    }
}
