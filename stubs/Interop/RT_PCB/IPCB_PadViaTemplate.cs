// Stand-in for the host's interop interface RT_PCB.IPCB_PadViaTemplate.
namespace RT_PCB
{
    public interface IPCB_PadViaTemplate
    {
        string GetState_TemplateName();
        string GetState_TemplateID();
        string GetFullTemplateID();
        TObjectId GetState_ObjectID();
    }
}
