// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessAssociatedPartsOwner.
namespace Rt_Schematic
{
    public interface ISch_HarnessAssociatedPartsOwner
    {
        int GetAssociatedPartsCount();
        ISch_HarnessComponent GetAssociatedPart(int index);
        bool AddAssociatedPart(ISch_HarnessComponent part);
        bool SetAssociatedPart(int index, ISch_HarnessComponent part);
        void RemoveAssociatedPart(int index);
    }
}
