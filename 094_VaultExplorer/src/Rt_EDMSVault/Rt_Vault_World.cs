/*
 * Declares the vault layer's own constants and one set struct. Consts holds the parameter keys
 * that describe a vault connection (identity, service URLs, login and mode), the feature-support
 * names a vault can report, identifiers for the vault kinds, and the option section and key names.
 * Inside namespace Rt_EDMSVault the simple name Consts binds to this class rather than to
 * Rt_EDMS.Consts brought in by using, so members of the other class need a qualified name here.
 * TEDMS_VaultCreateModeSet repeats the one-byte set pattern from Rt_EDMS, with value equality that
 * treats an unset RawData as unequal to everything.
 */
using Basic;
using Rt_EDMS;
using Rt_EDMS.Server;
using Rt_EDMS.Server.ClientsManagement;
using System.Linq;
using System.Runtime.InteropServices;
using System;

namespace Rt_EDMSVault
{
    public class Consts
    {
        // Vault
        public const string cVaultParameter_HRID = "VaultHRID";
        /// <summary>
        /// Together with cVaultParameter_HRID, these descriptor keys all begin with "Vault" and are
        /// distinct from the connection keys below.
        /// </summary>
        public const string cVaultParameter_Name = "VaultName";
        public const string cVaultParameter_VaultGUID = "VaultGUID";
        public const string cVaultParameter_OwnerOrganizationGUID = "VaultOwnerOrganizationGUID";
        public const string cVaultParameter_Description = "VaultDescription";
        public const string cVaultParameter_EventChannel = "VaultEventChannel";

        public const string cMelnotroVaultID = "MelnotroVault";
        /// <summary>
        /// Every cParam_ value is cMelnotroVaultID followed by an underscore and a suffix, which
        /// keeps these keys in their own name range.
        /// </summary>
        public const string cParam_ServiceURL = "MelnotroVault_ServiceURL";
        
        public const string cParam_IDServiceURL = "MelnotroVault_IDServiceURL";
        public const string cParam_DiscoveryServiceURL = "MelnotroVault_DiscoveryServiceURL";
        public const string cParam_AcquisitionServiceURL = "MelnotroVault_AcquisitionServiceURL";
        public const string cParam_SearchServiceURL = "MelnotroVault_SearchServiceURL";
        
        public const string cParam_UsePortalLogin = "MelnotroVault_UsePortalLogin";
        public const string cParam_Username = "MelnotroVault_Username";
        public const string cParam_Password = "MelnotroVault_Password";
        /// <summary>
        /// This is a separate key from cParam_Password, so the plain and the encrypted password are
        /// stored under different names.
        /// </summary>
        public const string cParam_PasswordEncrypted = "MelnotroVault_PasswordEncrypted";

        public const string cParam_VaultMode = "MelnotroVault_Mode";
        public const string cParam_IsHidden = "MelnotroVault_IsHidden";
        public const string cParam_SessionID = "MelnotroVault_SessionID";
        public const string cParam_IsManaged = "MelnotroVault_IsManaged";
        public const string cParam_ReadOnly = "MelnotroVault_ReadOnly";
        public const string cParam_ProductVersion = "MelnotroVault_ProductVersion";

        /// <summary>
        /// Most feature names end in "Support". Several do not, including NewComponentName,
        /// DynamicDataInSearch, OptimizedSearch, PartCatalog2BatchMethods, SoftLocks and
        /// ServerWebReviewGenerationForReleasedSources, so a feature name cannot be built by
        /// appending "Support".
        /// </summary>
        public const string cFeatureSupport_RawSearch = "RawSearchSupport";
        public const string cFeatureSupport_RestSearchSupport = "RestSearchSupport";
        public const string cFeatureRawParamsSearchSupport = "RawParamsSearchSupport";
        public const string cFeatureSupport_HiddenRevision = "HiddenRevisionSupport";
        public const string cFeatureSupport_SystemFolder = "SystemFolderSupport";
        public const string cFeatureSupport_Operations = "OperationsSupport";
        public const string cFeatureSupport_ContentTypesLink = "ContentTypesLinkSupport";
        public const string cFeatureSupport_ItemTypesLink = "ItemTypesLinkSupport";
        public const string cFeatureSupport_Components = "ComponentsSupport";
        public const string cFeatureSupport_PartRequests = "PartRequestsSupport";
        public const string cFeatureSupport_AdvancedSearch = "AdvancedSearchSupport";
        public const string cFeatureSupport_DataSheets = "DataSheetsSupport";
        public const string cFeatureSupport_ExtendedProjectSearch = "ExtendedProjectSearchSupport";
        public const string cFeatureSupport_FolderParentsHierarchy = "FolderParentsHierarchySupport";
        public const string cFeatureSupport_ConvertVCSProjectToManaged = "ConvertVCSProjectToManagedSupport";
        public const string cFeatureSupport_NewComponentName = "NewComponentName";
        public const string cFeatureSupport_HRIDReservation = "HRIDReservationSupport";
        public const string cFeatureSupport_DynamicDataInSearch = "DynamicDataInSearch";
        public const string cFeatureSupport_OptimizedSearch = "OptimizedSearch";
        public const string cFeatureSupport_PartCatalog2BatchMethods = "PartCatalog2BatchMethods";
        public const string cFeatureSupport_Workflow = "WorkflowSupport";
        public const string cFeatureSupport_SolidWorksPCBServices = "SolidWorksPCBServicesSupport";
        public const string cFeatureSupport_Collaboration = "CollaborationSupport";
        public const string cFeatureSupport_ItemParameter = "ItemParameterSupport";
        public const string cFeatureSupport_UnifiedCommentsFeature = "UnifiedCommentsFeatureSupport";
        public const string cFeatureSupport_HierarchicalDelete = "HierarchicalDeleteSupport";
        public const string cFeatureSupport_InvitationSupport = "InvitationSupport";
        public const string cFeatureSupport_SimpleSyncSupport = "SimpleSyncSupport";
        public const string cFeatureSupport_UpdateModelToLatestSupport = "UpdateModelToLatestSupport";
        public const string cFeatureSupport_NoneCategorySupport = "NoneCategorySupport";
        public const string cFeatureSupport_GenerateServiceUrl = "GenerateServiceUrlSupport";
        public const string cFeatureSupport_CheckOperationPermissions = "CheckOperationPermissionsSupport";
        public const string cFeatureSupport_WhereUsedSupport = "WhereUsedSupport";

        public const string cFeatureSupport_DetectExpiredSessions = "DetectExpiredSessionsSupport";

        /// <summary>
        /// The value is longer than the constant name suggests, and it is the full string that is
        /// stored and compared.
        /// </summary>
        public const string cFeatureSupport_ServerWebReviewGeneration = "ServerWebReviewGenerationForReleasedSources";


        public const string cFeatureSupport_DBLibSync = "DBLibSyncSupport";

        public const string cFeatureSupport_SupplyChainCustomSources = "SupplyChainCustomSources";

        public const string cFeatureSupport_DomainSpecificProjectHistory = "DomainSpecificProjectHistory";
        public const string cFeatureSupport_SingleFileProjectHistorySupport = "SingleFileProjectHistorySupport";

        public const string cFeatureSupport_AddProjectExtended = "AddProjectExtendedSupport";

        /// <summary>
        /// Unlike its neighbours, this value follows the underscore-separated style of the
        /// feature-license keys in Rt_EDMS.Consts.
        /// </summary>
        public const string cFeatureSupport_MelnotroAFSWIPSharing = "Melnotro_AFS_WIP_Sharing";

        public const string cFeatureSupport_SoftDelete = "SoftDeleteSupport";
        /// <summary>
        /// This string differs from cMelnotro_AFS_Locks_Soft in Rt_EDMS.Consts, so the two are
        /// separate keys.
        /// </summary>
        public const string cFeatureSupport_SoftLocks = "SoftLocks";

        public const string cFeatureSupport_Comments20Support = "Comments20Support";

        public const string cFeatureSupport_GerberCompareSupport = "GerberCompareSupport";
        public const string cFeatureSupport_VEProjectViewSupport = "VEProjectViewSupport";

        public const string cFeatureSupport_ProjectRenameSupport = "ProjectRenameSupport";

        public const string cFeatureSupport_AdvancedSharingSupport = "AdvancedSharingSupport";
        public const string cFeatureSupport_LightWeightTasksSupport = "LightWeightTasksSupport";
        public const string cFeatureSupport_ShareToOrganisationSupport = "ShareToOrganisationSupport";
        public const string cFeatureSupport_DesignReuseSupport = "DesignReuseSupport";
        public const string cFeatureSupport_LocalChangesCompareSupport = "LocalChangesCompareSupport";
        public const string cFeatureSupport_SearchProjectsInNonSharedFoldersSupport = "SearchProjectsInNonSharedFoldersSupport";
        public const string cFeatureSupport_GeneralTasksSupport = "GeneralTasksSupport";

        // Local Vault
        public const string cLocalVaultID = "LocalVault";

        // EVS Vault
        public const string cEVSVaultID = "EVSVault";

        // Private Vault
        public const string cPrivateVaultID = "PrivateVault";

        // Options
        public const string cOptionsSection_Vaults = "Vaults";
        /// <summary>
        /// Together with cOptionsSection_Vaults, these are section names; the option keys below are
        /// separate names.
        /// </summary>
        public const string cOptionsSection_EDMSPreferences = "Preferences";

        /// <summary>
        /// The value begins with "Append", a word the constant name leaves out.
        /// </summary>
        public const string cOptionRevisionHRIDToReleaseFileName = "AppendRevisionHRIDToReleaseFileName";
        public const string cOptionAutoReleasePath = "AutoReleasePath";
        public const string cOptionAutoConnectContentVault = "AutoConnectContentVault";

        public const string cVaultExplorerLocksGroup = "AD.VaultExplorer.LocksGroup";

        /// <summary>
        /// The embedded quotes around On are part of the text shown to the user.
        /// </summary>
        public const string cNeedLoginToDXPServerMessage = "Please, click \"On\" to connect to this server";

        public const string cConnectionIsLimitedErrorText = "Connection not supported.";

    }


    /// <summary>
    /// Marshals as one byte through Pack = 1 and a one-element ByValArray; RawData stays null until
    /// it is filled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TEDMS_VaultCreateModeSet
    {
        /// <summary>
        /// Builds RawData from the given create modes through SetConverter.
        /// </summary>
        public TEDMS_VaultCreateModeSet(params TEDMS_VaultCreateMode[] values) => RawData = SetConverter<TEDMS_VaultCreateMode>.SetToByteArray(values);

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] RawData;

        /// <summary>
        /// Adopts the wrapper's RawData reference unchanged.
        /// </summary>
        public static implicit operator TEDMS_VaultCreateModeSet(SetWrapper<TEDMS_VaultCreateMode> source) { return new TEDMS_VaultCreateModeSet { RawData = source.RawData }; }

        /// <summary>
        /// Both operators use Equals, so two default instances give false for == and true for !=.
        /// </summary>
        public static bool operator ==(TEDMS_VaultCreateModeSet left, TEDMS_VaultCreateModeSet right) => left.Equals(right);
        public static bool operator !=(TEDMS_VaultCreateModeSet left, TEDMS_VaultCreateModeSet right) => !left.Equals(right);

        /// <summary>
        /// Passing RawData by ref allows SetConverter to put a new array in this field.
        /// </summary>
        public void Set(TEDMS_VaultCreateMode value) => SetConverter<TEDMS_VaultCreateMode>.SetValue(value, ref RawData);

        public TEDMS_VaultCreateMode[] GetValues() => SetConverter<TEDMS_VaultCreateMode>.ByteArrayToSet(RawData);

        /// <summary>
        /// The create mode is cast to byte before the membership test.
        /// </summary>
        public bool ContainsValue(TEDMS_VaultCreateMode value) => SetConverter<TEDMS_VaultCreateMode>.ContainsValue((byte)value, RawData);


        /// <summary>
        /// Returns false for null and for other boxed types, and otherwise uses the typed Equals.
        /// </summary>
        public override bool Equals(object obj) { return (obj != null) && ((obj is TEDMS_VaultCreateModeSet) && Equals((TEDMS_VaultCreateModeSet)obj)); }

        /// <summary>
        /// Requires an array on both sides before any byte comparison.
        /// </summary>
        public bool Equals(TEDMS_VaultCreateModeSet value) { return Allocated && value.Allocated && RawDataEquals(value.RawData); }

        /// <summary>
        /// Returns 0 for an unallocated set; otherwise, for example, {3} gives 495*397 ^ 3 =
        /// 196512, with overflow wrapping under unchecked arithmetic.
        /// </summary>
        public override int GetHashCode()
        {
            if (!Allocated)
                return 0;
            else
                return RawData.Aggregate(495, (current, item) => (current * 397) ^ item);
        }
        /// <summary>
        /// False for a default-constructed set.
        /// </summary>
        public bool Allocated { get { return RawData != null; } }

        bool RawDataEquals(byte[] value)
        {
            // The length test comes first, so indexing into value stays in range.
            return (RawData.Length == value.Length) && (!RawData.Where((item, index) => item != value[index]).Any());
        }
    }


}
