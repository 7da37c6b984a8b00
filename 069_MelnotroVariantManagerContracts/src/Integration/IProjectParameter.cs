/*
 * Adapter for a project parameter whose name and value can be read and set.
 */
namespace Melnotro.VariantManager.Contracts.Integration
{
    public interface IProjectParameter
    {
        string GetState_Name();
        void SetState_Name(string name);
        string GetState_Value();
        void SetState_Value(string value);
    }
}
