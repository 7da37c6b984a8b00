/*
 * Copies ten system-level feature switches from the product once, at construction, and answers
 * later queries from those copies. Init reads EDP.GlobalVars.ProductFeatures through
 * GetSystemFeatures and throws an AccessViolationException when either is null, so no object
 * exists without the copy. The remaining interface members are not read from the product and
 * return their type's default value.
 */
using System;

namespace Melnotro.Sch.DataModel.Utils
{
    public class SystemFeatures : RT_ProductFeatureInterfaces.ISystemFeatures
    {
        /// <summary>
        /// Ten switches, each written only in Init and then only read by the matching getter.
        /// </summary>
        private bool isSystemLevelDesign;
        private bool fpgaDesign;
        private bool embeddedDesign;
        private bool obsoleteButSupportedFileTypes;
        private bool onlyManagedProjects;
        private bool melnotro365;
        private bool smartValues;
        private bool handleLocalFiles;
        private bool commentsBySubjectID;
        private bool harnessDesignAvailable;

        /// <summary>
        /// Requires EDP.GlobalVars.ProductFeatures to be set, because Init throws otherwise.
        /// </summary>
        public SystemFeatures()
        {
            Init();
        }

        private void Init()
        {
            // Null here covers both a missing ProductFeatures and a null GetSystemFeatures result,
            // and both lead to the throw.
            var features = EDP.GlobalVars.ProductFeatures?.GetSystemFeatures();
            if (features != null)
            {
                isSystemLevelDesign = features.IsSystemLevelDesign();
                fpgaDesign = features.FPGADesign();
                embeddedDesign = features.EmbeddedDesign();
                obsoleteButSupportedFileTypes = features.ObsoleteButSupportedFileTypes();
                onlyManagedProjects = features.OnlyManagedProjects();
                melnotro365 = features.Melnotro365();
                smartValues = features.SmartValues();
                handleLocalFiles = features.HandleLocalFiles();
                commentsBySubjectID = features.CommentsBySubjectID();
                harnessDesignAvailable = features.HarnessDesignAvailable();
            }
            else
            {
                // Thrown before any field is written, so construction either copies all ten values
                // or fails.
                throw new System.AccessViolationException("SystemFeatures initialization failed");
            }
        }

        /// <summary>
        /// Returns the value copied in Init.
        /// </summary>
        public bool IsSystemLevelDesign()
        {
            return isSystemLevelDesign;
        }

        public bool FPGADesign()
        {
            return fpgaDesign;
        }

        public bool EmbeddedDesign()
        {
            return embeddedDesign;
        }

        public bool ObsoleteButSupportedFileTypes()
        {
            return obsoleteButSupportedFileTypes;
        }

        public bool OnlyManagedProjects()
        {
            return onlyManagedProjects;
        }

        public bool Melnotro365()
        {
            return melnotro365;
        }

        public bool SmartValues()
        {
            return smartValues;
        }

        public bool HandleLocalFiles()
        {
            return handleLocalFiles;
        }

        public bool CommentsBySubjectID()
        {
            return commentsBySubjectID;
        }

        public bool HarnessDesignAvailable()
        {
            return harnessDesignAvailable;
        }

        // The switches below are not copied and keep their defaults.
        public bool VaultOnlyLibraries() => default;
        public bool IsConstraintManagerAvailable() => default;
        public bool SystemLevelDesignViewOnly() => default;
        public bool HarnessDesignViewOnly() => default;
        public bool ElectronicsSystemDesignAvailable() => default;
        public bool AllowSelfSignedCertificates() => default;
        public bool LongPathsSupport() => default;
        public bool ElectronicsSystemDesignViewOnly() => default;
        public bool DesignReuse20() => default;
        public bool GetManageMissingFiles() => default;
        public bool ForceSignin() => default;
        public bool MBAUseOpenCascade() => default;
        public bool PriorityChineseSignin() => default;
        public bool MelnotroLiveSignin() => default;
        /// <summary>
        /// The default for string is null, not an empty string, so callers of ClientCode receive
        /// null.
        /// </summary>
        public string ClientCode() => default;
        public bool Multithreading() => default;
        public bool AdvancedViaFencing() => default;
    }
}
