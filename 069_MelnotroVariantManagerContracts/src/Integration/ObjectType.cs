namespace Melnotro.VariantManager.Contracts.Integration
{
    /// <summary>
    /// Перечень сущностей для окна Variants Window 
    /// </summary>
    public enum ObjectType
    {
        /// <summary>
        /// Сущность варианта
        /// </summary>
        Variant,

        /// <summary>
        /// Группа варианта
        /// </summary>
        Group
    }
}
