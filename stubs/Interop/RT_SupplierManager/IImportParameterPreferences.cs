// Stand-in for the host's interop interface RT_SupplierManager.IImportParameterPreferences.
namespace RT_SupplierManager
{
    public interface IImportParameterPreferences
    {
        bool Get_Visible();
    }
}
