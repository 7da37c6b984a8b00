namespace Melnotro.VariantManager.Contracts.DataModel.Enums
{
    public enum VariationKind
    {
        /// <summary>
        /// Unknown comes first, so it is the default value of an uninitialized field.
        /// </summary>
        Unknown,
        
        /// <summary>
        /// Компонент припаян
        /// </summary>
        Fitted,
        
        /// <summary>
        /// Компонент не припаян
        /// </summary>
        NotFitted,
        
        /// <summary>
        /// Подставляется альтернативная деталь
        /// </summary>
        AlternatePart,
        AlternateFitted,
        FitVaried,
        FittedByDefault,
        NotFittedByDefault,
        Modification,
        UnManaged,
        Alternate = AlternatePart,
        AlternatelyFitted = AlternatePart
    }
}
