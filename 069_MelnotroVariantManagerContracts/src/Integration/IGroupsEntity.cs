namespace Melnotro.VariantManager.Contracts.Integration
{
    /// <summary>
    /// Adapter for the groups of the document in the Variants window.
    /// </summary>
    public interface IGroupsEntity : IVariantManagerEntity
    {
        // Called by the properties panel's groups data object (part 118).
        string GetOptionName();
        void SetOptionName(string value);
        bool GetIsVariantComponentAvailable();
        bool GetIsOptionAvailable();
        bool GetIsComponentAvailable();
        int GetComponentParametersCount();
        IComponentParameter GetComponentParameter(int index);
        bool IsNameInUse(string name);
    }
}
