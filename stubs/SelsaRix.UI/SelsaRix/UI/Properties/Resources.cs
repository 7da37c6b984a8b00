// Stand-in for the SelsaRix UI library's resources SelsaRix.UI.Properties.Resources.
using System.Drawing;

namespace SelsaRix.UI.Properties
{
    /// <summary>
    /// Each value is fixed English text or the system application icon, and no ResourceManager or
    /// UI culture is consulted.
    /// </summary>
    public static class Resources
    {
        public static Icon selsaRix => SystemIcons.Application;
        public static string msg_AuthTitle => "SelsaRix sign-in";
        public static string msg_AuthDetailsNotFulfilled => "Please enter your SelsaRix login and password in the Settings dialog.";
        public static string msg_LocateNoBOMorCatalog => "There is no BOM or Catalog for this model on SelsaRix.";
        public static string msg_SelectMultipleBOMToOpen => "Select the BOM to open:";
        public static string msg_PartNumberExists => "The {0} item already has a part number in {1}: {2}. Overwrite it?";
        public static string msg_PartNumberHigherPrecedence => "The part number written to {0} is overridden by the one in {1}. Continue?";
        public static string msg_PartNumberLowerPrecedence => "The part number written to {0} overrides the one in {1}. Continue?";
        public static string msg_AddInUpdate => "A new version of the {0} add-in is downloaded. Install it now?";
        public static string addinUpdateMessage => "Downloading the add-in update...";
        public static string addinUpdateErrorMessage => "The {0} add-in could not be updated.";
    }
}
