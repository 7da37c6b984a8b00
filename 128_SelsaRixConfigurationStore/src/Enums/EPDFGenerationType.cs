/*
 * Lists the PDF output kinds that CloudPDFType can hold. None is zero and hidden, and it is a new
 * model's default.
 */
namespace SelsaRix.ConfigurationStore.Enums
{
    public enum EPDFGenerationType
    {
        [Display(DisplayName = "", Visibility = false)]
        None = 0,
        [Display(DisplayName = "2D PDF")]
        Pdf2D = 1,
        [Display(DisplayName = "3D PDF")]
        Pdf3D = 2,
        [Display(DisplayName = "Web 3D PDF views")]
        Web3DPDFViews = 3,
        [Display(DisplayName = "Embedded PDF views")]
        EmbeddedPDFViews = 4
    }
}
