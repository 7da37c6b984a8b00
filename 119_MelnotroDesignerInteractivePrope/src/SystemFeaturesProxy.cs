/*
 * Implements ISystemFeatures by capturing the product's system-features object once, at
 * construction, and forwarding every query to it. Each member returns the captured object's answer
 * directly, with no caching, conversion or fallback value, so every call asks the underlying
 * object again. ClientCode is the only member that returns a string; all the others return bool.
 */
using RT_ProductFeatureInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    internal class SystemFeaturesProxy : ISystemFeatures
    {
        /// <summary>
        /// Set only in the constructor; the null-conditional call leaves it null when
        /// ProductFeatures is not set at that moment.
        /// </summary>
        private readonly ISystemFeatures systemFeatures;
        public SystemFeaturesProxy()
        {
            // The global is read only here, so a features object published to the globals later is
            // not seen by this instance.
            systemFeatures = EDP.GlobalVars.ProductFeatures?.GetSystemFeatures();
        }

        public bool IsSystemLevelDesign()
        {
            return systemFeatures.IsSystemLevelDesign();
        }

        public bool VaultOnlyLibraries()
        {
            return systemFeatures.VaultOnlyLibraries();
        }

        public bool FPGADesign()
        {
            return systemFeatures.FPGADesign();
        }

        public bool EmbeddedDesign()
        {
            return systemFeatures.EmbeddedDesign();
        }

        public bool ObsoleteButSupportedFileTypes()
        {
            return systemFeatures.ObsoleteButSupportedFileTypes();
        }

        public bool OnlyManagedProjects()
        {
            return systemFeatures.OnlyManagedProjects();
        }

        public bool Melnotro365()
        {
            return systemFeatures.Melnotro365();
        }

        public bool SmartValues()
        {
            return systemFeatures.SmartValues();
        }

        public bool HandleLocalFiles()
        {
            return systemFeatures.HandleLocalFiles();
        }

        public bool CommentsBySubjectID()
        {
            return systemFeatures.CommentsBySubjectID();
        }

        public bool HarnessDesignAvailable()
        {
            return systemFeatures.HarnessDesignAvailable();
        }

        public bool IsConstraintManagerAvailable()
        {
            return systemFeatures.IsConstraintManagerAvailable();
        }

        public bool SystemLevelDesignViewOnly()
        {
            return systemFeatures.SystemLevelDesignViewOnly();
        }

        public bool HarnessDesignViewOnly()
        {
            return systemFeatures.HarnessDesignViewOnly();
        }

        public bool ElectronicsSystemDesignAvailable()
        {
            return systemFeatures.ElectronicsSystemDesignAvailable();
        }

        public bool AllowSelfSignedCertificates()
        {
            return systemFeatures.AllowSelfSignedCertificates();
        }

        public bool LongPathsSupport()
        {
            return systemFeatures.LongPathsSupport();
        }

        public bool ElectronicsSystemDesignViewOnly()
        {
            return systemFeatures.ElectronicsSystemDesignViewOnly();
        }

        public bool DesignReuse20()
        {
            return systemFeatures.DesignReuse20();
        }

        public bool GetManageMissingFiles()
        {
            return systemFeatures.GetManageMissingFiles();
        }

        public bool ForceSignin()
        {
            return systemFeatures.ForceSignin();
        }

        public bool MBAUseOpenCascade()
        {
            return systemFeatures.MBAUseOpenCascade();
        }

        public bool PriorityChineseSignin()
        {
            return systemFeatures.PriorityChineseSignin();
        }

        public bool MelnotroLiveSignin()
        {
            return systemFeatures.MelnotroLiveSignin();
        }

        /// <summary>
        /// The returned string is passed through exactly as the underlying object gives it.
        /// </summary>
        public string ClientCode()
        {
            return systemFeatures.ClientCode();
        }

        public bool Multithreading()
        {
            return systemFeatures.Multithreading();
        }

        public bool AdvancedViaFencing()
        {
            return systemFeatures.AdvancedViaFencing();
        }
    }
}
