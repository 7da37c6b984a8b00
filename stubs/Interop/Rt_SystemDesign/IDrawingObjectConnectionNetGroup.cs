// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectConnectionNetGroup.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectConnectionNetGroup
    {
        int GetId();
        string GetDesignator();
        string GetNetGroupName();
        KeyValuePair? GetEntryFrom();
        void SetEntryFrom(KeyValuePair? value);
        KeyValuePair? GetEntryTo();
        void SetEntryTo(KeyValuePair? value);
        IDrawingObjectConnectionNet[] GetGroupNets();
        bool GetIsDetailView();
        void SetIsDetailView(bool value);
        KeyValuePair[] GetFromEntries();
        KeyValuePair[] GetToEntries();
    }
}
