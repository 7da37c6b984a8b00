/*
 * Lists the cloud services that CloudType can hold, with Display labels and some members hidden.
 * The numbers are not contiguous, with gaps between 2, 5, 6, 10, 15, 20, 30, 40 and 45, so a
 * stored value has to match one of them exactly.
 */
namespace SelsaRix.ConfigurationStore.Enums
{
    public enum ECloudType
    {
        [Display(DisplayName = "")]
        Undefined = 0,
        [Display(DisplayName = "Dropbox")]
        Dropbox = 1,
        [Display(DisplayName = "Google Drive")]
        GoogleDrive = 2,
        [Display(DisplayName = "Onshape")]
        Onshape = 5,
        [Display(DisplayName = "Onshape DEMO-C", Visibility = false)]
        OnshapeDemoC = 6,
        [Display(DisplayName = "Autodesk A360")]
        A360 = 10,
        [Display(DisplayName = "Microsoft OneDrive")]
        OneDrive = 15,
        [Display(DisplayName = "Box.com")]
        BoxCom = 20,
        [Display(DisplayName = "SelsaRix", Visibility = false)]
        SelsaRix = 30,
        [Display(DisplayName = "SelsaRix 3DView", Visibility = false)]
        ForgeSelsaRix = 40,
        [Display(DisplayName = "SelsaRix Storage")]
        SelsaRixStorage = 45,
        /// <summary>
        /// NA and AutodeskA360 are aliases that carry the same values as Undefined (0) and A360
        /// (10), so a stored number can't tell an alias from its original, and both aliases are
        /// hidden.
        /// </summary>
        [Display(DisplayName = "", Visibility = false)]
        NA = Undefined,
        [Display(DisplayName = "Autodesk A360", Visibility = false)]
        AutodeskA360 = A360
    }
}
