namespace Melnotro.VariantManager.Contracts.DataModel.Enums
{
    public enum GroupVariationKind
    {
        /// <summary>
        /// Фиксированная опция (указывается в папке группы опций в панели Variations Explorer)
        /// </summary>
        Fitted,
        
        /// <summary>
        /// Обычная опция
        /// </summary>
        Option,
        
        /// <summary>
        /// Альтернативная опция
        /// </summary>
        Custom,
        UseComponentVariations,
        Single = Option,
        FullyFitted = Fitted,
        CustomVariations = Custom
    }
}
