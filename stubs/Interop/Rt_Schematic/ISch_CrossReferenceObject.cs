// Stand-in for the host's interop interface Rt_Schematic.ISch_CrossReferenceObject.
namespace Rt_Schematic
{
    public interface ISch_CrossReferenceObject
    {
    }
}
