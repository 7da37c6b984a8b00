using Melnotro.VariantManager.Contracts.DataModel.Enums;

namespace Melnotro.VariantManager.Contracts.Integration
{
    /// <summary>
    /// Property-style accessors for a component parameter as shown in the Variants window.
    /// </summary>
    public interface IComponentParameter
    {
        string GetState_Name();
        string GetState_OriginalValue();
        string GetState_Value();
        /// <summary>
        /// Takes an object because the value may come either from a text field or from an entity
        /// list.
        /// </summary>
        void SetState_Value(object value);
        VariantParameterType GetState_ParameterType();
        bool GetState_IsEditable();
        
        /// <summary>
        /// В варианте «Not Fitted» можно задавать значения параметрам «LCSC_Part_#» и «Value»
        /// </summary>
        /// <returns></returns>
        bool GetState_IsNotFittedVariant();
        /// <summary>
        /// Entities are read by index from 0 up to the count minus one.
        /// </summary>
        int GetState_ParameterEntitiesCount();
        string GetState_ParameterEntity(int index);
    }
}
