// Stand-in for the host's interop interface RT_ExpImpDxf.IDoubleListNet.
namespace RT_ExpImpDxf
{
    public interface IDoubleListNet
    {
        double Get(int argIndex);
        int GetCount();
    }
}
