// Stand-in for the host's interop interface Rt_SystemDesign.ISelectableObject.
namespace Rt_SystemDesign
{
    public interface ISelectableObject
    {
        string GetDescription();
        bool GetIsSelected();
        void SetIsSelected(bool value);
    }
}
