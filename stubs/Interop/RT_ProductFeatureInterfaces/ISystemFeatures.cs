// Stand-in for the host's interop interface RT_ProductFeatureInterfaces.ISystemFeatures.
namespace RT_ProductFeatureInterfaces
{
    public interface ISystemFeatures
    {
        bool IsSystemLevelDesign();
        bool FPGADesign();
        bool EmbeddedDesign();
        bool ObsoleteButSupportedFileTypes();
        bool OnlyManagedProjects();
        bool Melnotro365();
        bool SmartValues();
        bool HandleLocalFiles();
        bool CommentsBySubjectID();
        bool HarnessDesignAvailable();
        bool VaultOnlyLibraries();
        bool IsConstraintManagerAvailable();
        bool SystemLevelDesignViewOnly();
        bool HarnessDesignViewOnly();
        bool ElectronicsSystemDesignAvailable();
        bool AllowSelfSignedCertificates();
        bool LongPathsSupport();
        bool ElectronicsSystemDesignViewOnly();
        bool DesignReuse20();
        bool GetManageMissingFiles();
        bool ForceSignin();
        bool MBAUseOpenCascade();
        bool PriorityChineseSignin();
        bool MelnotroLiveSignin();
        string ClientCode();
        bool Multithreading();
        bool AdvancedViaFencing();
    }
}
