using System.Xml.Serialization;

namespace SelsaRix.ConfigurationStore.Models
{
    /// <summary>
    /// Turns on the widest set of controls among these models, including DXF and STEP cloud sending
    /// and import/export buttons.
    /// </summary>
    [XmlRoot("BoMImportConfiguration", IsNullable = false)]
    [ConfigurationControlVisibility(ConfigurationControls.CloudConfiguration, true)]
    [ConfigurationControlVisibility(ConfigurationControls.BOMTemplate, true)]
    [ConfigurationControlVisibility(ConfigurationControls.SendDrawingToCloud, true)]
    [ConfigurationControlVisibility(ConfigurationControls.Viewer3D, true)]
    [ConfigurationControlVisibility(ConfigurationControls.DefaultCatalog, true)]
    [ConfigurationControlVisibility(ConfigurationControls.GroupAllConfigurations, true)]
    [ConfigurationControlVisibility(ConfigurationControls.IncludeWeldment, true)]
    [ConfigurationControlVisibility(ConfigurationControls.SavePartOption, true)]
    [ConfigurationControlVisibility(ConfigurationControls.UseCategories, true)]
    [ConfigurationControlVisibility(ConfigurationControls.SendDXFDrawingToCloud, true)]
    [ConfigurationControlVisibility(ConfigurationControls.SendStepModelToCloud, true)]
    [ConfigurationControlVisibility(ConfigurationControls.IncluceImportExportButtons, true)]
    public class ConfigurationModelSolidWorksAddIn : ConfigurationModel
    {
        /// <summary>
        /// The Vault settings and GeneratePdfBackground are public read/write, so they are saved
        /// with the base settings, the password encrypted for the current Windows user; none of
        /// them raise PropertyChanged.
        /// </summary>
        public string VaultHost { get; set; }

        public string VaultLogin { get; set; }

        [XmlIgnore]
        public string VaultPassword { get; set; }

        /// <summary>
        /// The VaultPassword element as the file holds it. A file saved before holds the password as
        /// plain text, which loads as it is.
        /// </summary>
        [XmlElement("VaultPassword")]
        public string VaultPasswordEncrypted
        {
            get { return Protect(VaultPassword); }
            set { VaultPassword = Unprotect(value); }
        }

        public ConfigurationModelSolidWorksAddIn():base()
        {

        }

        public bool GeneratePdfBackground { get; set; }
    }
}
