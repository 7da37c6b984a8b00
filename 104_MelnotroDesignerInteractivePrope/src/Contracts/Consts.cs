/*
 * Shared string constants for property captions and values: placeholders for none, undefined and
 * unset values, the multiple-selection caption and its log form, and the disabled-wire hint.
 */
namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts
{
    public static class Consts
    {
        public const string RuleParameterName = "Rule";
        public const string NoneValue = "None";
        public const string UndefinedValue = "N/A";
        public const string ValueNotSet = "[Not set]";
        public const string MultipleObjectsSelectedCaption = "Multiple objects";
        public const string MultipleObjectsSelectedLog = "Multipleobjects";
        public const string WireDisabledSettingText = "To use this setting, attach a Parameter Set directly to the Wire";
    }
}
