/*
 * Holds the shared string keys, display captions and numeric flags for the EDMS layer, plus three
 * small set structs. Consts gathers parameter names, feature-license keys, content-type captions,
 * access-right bits and four read-only lookup tables that are built once, when the class is first
 * initialised. TTaskUserActionTypes, TTaskStateTypes and TBrowseItemsOptionSet share one shape: a
 * byte array RawData that SetConverter fills and reads, which marshals as a single inline byte and
 * compares by value over its bytes. A set is usable only once RawData holds an array; before that
 * it compares unequal to everything, itself included.
 */
using Basic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Rt_EDMS
{
    /// <summary>
    /// Has the same simple name as Rt_EDMSVault.Consts, so code that imports both namespaces must
    /// qualify which one it means.
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// These item-revision parameter names also key cItemParameterNameCaptionArray below, so
        /// changing a value here changes which parameter receives a caption.
        /// </summary>
        public const string cItemRevisionParameter_SourceProject = "Source Project";
        // Vault.
        public const string cItemRevisionParameter_ProjectConfiguration = "Project Configuration";
        public const string cItemRevisionParameter_ProjectDesignVaultPath = "Project Repository Path";
        public const string cItemRevisionParameter_ProjectDesignVaultRevision = "Project Repository Revision";
        public const string cItemRevisionParameter_ReleaseVaultGUID = "ReleaseVaultGUID";
        public const string cItemRevisionParameter_ImagePrefixes = "Available Preview Images";
        public const string cItemRevisionParameter_VariantName = "Link To Variant";
        public const string cItemRevisionParameter_VariantId = "Link To VariantId";
        public const string cItemRevisionLinkParameter_ModelMapAsString = "MapAsString";
        public const string cItemRevisionLinkParameter_ModelExcludedParts = "ExcludedParts";
        public const string cNamingSchemeHRID = "$$!NAMING_SCHEME!$$";

        // Projects
        public const string cItemRevisionParameter_ManagedProjectGUID = "ManagedProjectGUID";
        /// <summary>
        /// These three dotted lower-case keys have no entry in cItemParameterNameCaptionArray, so
        /// an indexer lookup for them there throws KeyNotFoundException.
        /// </summary>
        public const string cItemRevisionParameter_MelnotroManagedProjectGUID = "melnotro.project.guid";
        public const string cItemRevisionParameter_Hash = "melnotro.hash";
        public const string cItemRevisionParameter_VcsRevisionID = "melnotro.vcs.svn.revision";

        public const string cEDMSInterfaceServer = "EDMSInterface";

        /// <summary>
        /// Has the same text as cParamName_Result, so either constant names the same value.
        /// </summary>
        public const string cResult = "Result";

        public const string cIsAllowed = "IsAllowed";
        public const string cPermitIsRequired = "PermitIsRequired";

        /// <summary>
        /// Matches the text that bool.ToString() produces, so a flag written with these constants
        /// reads back through bool.Parse.
        /// </summary>
        public const string cTrue = "True";
        public const string cFalse = "False";

        public const string cDocumentPath = "DocumentPath";
        public const string cFileNames = "FileNames";
        public const string cVCSActionCode = "VCSActionCode";

        public const string cEventType = "EventType";
        public const string cOnDocumentLocked = "OnDocumentLocked";

        public const string cDateTimeFormatDef = "dd-mmm-yy hh:nn";

        public const string cMessageText = "MessageText";
        /// <summary>
        /// Uses three %s placeholders for the document, the user and the time, in that order. .NET
        /// composite formatting such as string.Format only replaces {n} items, so these
        /// placeholders need a routine that substitutes %s.
        /// </summary>
        public const string cFmtWarningDocIsLockByAt = "Document \"%s\" is locked by %s at %s.";
        public const string cContinueRequest = "Do you want to continue?";
        public const string cConfirmChange = "Confirm change";
        public const string cSilentMode = "SilentMode";

        /// <summary>
        /// A char rather than a string, so it can be passed directly to string.Split(char); it is
        /// paired with the two-character cEDMS_EscapedSeparator below.
        /// </summary>
        public const char cEDMS_FilterSeparator = '|';
        public const string cEDMS_EscapedSeparator = "{}";

        /// <summary>
        /// The infinite-wait marker here is 0, not the -1 of System.Threading.Timeout.Infinite, so
        /// a wait of 0 under this convention must not be read as "return at once".
        /// </summary>
        public const int cEDMS_WaitInfinite = 0;


        // EDM Feature License
        public const string cMelnotro_Vault_Supply_Chain = "Melnotro_Vault_Supply_Chain";
        /// <summary>
        /// From here down, each license-key value repeats its constant name without the leading c,
        /// so searching for either form finds the other. The one exception is marked below.
        /// </summary>
        public const string cMelnotro_Vault_Backup_And_Restore = "Melnotro_Vault_Backup_And_Restore";
        public const string cMelnotro_Vault_Release_Management = "Melnotro_Vault_Release_Management";
        public const string cMelnotro_Vault_Network_Installation_Service = "Melnotro_Vault_Network_Installation_Service";
        public const string cMelnotro_Vault_Design_Reuse  = "Melnotro_Vault_Design_Reuse";
        public const string cMelnotro_Vault_Design_Document_Management = "Melnotro_Vault_Design_Document_Management";
        public const string cMelnotro_Vault_Concurrent_Design = "Melnotro_Vault_Concurrent_Design";
        public const string cMelnotro_Vault_Markup_System = "Melnotro_Vault_Markup_System";
        public const string cMelnotro_Vault_Private_License_Server = "Melnotro_Vault_Private_License_Server";
        public const string cMelnotro_Vault_Integrated_SVN = "Melnotro_Vault_Integrated_SVN";
        public const string cMelnotro_Vault_TC2 = "Melnotro_Vault_TC2";
        public const string cMelnotro_Vault_Component_Management = "Melnotro_Vault_Component_Management";
        public const string cMelnotro_Vault_Managed_Projects = "Melnotro_Vault_Managed_Projects";
        public const string cMelnotro_Vault_Support_AD_Connection = "Melnotro_Vault_Support_AD_Connection";
        public const string cMelnotro_AFS_CompareGerber = "Melnotro_AFS_CompareGerber";
        public const string cMelnotro_AFS_PLM_Integration_Library  = "Melnotro_AFS_PLM_Integration_Library";
        public const string cMelnotro_AFS_Project_History = "Melnotro_AFS_Project_History";
        public const string cMelnotro_AFS_Component_WhereUsed = "Melnotro_AFS_Component_WhereUsed";
        /// <summary>
        /// The value carries an extra _Checks segment that the constant name lacks, so it reads
        /// Melnotro_AFS_A365STD_Checks_Enabled.
        /// </summary>
        public const string cMelnotro_AFS_A365STD_Enabled = "Melnotro_AFS_A365STD_Checks_Enabled";
        public const string cMelnotro_AFS_Component_Templates = "Melnotro_AFS_Component_Templates";
        public const string cMelnotro_Vault_Managed_Outjobs = "Melnotro_Vault_Managed_Outjobs";
        public const string cMelnotro_AFS_UserGroups = "Melnotro_AFS_UserGroups";
        public const string cMelnotro_AFS_OperationPermissions = "Melnotro_AFS_OperationPermissions";
        public const string cMelnotro_AFS_Custom_Part_Providers = "Melnotro_AFS_Custom_Part_Providers";
        public const string cMelnotro_AFS_PartRequest = "Melnotro_AFS_PartRequest";
        public const string cMelnotro_AFS_Lifecycle = "Melnotro_AFS_Lifecycle";
        public const string cMelnotro_AFS_MCAD_Collaboration = "Melnotro_AFS_MCAD_Collaboration";
        public const string cMelnotro_AFS_RevisionScheme = "Melnotro_AFS_RevisionScheme";
        public const string cMelnotro_AFS_Connection_SubscribersOnly = "Melnotro_AFS_Connection_SubscribersOnly";
        public const string cMelnotro_AFS_LifecycleApproval = "Melnotro_AFS_LifecycleApproval";
        public const string cMelnotro_AFS_Locks_Soft = "Melnotro_AFS_Locks_Soft";
        public const string cMelnotro_AFS_GenericComponents = "Melnotro_AFS_GenericComponents";
        public const string cMelnotro_AFS_CompSync_Client = "Melnotro_AFS_CompSync_Client";
        public const string cMelnotro_AFS_ShowLabel_PRO = "Melnotro_AFS_ShowLabel_PRO";
        public const string cMelnotro_AFS_ShowLabel_ENT = "Melnotro_AFS_ShowLabel_ENT";
        public const string cMelnotro_AFS_ShowLabel_NEXUS = "Melnotro_AFS_ShowLabel_NEXUS";
        public const string cMelnotro_AFS_VCS_Migrate = "Melnotro_AFS_VCS_Migrate";
        public const string cMelnotro_AFS_Reuse_Snippets = "Melnotro_AFS_Reuse_Snippets";
        public const string cMelnotro_AFS_Reuse_Blocks = "Melnotro_AFS_Reuse_Blocks";
        public const string cMelnotro_AFS_CompareLocalChanges = "Melnotro_AFS_CompareLocalChanges";
        public const string cMelnotro_AFS_CompareSCH = "Melnotro_AFS_CompareSCH";
        public const string cMelnotro_AFS_ComparePCB = "Melnotro_AFS_ComparePCB";
        public const string cMelnotro_AFS_CompareBOM = "Melnotro_AFS_CompareBOM";
        public const string cMelnotro_AFS_CompareLocalChanges_BOM = "Melnotro_AFS_CompareLocalChanges_BOM";

        /// <summary>
        /// Maps five revision sequences to captions. Wrapping a fresh Dictionary in
        /// ReadOnlyDictionary leaves no writable reference, so the table is fixed after type
        /// initialisation. The indexer throws KeyNotFoundException for any TULB_RevisionSequence
        /// value not listed here, so use TryGetValue where other values can arrive.
        /// </summary>
        public static readonly IReadOnlyDictionary<TULB_RevisionSequence, string> cRevisionSequenceCaptions = new System.Collections.ObjectModel.ReadOnlyDictionary<TULB_RevisionSequence, string>(new Dictionary<TULB_RevisionSequence, string>
        {
            { TULB_RevisionSequence.rsNumericZero, "Numeric (Zero)"},
            { TULB_RevisionSequence.rsNumericOne, "Numeric (One)"},
            { TULB_RevisionSequence.rsAlphaUpper, "Alphabetical (Uppercase)"},
            { TULB_RevisionSequence.rsAlphaLower, "Alphabetical (Lowercase)"},
            { TULB_RevisionSequence.rsASMEY35_14M, "ASME Y14.35M"}
        });


        public const string cKillSwitch_ShareToOrg = "KillSwitch_ShareToOrg";

        public const string cContentTypeFriendlyName_Component = "Component";
        public const string cContentTypeFriendlyName_EmbeddedDesign = "Embedded Design";
        public const string cContentTypeFriendlyName_FpgaDesign = "FPGA Design";
        public const string cContentTypeFriendlyName_OpenBus = "Open Bus Document";
        public const string cContentTypeFriendlyName_PartChoiceList = "Part Choice List";
        public const string cContentTypeFriendlyName_PcbComponent = "PCB Component";
        public const string cContentTypeFriendlyName_PcbDesign = "PCB Design";
        public const string cContentTypeFriendlyName_PcbDocument = "PCB Document";
        public const string cContentTypeFriendlyName_PcbBlank = "Blank PCB";
        public const string cContentTypeFriendlyName_PcbAssembly = "Assembled PCB";
        public const string cContentTypeFriendlyName_Pcb3dModel = "3D Model";
        public const string cContentTypeFriendlyName_SchematicSheet = "Schematic Sheet";
        public const string cContentTypeFriendlyName_SchematicTempalte = "Schematic Template";
        public const string cContentTypeFriendlyName_SimulationModel = "Simulation Model";
        public const string cContentTypeFriendlyName_SiModel = "SI Model";
        public const string cContentTypeFriendlyName_Symbol = "Symbol";

        public const string cContentTypeFriendlyName_MorfikPackage = "Morfik Package";
        /// <summary>
        /// The value ends in a space, so exact string comparisons against it must include that
        /// space.
        /// </summary>
        public const string cContentTypeFriendlyName_MorfikWebResource = "Morfik Web Resource ";
        public const string cContentTypeFriendlyName_MorfikXAppDesign = "Morfik XApp Design";
        public const string cContentTypeFriendlyName_MorfikXAppImage = "Morfik XApp Image";
        public const string cContentTypeFriendlyName_MorfikXAppSet = "Morfik XApp Set";
        public const string cContentTypeFriendlyName_WebItem = "Web Item";

        public const string cContentTypeFriendlyName_DeviceClass = "Device-Class";
        public const string cContentTypeFriendlyName_DataClass = "Data-Class";
        public const string cContentTypeFriendlyName_Outputjob = "Outputjob";
        public const string cContentTypeFriendlyName_RichText = "Text Document";
        public const string cContentTypeFriendlyName_UnknownType = "Unknown Type";

        public const string cContentTypeFriendlyName_Preferences = "Melnotro Designer Preferences";
        public const string cContentTypeFriendlyName_3dModel = "Melnotro 3D Model";
        public const string cContentTypeFriendlyName_BinaryFile = "Melnotro Binary File";
        public const string cContentTypeFriendlyName_ComponentTemplate = "Component Template";
        public const string cContentTypeFriendlyName_ReuseBlock = "Reuse Block";
        public const string cContentTypeFriendlyName_SchematicSnippet = "Schematic Snippet";
        public const string cContentTypeFriendlyName_PCBSnippet = "PCB Snippet";
        public const string cContentTypeFriendlyName_Script = "Melnotro Script File";
        public const string cContentTypeFriendlyName_BOMTemplate = "Melnotro BOM Template";
        public const string cContentTypeFriendlyName_MelnotroLayerstack = "Melnotro Layerstack";
        public const string cContentTypeFriendlyName_Datasheet = "Melnotro Datasheet File";
        public const string cContentTypeFriendlyName_ProjectTemplate = "Project Template";
        public const string cContentTypeFriendlyName_Project = "Project";
        public const string cContentTypeFriendlyName_DraftsmanDocumentTemplate = "Melnotro Draftsman Document Template";
        public const string cContentTypeFriendlyName_DraftsmanSheetTemplate = "Melnotro Draftsman Sheet Template";
        public const string cContentTypeFriendlyName_ProjectReviewPackage = "Project Review Package";

        // Access rights
        public const int cAccessRights_Read = 1;
        /// <summary>
        /// Together with cAccessRights_Read, the four rights are distinct single bits (1, 2, 4, 8)
        /// and combine with |. For example, Read|Update is 3 and all four together is 15. A right
        /// is present when (mask &amp; right) != 0.
        /// </summary>
        public const int cAccessRights_Update = 2;
        public const int cAccessRights_Create = 4;
        public const int cAccessRights_Delete = 8;

        // Folder attributes
        public const int cFolderAttributes_SystemFolder = 1;

        public const string cUnavailableComponent = "Unavailable component";
        public const string cUnavailableFootprint = "Unavailable footprint";

        public const string cParamName_ManagedProjectType = "Projects.ProjectType";
        public const string cParamName_ManagedProjectHrid = "Projects.Hrid";
        public const string cParamName_ManagedProjectLocalHrids = "Projects.LocalHrids";
        public const string cParamName_ManagedProjectRepositoryGuid = "Projects.RepositoryGuid";
        public const string cParamName_ManagedProjectRepositoryPath = "Projects.RepositoryPath";

        public const string cParamName_ManagedProjectVaultFolderPath = "Projects.VaultFolderPath";
        public const string cParamName_ManagedProjectVaultFolderDefaultPath = "Projects.VaultFolderDefaultPath";

        public const string cParamName_ManagedProjectTemplateItemRevisionGuid = "Projects.TemplateItemRevisionGuid";

        public const string cParamName_ExternalRepository = "ExternalRepository";
        public const string cParamName_ExternalRepositoryType = "ExternalRepositoryType";

        // Sch
        public const string cParamName_ForceSchTemplateForCreation = "Sch.ForceSchTemplateForCreation";

        /// <summary>
        /// Has the same text as cResult above.
        /// </summary>
        public const string cParamName_Result = "Result";

        public const string cReleaseVaultPanelViewName = "Vault Explorer";

        /// <summary>
        /// Kept as a GUID string without braces. Guid.Parse accepts this form, but a plain string
        /// comparison is case-sensitive unless a comparison mode says otherwise.
        /// </summary>
        public const string cContentVaultGuid = "B7D15EC3-160A-466F-A46C-7801FE6295A7";
        public const string cFaultCodeClientIDSUserLoginRequired = "Client.IDS.UserLoginRequired";

        /// <summary>
        /// Holds eleven entries keyed by the parameter constants above. Every caption equals its
        /// key except cItemRevisionParameter_ImagePrefixes, which is shown as "Project Previews". A
        /// collection initializer calls Add, which throws ArgumentException on a repeated key, so
        /// two constants given the same string would make the first use of Consts fail with
        /// TypeInitializationException.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> cItemParameterNameCaptionArray = new System.Collections.ObjectModel.ReadOnlyDictionary<string, string>(new Dictionary<string, string>
        {
            { Consts.cItemRevisionParameter_SourceProject, "Source Project" },
            { Consts.cItemRevisionParameter_ProjectConfiguration, "Project Configuration" },
            { Consts.cItemRevisionParameter_ProjectDesignVaultPath, "Project Repository Path" },
            { Consts.cItemRevisionParameter_ProjectDesignVaultRevision, "Project Repository Revision" },
            { Consts.cItemRevisionParameter_ReleaseVaultGUID, "ReleaseVaultGUID" },
            { Consts.cItemRevisionParameter_ImagePrefixes, "Project Previews" },    // Available Preview Images
            { Consts.cItemRevisionParameter_ManagedProjectGUID, "ManagedProjectGUID" },
            { Consts.cItemRevisionParameter_VariantName, "Link To Variant" },
            { Consts.cItemRevisionParameter_VariantId, "Link To VariantId" },
            { Consts.cItemRevisionLinkParameter_ModelMapAsString, "MapAsString" },
            { Consts.cItemRevisionLinkParameter_ModelExcludedParts, "ExcludedParts" }
        });

        /// <summary>
        /// Each caption is the enum member name without its leading e; for example,
        /// eItemRevisionLevel1 maps to "ItemRevisionLevel1". Eight members are listed, and the
        /// indexer throws for any value that is not.
        /// </summary>
        public static readonly IReadOnlyDictionary<TEDM_SpecialString, string> cEDM_SpecialStrings = new System.Collections.ObjectModel.ReadOnlyDictionary<TEDM_SpecialString, string>(new Dictionary<TEDM_SpecialString, string>
        {
            { TEDM_SpecialString.eItem, "Item" },
            { TEDM_SpecialString.eItemRevision, "ItemRevision" },
            { TEDM_SpecialString.eItemAndRevision, "ItemAndRevision" },
            { TEDM_SpecialString.eItemRevisionBase, "ItemRevisionBase" },
            { TEDM_SpecialString.eItemRevisionLevel1, "ItemRevisionLevel1" },
            { TEDM_SpecialString.eItemRevisionLevel2, "ItemRevisionLevel2" },
            { TEDM_SpecialString.eItemRevisionLevel1AndBase, "ItemRevisionLevel1AndBase" },
            { TEDM_SpecialString.eItemRevisionLevel2AndLevel1, "ItemRevisionLevel2AndLevel1" }
        });

        /// <summary>
        /// rtActionUndefined maps to an empty string, so a lookup for it succeeds but shows
        /// nothing. rtActionRequest is the only plural caption ("Requests").
        /// </summary>
        public static readonly IReadOnlyDictionary<TTaskActionType, string> cTaskActionTypeCaptionArray = new System.Collections.ObjectModel.ReadOnlyDictionary<TTaskActionType, string>(new Dictionary<TTaskActionType, string>
        {
            { TTaskActionType.rtActionUndefined, "" },
            { TTaskActionType.rtActionRequest, "Requests" },
            { TTaskActionType.rtActionApprove, "Approve" },
            { TTaskActionType.rtActionReject, "Reject" },
            { TTaskActionType.rtActionCancel, "Cancel" },
            { TTaskActionType.rtActionAwaiting, "Awaiting" },
            { TTaskActionType.rtActionRemind, "Remind" }
        });

    }


    /// <summary>
    /// Sequential layout with Pack = 1, plus a one-element ByValArray, gives this struct a native
    /// form of one byte that holds the set. Managed code sees RawData as an array reference.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TTaskUserActionTypes
    {
        /// <summary>
        /// Builds RawData from the listed members through SetConverter.
        /// </summary>
        public TTaskUserActionTypes(params TTaskUserActionType[] values) => RawData = SetConverter<TTaskUserActionType>.SetToByteArray(values);

        /// <summary>
        /// The native layout reserves exactly one byte for RawData whatever the managed array's
        /// length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;

        /// <summary>
        /// Takes the wrapper's RawData array reference as it is, with no re-encoding.
        /// </summary>
        public static implicit operator TTaskUserActionTypes(SetWrapper<TTaskUserActionType> source) { return new TTaskUserActionTypes { RawData = source.RawData }; }

        /// <summary>
        /// Both operators go through Equals, so for two default instances (RawData null) == gives
        /// false and != gives true.
        /// </summary>
        public static bool operator ==(TTaskUserActionTypes left, TTaskUserActionTypes right) => left.Equals(right);
        public static bool operator !=(TTaskUserActionTypes left, TTaskUserActionTypes right) => !left.Equals(right);

        /// <summary>
        /// Passes RawData by ref, so SetConverter is free to store a different array in this
        /// instance's field.
        /// </summary>
        public void Set(TTaskUserActionType value) => SetConverter<TTaskUserActionType>.SetValue(value, ref RawData);

        public TTaskUserActionType[] GetValues() => SetConverter<TTaskUserActionType>.ByteArrayToSet(RawData);

        /// <summary>
        /// Casts the member to byte before the lookup, so the set is searched by the member's
        /// underlying value.
        /// </summary>
        public bool ContainsValue(TTaskUserActionType value) => SetConverter<TTaskUserActionType>.ContainsValue((byte)value, RawData);


        /// <summary>
        /// Returns false for null and for a boxed value of any other type before it delegates to
        /// the typed Equals.
        /// </summary>
        public override bool Equals(object obj) { return (obj != null) && ((obj is TTaskUserActionTypes) && Equals((TTaskUserActionTypes)obj)); }

        /// <summary>
        /// Both sides must be allocated, so an unallocated set is not even equal to itself.
        /// Allocated sets are equal when their arrays match in length and in every byte.
        /// </summary>
        public bool Equals(TTaskUserActionTypes value) { return Allocated && value.Allocated && RawDataEquals(value.RawData); }

        /// <summary>
        /// Unallocated sets hash to 0. Otherwise the bytes fold from seed 495 as h = h * 397 ^ b;
        /// for example, RawData {3} gives 495*397 = 196515, then 196515 ^ 3 = 196512. Overflow
        /// wraps in the default unchecked context. Sets that are equal have equal bytes, so they
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            if (!Allocated)
                return 0;
            else
                return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
        }
        /// <summary>
        /// False for default(TTaskUserActionTypes), whose RawData is null.
        /// </summary>
        public bool Allocated { get { return RawData != null; } }

        bool RawDataEquals(byte[] value)
        {
            // Only reached from Equals after both arrays are known to be non-null. The length
            // check runs first, so value[index] never reads past the end of value.
            return (RawData.Length == value.Length) && (!RawData.Where((item, index) => item != value[index]).Any());
        }
    }


    /// <summary>
    /// Has the same one-byte native layout and equality rules as TTaskUserActionTypes, here over
    /// TTaskStateType members.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TTaskStateTypes
    {
        public TTaskStateTypes(params TTaskStateType[] values) => RawData = SetConverter<TTaskStateType>.SetToByteArray(values);

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;

        /// <summary>
        /// Reuses the wrapper's array reference without copying its bytes into a new array.
        /// </summary>
        public static implicit operator TTaskStateTypes(SetWrapper<TTaskStateType> source) { return new TTaskStateTypes { RawData = source.RawData }; }

        /// <summary>
        /// Default instances are unequal here too, because Equals needs RawData on both sides.
        /// </summary>
        public static bool operator ==(TTaskStateTypes left, TTaskStateTypes right) => left.Equals(right);
        public static bool operator !=(TTaskStateTypes left, TTaskStateTypes right) => !left.Equals(right);

        public void Set(TTaskStateType value) => SetConverter<TTaskStateType>.SetValue(value, ref RawData);

        public TTaskStateType[] GetValues() => SetConverter<TTaskStateType>.ByteArrayToSet(RawData);

        /// <summary>
        /// The member's underlying value, cast to byte, is what SetConverter looks for in RawData.
        /// </summary>
        public bool ContainsValue(TTaskStateType value) => SetConverter<TTaskStateType>.ContainsValue((byte)value, RawData);


        public override bool Equals(object obj) { return (obj != null) && ((obj is TTaskStateTypes) && Equals((TTaskStateTypes)obj)); }

        /// <summary>
        /// Returns false whenever either RawData is null, even when both are null.
        /// </summary>
        public bool Equals(TTaskStateTypes value) { return Allocated && value.Allocated && RawDataEquals(value.RawData); }

        /// <summary>
        /// Uses the same fold as the other sets (seed 495, multiplier 397, XOR with each byte);
        /// unallocated sets give 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (!Allocated)
                return 0;
            else
                return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
        }
        public bool Allocated { get { return RawData != null; } }

        bool RawDataEquals(byte[] value)
        {
            // The length comparison short-circuits before any indexed read of value.
            return (RawData.Length == value.Length) && (!RawData.Where((item, index) => item != value[index]).Any());
        }
    }
    

    /// <summary>
    /// Has the same one-byte native layout and equality rules as TTaskUserActionTypes, here for
    /// browse options.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TBrowseItemsOptionSet
    {
        public TBrowseItemsOptionSet(params TBrowseItemsOption[] values) => RawData = SetConverter<TBrowseItemsOption>.SetToByteArray(values);

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;

        public static implicit operator TBrowseItemsOptionSet(SetWrapper<TBrowseItemsOption> source) { return new TBrowseItemsOptionSet { RawData = source.RawData }; }

        public static bool operator ==(TBrowseItemsOptionSet left, TBrowseItemsOptionSet right) => left.Equals(right);
        public static bool operator !=(TBrowseItemsOptionSet left, TBrowseItemsOptionSet right) => !left.Equals(right);

        /// <summary>
        /// Passing RawData by ref lets SetConverter replace the field's array on this instance.
        /// </summary>
        public void Set(TBrowseItemsOption value) => SetConverter<TBrowseItemsOption>.SetValue(value, ref RawData);

        public TBrowseItemsOption[] GetValues() => SetConverter<TBrowseItemsOption>.ByteArrayToSet(RawData);

        public bool ContainsValue(TBrowseItemsOption value) => SetConverter<TBrowseItemsOption>.ContainsValue((byte)value, RawData);


        public override bool Equals(object obj) { return (obj != null) && ((obj is TBrowseItemsOptionSet) && Equals((TBrowseItemsOptionSet)obj)); }

        /// <summary>
        /// An unallocated option set never equals anything, so check Allocated before comparing.
        /// </summary>
        public bool Equals(TBrowseItemsOptionSet value) { return Allocated && value.Allocated && RawDataEquals(value.RawData); }

        /// <summary>
        /// Returns 0 when RawData is null, and otherwise folds the bytes from 495 with the factor
        /// 397 and XOR.
        /// </summary>
        public override int GetHashCode()
        {
            if (!Allocated)
                return 0;
            else
                return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
        }
        public bool Allocated { get { return RawData != null; } }

        bool RawDataEquals(byte[] value)
        {
            // Equal arrays need equal length and no index whose bytes differ.
            return (RawData.Length == value.Length) && (!RawData.Where((item, index) => item != value[index]).Any());
        }
    }
}
