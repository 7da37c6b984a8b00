// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingObjectAddress.
namespace Rt_SystemDesign
{
    public interface IDrawingObjectAddress
    {
        string GetFromName();
        string GetToName();
        string GetNetName();
    }
}
