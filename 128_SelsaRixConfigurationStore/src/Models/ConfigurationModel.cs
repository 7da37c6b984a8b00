/*
 * Holds import settings that are serialized as the BoMImportConfiguration XML element, and most
 * setters raise PropertyChanged so a bound view can refresh. UserPassword is kept out of the XML,
 * and UserPasswordEncrypted carries it under the element name "UserPassword", passing through
 * Protect on save and Unprotect on load. The class attributes give the base true or false flags
 * for ConfigurationControls members, and subclasses declare their own. Clone makes a shallow copy
 * that keeps the runtime subclass type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using SelsaRix.ConfigurationStore.Enums;

namespace SelsaRix.ConfigurationStore.Models
{
    // ConfigurationModelFusion360 and ConfigurationModelKeyCreator add no flags, while the other
    // subclasses add flags, some of them naming a member listed here with the opposite value. How
    // the two sets combine is decided by the code that reads the attribute.
    [XmlRoot("BoMImportConfiguration", IsNullable = false)]
    [ConfigurationControlVisibility(ConfigurationControls.BOMtype, true)]
    [ConfigurationControlVisibility(ConfigurationControls.SendImages, true)]
    [ConfigurationControlVisibility(ConfigurationControls.CloudConfiguration, false)]
    [ConfigurationControlVisibility(ConfigurationControls.BOMTemplate, false)]
    [ConfigurationControlVisibility(ConfigurationControls.SendDrawingToCloud, false)]
    [ConfigurationControlVisibility(ConfigurationControls.Viewer3D, false)]
    [ConfigurationControlVisibility(ConfigurationControls.DefaultCatalog, false)]
    [ConfigurationControlVisibility(ConfigurationControls.GroupAllConfigurations, false)]
    [ConfigurationControlVisibility(ConfigurationControls.IncludeWeldment, false)]
    [ConfigurationControlVisibility(ConfigurationControls.SavePartOption, false)]
    [ConfigurationControlVisibility(ConfigurationControls.UseCategories, false)]
    [ConfigurationControlVisibility(ConfigurationControls.UseDefaultCatalogMapping, false)]
    [ConfigurationControlVisibility(ConfigurationControls.PartNumberSelector, false)]
    [ConfigurationControlVisibility(ConfigurationControls.IncludeLibRef, false)]
    [ConfigurationControlVisibility(ConfigurationControls.IncluceImportExportButtons, false)]
    [ConfigurationControlVisibility(ConfigurationControls.GeneratePartNumberForAssyStructure, true)]
    [ConfigurationControlVisibility(ConfigurationControls.RecurseIntoAllSubAssemblies, true)]
    [ConfigurationControlVisibility(ConfigurationControls.CreateNewPartNumbers, true)]
    public class ConfigurationModel : ICloneable, INotifyPropertyChanged
    {
        // A new model starts at MultiLevelBOM rather than the enum's zero value, PartList, and
        // XmlSerializer leaves this value in place when a file has no BOMtype element.
        private EBOMType bomType = EBOMType.MultiLevelBOM;
        private bool allowPropertyCreationIfNotExist;
        private string urlApi;
        private string userLogin;
        private string userPassword;
        private int logLevel;
        private int debugMode;

        public bool AllowPropertyCreationIfNotExist
        {
            get { return allowPropertyCreationIfNotExist; }
            set
            {
                // This setter, like every backed setter in this class, raises PropertyChanged even
                // when the new value equals the old one.
                allowPropertyCreationIfNotExist = value;
                NotifyPropertyChanged("AllowPropertyCreationIfNotExist");
            }
        }

        /// <summary>
        /// API URL address
        /// </summary>
        public string UrlApi
        {
            get
            {
                return urlApi;
            }
            set
            {
                urlApi = value;
                NotifyPropertyChanged("UrlApi");
            }
        }

        /// <summary>
        ///  User login (Email)
        /// </summary>
        public string UserLogin
        {
            get { return userLogin; }
            set
            {
                userLogin = value;
                NotifyPropertyChanged("UserLogin");
            }
        }

        /// <summary>
        /// User password
        /// </summary>
        [XmlIgnore]
        public string UserPassword
        {
            get { return userPassword; }
            set
            {
                userPassword = value;
                NotifyPropertyChanged("UserPassword");
            }
        }

        /// <summary>
        /// The UserPassword element as the file holds it. A file saved before holds the password as
        /// plain text, which loads as it is.
        /// </summary>
        [XmlElement("UserPassword")]
        public string UserPasswordEncrypted
        {
            // XmlSerializer reads this getter when it saves and calls the setter when it loads, so
            // the file holds only Protect's output while UserPassword holds plain text in memory.
            // Each read of the getter runs the encryption again.
            get { return Protect(UserPassword); }
            // The assignment goes through UserPassword, so the event fires with the name
            // "UserPassword" rather than this property's name.
            set { UserPassword = Unprotect(value); }
        }

        /// <summary>
        /// A password as it is saved: encrypted for the current Windows user, in Base64.
        /// </summary>
        protected static string Protect(string password)
        {
            // Null and empty values pass through unchanged. Any other value has its UTF-8 bytes
            // encrypted by Windows DPAPI in CurrentUser scope with no extra entropy, and the
            // result is returned as Base64 text.
            return string.IsNullOrEmpty(password) ? password : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// The password a saved value holds; a value that isn't encrypted is the password itself.
        /// </summary>
        protected static string Unprotect(string value)
        {
            try
            {
                // Two kinds of failure return the text unchanged. "abc" has a length that is not a
                // multiple of four, so it throws FormatException. "abcd" decodes as Base64 but is
                // not DPAPI data, so it throws CryptographicException. Text that was encrypted
                // under another Windows user also throws CryptographicException and comes back as
                // its Base64 string.
                return string.IsNullOrEmpty(value) ? value : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return value;
            }
        }

        /// <summary>
        /// BOM type (SingleLevelBOM, PartList, etc.)
        /// </summary>
        public EBOMType BOMtype
        {
            get { return bomType; }
            set
            {
                bomType = value;
                NotifyPropertyChanged("BOMtype");
            }
        }

        /// <summary>
        /// Log level
        /// </summary>
        public int LogLevel
        {
            get
            {
                return logLevel;
            }
            set
            {
                logLevel = value;
                NotifyPropertyChanged("LogLevel");
            }
        }

        /// <summary>
        /// Debug mode
        /// </summary>
        public int DebugMode
        {
            get
            {
                return debugMode;
            }
            set
            {
                debugMode = value;
                NotifyPropertyChanged("DebugMode");
            }
        }

        // This list starts empty so items can be added at once. Templates, PropertiesTemplate and
        // PropertyCatalogMapping have no initializer and stay null until they are assigned or
        // loaded.
        public List<SemanticTemplate> SemanticTemplates { get; set; } = new List<SemanticTemplate>();

        public ConfigurationModel()
        {
        }

        // BomTemplate and CatalogTemplate both carry the alternative name "ActiveTemplate", and
        // like every auto-property here they raise no PropertyChanged.
        [XmlAlternativeName("ActiveTemplate")]
        public string BomTemplate { get; set; }

        [XmlAlternativeName("ActiveTemplate")]
        public string CatalogTemplate { get; set; }

        public List<BOMTemplate> Templates { get; set; }

        public string PropertyTemplate { get; set; }

        public List<BOMTemplate> PropertiesTemplate { get; set; }


        // These cloud fields start at their type defaults: CloudType at Undefined (0), every send
        // flag at false, and CloudPDFType at None (0).
        private ECloudType cloudType;

        private string cloudConfiguration;

        private bool cloudSendCadFiles;

        private bool cloudSendDrawingFiles;

        private bool cloudSendDXFDrawingFiles;

        private bool cloudSendStepModelFiles;

        private bool cloudSendSTLModelFiles;

        private bool cloudSend3DViews;

        private EPDFGenerationType cloudPDFType;



        public ECloudType CloudType
        {
            get { return cloudType; }
            set
            {
                cloudType = value;
                NotifyPropertyChanged("CloudType");
            }
        }

        public string CloudConfiguration
        {
            get { return cloudConfiguration; }
            set
            {
                cloudConfiguration = value;
                NotifyPropertyChanged("CloudConfiguration");
            }
        }

        public bool CloudSendCadFiles
        {
            get { return cloudSendCadFiles; }
            set
            {
                cloudSendCadFiles = value;
                NotifyPropertyChanged("CloudSendCadFiles");
            }
        }



        public bool CloudSendDrawingFiles
        {
            get { return cloudSendDrawingFiles; }
            set
            {
                cloudSendDrawingFiles = value;
                NotifyPropertyChanged("CloudSendDrawingFiles");
            }
        }

        public bool CloudSendDXFDrawingFiles
        {
            get { return cloudSendDXFDrawingFiles; }
            set
            {
                cloudSendDXFDrawingFiles = value;
                NotifyPropertyChanged("CloudSendDXFDrawingFiles");
            }
        }

        public bool CloudSendStepModelFiles
        {
            get { return cloudSendStepModelFiles; }
            set
            {
                cloudSendStepModelFiles = value;
                NotifyPropertyChanged("CloudSendStepModelFiles");
            }
        }
        
        public bool CloudSendSTLModelFiles
        {
            get { return cloudSendSTLModelFiles; }
            set
            {
                cloudSendSTLModelFiles = value;
                NotifyPropertyChanged("CloudSendSTLModelFiles");
            }
        }

        public bool CloudSend3DViews
        {
            get { return cloudSend3DViews; }
            set
            {
                cloudSend3DViews = value;
                NotifyPropertyChanged("CloudSend3DViews");
            }
        }

        public EPDFGenerationType CloudPDFType
        {
            get { return cloudPDFType; }
            set
            {
                cloudPDFType = value;
                NotifyPropertyChanged("CloudPDFType");
            }
        }
        public List<List<string>> PropertyCatalogMapping { get; set; }
        // These are public fields rather than properties, so XmlSerializer still writes and reads
        // them, but assigning them raises no PropertyChanged.
        public NameValuePair<string> SelsaRixCatalog;
        public NameValuePair<string> SelsaRixTemplate;

        // Subscribers are called synchronously from each setter, on the thread that assigns the
        // property.
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _groupAllConfigurations;
        private bool _includeWeldment;
        // The PartNumberStorage property below is free text, so any string is accepted and none is
        // checked against the enum's names.
        private string _pnStorage;
        private string _categoeyProperty;

        /// <summary>
        /// Creates BOM for every configuration
        /// </summary>
        public bool GroupAllConfigurations
        {
            get { return _groupAllConfigurations; }
            set
            {
                _groupAllConfigurations = value;
                NotifyPropertyChanged("GroupAllConfigurations");
            }
        }

        /// <summary>
        /// Expands weldment on BOM 
        /// </summary>
        public bool IncludeWeldment
        {
            get { return _includeWeldment; }
            set
            {
                _includeWeldment = value;
                NotifyPropertyChanged("IncludeWeldment");
            }
        }

        /// <summary>
        /// Defines where to get part number from
        /// </summary>
        public string PartNumberStorage
        {
            get { return _pnStorage; }
            set
            {
                _pnStorage = value;
                NotifyPropertyChanged("PartNumberStorage");
            }
        }

        /// <summary>
        /// Defines source of property from category
        /// </summary>
        public string CategoryProperty
        {
            get { return _categoeyProperty; }
            set
            {
                _categoeyProperty = value;
                NotifyPropertyChanged("CategoryProperty");
            }
        }

        private bool _useCategories;
        // These two fields start true, so a new model, or a file without their elements, has
        // default catalog mapping and thumbnails on. The other bool fields in this class start
        // false.
        private bool _useDefaultCatalogMapping = true;
        private bool _sendThumbnails = true;
        private string _serviceUserName;

        /// <summary>
        /// Will add category part to BOM Name including all BOM remarks
        /// </summary>
        public bool UseCategories
        {
            get { return _useCategories; }
            set
            {
                _useCategories = value;
                NotifyPropertyChanged("UseCategories");
            }
        }
        /// <summary>
        /// When configuration is imported in SelsaRix, use the default catalog mapping
        /// </summary>
        public bool UseDefaultCatalogMapping
        {
            get { return _useDefaultCatalogMapping; }
            set
            {
                _useDefaultCatalogMapping = value;
                NotifyPropertyChanged("UseDefaultCatalogMapping");
            }
        }

        /// <summary>
        /// Send Thumbnails (BMP Images)
        /// </summary>
        public bool SendThumbnails
        {
            get { return _sendThumbnails; }
            set
            {
                _sendThumbnails = value;
                NotifyPropertyChanged("SendThumbnails");
            }
        }

        /// <summary>
        /// service name of External Data Source to Sync with SelsaRix (Onshape Item Synchronization)
        /// </summary>
        public string ServiceUserName
        {
            get { return _serviceUserName; }
            set
            {
                _serviceUserName = value;
                NotifyPropertyChanged("ServiceUserName");
            }
        }
        
        #region ICloneable
        public object Clone()
        {
            // The copy is shallow, so the SemanticTemplates, Templates, PropertiesTemplate and
            // PropertyCatalogMapping lists are the same objects in both copies. The
            // PropertyChanged delegate field is copied as well, so the clone notifies the
            // original's subscribers.
            return MemberwiseClone();
        }
        #endregion

        // Every setter passes its own name as a literal, so renaming a property means updating
        // that literal too. A call made without an argument would get the calling member's name
        // from the compiler.
        private void NotifyPropertyChanged([CallerMemberName]String propertyName = null)
        {
            // When there is no subscriber, the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
