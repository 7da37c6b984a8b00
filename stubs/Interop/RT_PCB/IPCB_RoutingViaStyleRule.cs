// Stand-in for the host's interop interface RT_PCB.IPCB_RoutingViaStyleRule.
namespace RT_PCB
{
    public interface IPCB_RoutingViaStyleRule
    {
        int GetState_PreferedWidth();
        int GetState_PreferedHoleWidth();
        bool GetState_UseViaTemplates();
        int GetState_MinHoleWidth();
        int GetState_MaxHoleWidth();
        int GetState_MinWidth();
        int GetState_MaxWidth();
        int GetViaTemplateCount();
        IPCB_PadViaTemplate GetViaTemplate(int index);
    }
}
