// Stand-in for the host's interop interface of the schematic component behind a placed system-design component (Rt_SystemDesign.ILinkedSchComponent): a schematic component that can check its vault link.
namespace Rt_SystemDesign
{
    public interface ILinkedSchComponent : Rt_Schematic.ISch_Component
    {
        void ValidateLink();
    }
}
