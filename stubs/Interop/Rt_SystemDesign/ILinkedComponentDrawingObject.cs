// Stand-in for the host's interop interface Rt_SystemDesign.ILinkedComponentDrawingObject: a vault component linked to a virtual module.
namespace Rt_SystemDesign
{
    public interface ILinkedComponentDrawingObject
    {
        int GetPartId();
        string GetPart();
        string GetVaultGuid();
        string GetItemGuid();
        string GetRevisionGuid();
        void SetRevisionGuid(string value);
    }
}
