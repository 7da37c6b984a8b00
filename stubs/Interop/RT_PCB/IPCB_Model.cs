// Stand-in for the host's interop interface RT_PCB.IPCB_Model.
namespace RT_PCB
{
    public interface IPCB_Model
    {
        void GetState(out double rotationX, out double rotationY, out double rotationZ, out int standoff);
        void SetState(double rotationX, double rotationY, double rotationZ, int standoff);
        string GetFileName();
        string GetItemGUID();
        void SetItemGUID(string value);
        string GetItemRevisionGUID();
        void SetItemRevisionGUID(string value);
        string GetVaultGUID();
        void SetVaultGUID(string value);
        TModelSource GetModelSource();
        void SetModelSource(TModelSource value);
    }
}
