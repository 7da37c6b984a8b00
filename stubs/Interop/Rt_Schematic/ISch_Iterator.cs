// Stand-in for the host's interop interface Rt_Schematic.ISch_Iterator.
namespace Rt_Schematic
{
    public interface ISch_Iterator
    {
        ISch_BasicContainer FirstSchObject();
        ISch_BasicContainer NextSchObject();
        void AddFilter_ObjectSet(ref TObjectSet objectSet);
        void AddFilter_ObjectSet(TObjectSet objectSet);
        void SetState_IterationDepth(TIterationDepth depth);
        void AddFilter_CurrentDisplayModePrimitives();
        void AddFilter_CurrentPartPrimitives();
    }
}
