// Stand-in for the host's interop interface RT_Workspace.INet.
namespace RT_Workspace
{
    public interface INet : IDMObject
    {
        string DM_FullNetName();
        int DM_LineCount();
        ILine DM_Lines(int index);
        int DM_AllNetItemCount();
        INetItem DM_AllNetItems(int index);
        string DM_NetName();
        string DM_HarnessType();
        int DM_NetLabelCount();
        INetItem DM_NetLabels(int index);
        bool DM_IsBusElement();
        int DM_PortCount();
        INetItem DM_Ports(int index);
        string DM_FullCrossProbeString();
        int DM_PinCount();
        INetItem DM_Pins(int index);
        bool DM_HasItemOnDocument(IDocument document);
        bool DM_IsBusSection();
        int DM_SubWireCount();
        INet DM_SubWires(int index);
    }
}
