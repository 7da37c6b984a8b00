// Stand-in for the host's interop interface SCHInterfaces.IMapDefiner.
namespace SCHInterfaces
{
    public interface IMapDefiner
    {
        string GetState_Designators_Implementation_AsString();
    }
}
