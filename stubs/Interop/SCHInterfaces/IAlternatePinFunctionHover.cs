// Stand-in for the host's interop interface SCHInterfaces.IAlternatePinFunctionHover.
namespace SCHInterfaces
{
    public interface IAlternatePinFunctionHover
    {
        void SetPinNameHoverRect(ISchPin pin, Basic.TCoordRect rect);
        ISchPin GetPinWithHoveredPinName();
        void ClearHoverCache();
    }
}
