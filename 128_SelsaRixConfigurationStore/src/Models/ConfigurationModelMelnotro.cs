/*
 * Turns off BOMtype and SendImages, which the base flags true, and does the same for
 * GeneratePartNumberForAssyStructure, RecurseIntoAllSubAssemblies and CreateNewPartNumbers. Turns
 * on PartNumberSelector, IncludeLibRef, DefaultCatalog and UseCategories. Adds a part-number
 * source name whose default text also serves to test whether that default is in use.
 */
using System;
using System.Xml.Serialization;

namespace SelsaRix.ConfigurationStore.Models
{
    [XmlRoot("BoMImportConfiguration", IsNullable = false)]
    [ConfigurationControlVisibility(ConfigurationControls.BOMtype, false)]
    [ConfigurationControlVisibility(ConfigurationControls.SendImages, false)]
    [ConfigurationControlVisibility(ConfigurationControls.PartNumberSelector, true)]
    [ConfigurationControlVisibility(ConfigurationControls.IncludeLibRef, true)]
    [ConfigurationControlVisibility(ConfigurationControls.DefaultCatalog, true)]
    [ConfigurationControlVisibility(ConfigurationControls.IncluceImportExportButtons, false)]
    [ConfigurationControlVisibility(ConfigurationControls.GeneratePartNumberForAssyStructure, false)]
    [ConfigurationControlVisibility(ConfigurationControls.RecurseIntoAllSubAssemblies, false)]	
    [ConfigurationControlVisibility(ConfigurationControls.CreateNewPartNumbers, false)]
    [ConfigurationControlVisibility(ConfigurationControls.UseCategories, true)]
    public class ConfigurationModelMelnotro : ConfigurationModel
    {
        /// <summary>
        /// DefaultPartNumberIsUsed is true only while this property holds exactly this text.
        /// </summary>
        public string PartNumberProperty { get; set; }= "Library Reference (Default)";

        public ConfigurationModelMelnotro():base()
        {
        }
        /// <summary>
        /// IncludeLibRef and PartNumberProperty are plain auto-properties that raise no
        /// PropertyChanged, and IncludeLibRef starts false.
        /// </summary>
        public bool IncludeLibRef { get; set; }

        public bool DefaultPartNumberIsUsed
        {
            get
            {
                // This is an ordinal, case-sensitive match against the same literal as the
                // initializer, so the two literals must change together. "library reference
                // (default)" gives false, and a null PartNumberProperty makes this throw
                // NullReferenceException. Because the property has no setter, XmlSerializer does
                // not write it.
                return PartNumberProperty.Equals("Library Reference (Default)");
            }
            
        }

       
    }
}
