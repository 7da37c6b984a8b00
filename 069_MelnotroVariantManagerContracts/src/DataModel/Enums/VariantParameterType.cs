namespace Melnotro.VariantManager.Contracts.DataModel.Enums
{
    /// <summary>
    /// Параметры вариантов отображаются полем ввода текста или выпадающим списком
    /// Если для параметра определены значения сущностей, то это Entity, иначе Text
    /// </summary>
    public enum VariantParameterType
    {
        /// <summary>
        /// Text is the fallback when no entity values are defined for the parameter.
        /// </summary>
        Text,
        Entity,
        Parameter,
        SimpleString,
        SchEntityName
    }
}
