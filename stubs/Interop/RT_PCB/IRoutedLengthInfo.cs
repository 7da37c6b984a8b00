// Stand-in for the host's interop interface RT_PCB.IRoutedLengthInfo.
namespace RT_PCB
{
    public interface IRoutedLengthInfo
    {
        object GetState_Primitive();
    }
}
