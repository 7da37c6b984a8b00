// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessWireBreak.
namespace Rt_Schematic
{
    public interface ISch_HarnessWireBreak : ISch_CrossSheetConnector
    {
        string GetState_Text();
        void SetState_NameWithColorSync(string value);
        string GetState_PrimaryColorString();
        void SetState_PrimaryColorString(string value);
    }
}
