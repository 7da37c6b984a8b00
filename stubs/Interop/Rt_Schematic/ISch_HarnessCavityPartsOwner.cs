// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessCavityPartsOwner.
namespace Rt_Schematic
{
    public interface ISch_HarnessCavityPartsOwner
    {
        int GetCount(THarnessCavityPartType cavityType);
        ISch_HarnessComponent GetItem(THarnessCavityPartType cavityType, int index);
        bool AddItem(THarnessCavityPartType cavityType, ISch_HarnessComponent cavity);
        ISch_HarnessComponent GetFirst(THarnessCavityPartType cavityType);
        void Remove(THarnessCavityPartType cavityType, int index);
    }
}
