// Stand-in for the host's interop interface Rt_Schematic.ISch_Sheet.
namespace Rt_Schematic
{
    public interface ISch_Sheet : ISch_Document
    {
        string GetState_ItemRevisionGUID();
        string GetState_ReleaseItemGUID();
        string GetState_ReleaseVaultGUID();
    }
}
