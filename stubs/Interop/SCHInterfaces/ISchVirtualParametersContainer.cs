// Stand-in for the host's interop interface SCHInterfaces.ISchVirtualParametersContainer.
namespace SCHInterfaces
{
    public interface ISchVirtualParametersContainer
    {
        ISchVirtualParameter GetVirtualParameter();
        void AddOrModifyVirtualParameter(Rt_Schematic.ISch_BasicContainer container, string text, uint color, bool isHidden);
        void ClearVirtualParameter();
    }
}
