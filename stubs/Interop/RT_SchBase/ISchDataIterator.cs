// Stand-in for the host's interop interface RT_SchBase.ISchDataIterator.
namespace RT_SchBase
{
    public interface ISchDataIterator
    {
    }
}
