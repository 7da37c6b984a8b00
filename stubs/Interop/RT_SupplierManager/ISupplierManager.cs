// Stand-in for the host's interop interface RT_SupplierManager.ISupplierManager.
namespace RT_SupplierManager
{
    public interface ISupplierManager
    {
        int GetSuggestedKeywordParameterCount();
        string GetSuggestedKeywordParameter(int index);
        IImportParameterPreferences FindImportParameterPreferences(string parameterName);
    }
}
