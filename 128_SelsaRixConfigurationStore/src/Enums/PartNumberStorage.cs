/*
 * Lists part-number sources with Display labels, None being zero and hidden. ConfigurationModel's
 * property of the same name is a string rather than this enum, so nothing there ties its text to
 * these members.
 */
namespace SelsaRix.ConfigurationStore.Enums
{
    public enum PartNumberStorage
    {
        [Display(DisplayName = "", Visibility = false)]
        None = 0,
        [Display(DisplayName = "Configuration User Specified")]
        PartNumberUserSpecified = 1,
        [Display(DisplayName = "Part number property")]
        PartNumberCustomProperty = 2,
        [Display(DisplayName = "Part number config specific property")]
        PartNumberConfigProperty = 3,
        [Display(DisplayName = "BOM property setting")]
        BOMPropertySetting = 4,
        [Display(DisplayName = "Custom property")]
        CustomProperty = 5,
        [Display(DisplayName = "Configuration property")]
        ConfigurationProperty = 6,
        [Display(DisplayName = "Melnotro catalog")]
        MELNOTRO_CATALOG = 7
    }
}
