// Stand-in for the host's interop interface PCB.IV7_Layer: a layer as a layer iterator hands it out.
namespace PCB
{
    public interface IV7_Layer
    {
        uint ID { get; }
    }
}
