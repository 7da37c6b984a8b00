// Stand-in for the host's interop interface of a reuse block's vault reference (RT_PCB; its callers name only its members).
namespace RT_PCB
{
    public interface IPCB_ReuseBlockVaultLink
    {
        string GetVaultGUID();
        string GetItemGUID();
        string GetRevisionGUID();
    }
}
