/*
 * Adapts one via structure feature for the property editor. The constructor caches the feature's
 * material and side, translating the native side enum into the editor's enum, and the editor binds
 * to these cached values. Edit rights come from the parent via data object for each feature type,
 * and every setter returns early unless both the feature and the specific field are editable.
 * Property setters change only the cached value and raise a notification, while SetFeatureSide and
 * SetMaterial pass the change to the parent and leave the cache as it is.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Melnotro.Designer.InteractiveProperties.DataModel;
using RT_PCB;




namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// A wrapper around an <see cref="IPCB_ViaStructureFeature"/> that makes it interact
    /// correctly with the property editor.
    /// </summary>

    public class ViaStructureInterfaceWrapper : BaseExtrernalInterfaceWrapper
    {
        /// <summary>
        /// FeatureSideName reads display text from this table, and the constructor only produces
        /// the three sides listed here.
        /// </summary>
        public static readonly Dictionary<ViaStructureFeatureSide, string> AllViaFeatureSides = new Dictionary<ViaStructureFeatureSide, string>
        {
            { ViaStructureFeatureSide.ViaStructureFeatureSideTop, "Top" },
            { ViaStructureFeatureSide.ViaStructureFeatureSideBottom, "Bottom" },
            { ViaStructureFeatureSide.ViaStructureFeatureSideBoth, "Both" }
        };

        /// <summary>
        /// The same side choices as AllViaFeatureSides, minus Both.
        /// </summary>
        public static readonly Dictionary<ViaStructureFeatureSide, string> SingleViaFeatureSides = new Dictionary<ViaStructureFeatureSide, string>
        {
            { ViaStructureFeatureSide.ViaStructureFeatureSideTop, "Top" },
            { ViaStructureFeatureSide.ViaStructureFeatureSideBottom, "Bottom" }
        };

        private readonly PcbViaDataObject parentDataObject;
        private string material;
        private ViaStructureFeatureSide side;

        /// <summary>
        /// A null or non-feature wrapped object leaves material null and side at Both, because
        /// Feature is then null and the side translation treats null as Both.
        /// </summary>
        public ViaStructureInterfaceWrapper(object wrappedObject, PcbViaDataObject parentDataObject)
            : base(wrappedObject)
        {
            this.parentDataObject = parentDataObject;
            material = Feature?.GetState_Material();
            side = GetViaStructureFeatureSide(Feature?.GetState_Side());
        }

        /// <summary>
        /// Null whenever the wrapped object does not implement the feature interface.
        /// </summary>
        public IPCB_ViaStructureFeature Feature => WrappedObject as IPCB_ViaStructureFeature;

        public TViaStructureFeatureType? FeatureTypeInternal => Feature?.GetState_FeatureType();

        public ViaStructureFeatureType FeatureType => GetViaStructureFeatureType(FeatureTypeInternal);

        /// <summary>
        /// Maps the native feature type to the editor enum; a null type or any value outside the
        /// four listed cases falls through to Capping.
        /// </summary>
        private ViaStructureFeatureType GetViaStructureFeatureType(TViaStructureFeatureType? featureType)
        {
            if (featureType != null)
            {
                switch (featureType)
                {
                    case TViaStructureFeatureType.ViaStructureFeatureTypeTenting:
                        return ViaStructureFeatureType.ViaStructureFeatureTypeTenting;
                    case TViaStructureFeatureType.ViaStructureFeatureTypeCovering:
                        return ViaStructureFeatureType.ViaStructureFeatureTypeCovering;
                    case TViaStructureFeatureType.ViaStructureFeatureTypePlugging:
                        return ViaStructureFeatureType.ViaStructureFeatureTypePlugging;
                    case TViaStructureFeatureType.ViaStructureFeatureTypeFilling:
                        return ViaStructureFeatureType.ViaStructureFeatureTypeFilling;
                }
            }
            return ViaStructureFeatureType.ViaStructureFeatureTypeCapping;
        }

        /// <summary>
        /// Each edit right is delegated to the parent for the native feature type and is false when
        /// there is no parent.
        /// </summary>
        public bool CanEditFeature => parentDataObject?.CanEditFeature(FeatureTypeInternal) ?? false;

        public bool CanEditMaterial => parentDataObject?.CanEditMaterial(FeatureTypeInternal) ?? false;

        public bool CanEditSide => parentDataObject?.CanEditSide(FeatureTypeInternal) ?? false;

        public string FeatureSideName
        {
            get
            {
                // Features that cannot be edited show an empty side name instead of a table entry.
                if (!CanEditFeature)
                {
                    return string.Empty;
                }
                return AllViaFeatureSides[FeatureSide];
            }
        }

        public ViaStructureFeatureSide FeatureSide
        {
            get => side;
            set
            {
                // Ignored when either edit right is missing or the value is unchanged; otherwise
                // only the cached side changes before the notification is raised.
                if (!CanEditSide || !CanEditFeature || side == value)
                {
                    return;
                }

                side = value;

                NotifyPropertyChanged(nameof(FeatureSide), true);
            }
        }

        /// <summary>
        /// Applies the same guards as the FeatureSide setter, then hands the native side value to
        /// the parent's ChangeFeatureSide.
        /// </summary>
        public void SetFeatureSide(ViaStructureFeatureSide value)
        {
            if (!CanEditSide || !CanEditFeature || side == value)
            {
                return;
            }
            parentDataObject.ChangeFeatureSide(GetViaStructureFeatureSideInternal(value));
        }

        /// <summary>
        /// Top and Bottom map directly; null or any other native value becomes Both.
        /// </summary>
        private ViaStructureFeatureSide GetViaStructureFeatureSide(TViaStructureFeatureSide? side)
        {
            if (side != null)
            {
                switch (side)
                {
                    case TViaStructureFeatureSide.ViaStructureFeatureSideTop:
                        return ViaStructureFeatureSide.ViaStructureFeatureSideTop;
                    case TViaStructureFeatureSide.ViaStructureFeatureSideBottom:
                        return ViaStructureFeatureSide.ViaStructureFeatureSideBottom;
                }
            }
            return ViaStructureFeatureSide.ViaStructureFeatureSideBoth;
        }

        /// <summary>
        /// Inverse mapping; any side other than Top or Bottom, including Both, becomes the native
        /// Both.
        /// </summary>
        private TViaStructureFeatureSide GetViaStructureFeatureSideInternal(ViaStructureFeatureSide side)
        {
            switch (side)
            {
                case ViaStructureFeatureSide.ViaStructureFeatureSideTop:
                    return TViaStructureFeatureSide.ViaStructureFeatureSideTop;
                case ViaStructureFeatureSide.ViaStructureFeatureSideBottom:
                    return TViaStructureFeatureSide.ViaStructureFeatureSideBottom;
                default:
                    return TViaStructureFeatureSide.ViaStructureFeatureSideBoth;
            }
        }

        public string Material
        {
            get => material;
            set
            {
                // Uses the same guards as FeatureSide: the cached material changes only when the
                // feature and its material are editable and the text differs, compared by ordinal
                // string equality.
                if (!CanEditMaterial || !CanEditFeature || material == value)
                {
                    return;
                }
                material = value;
                NotifyPropertyChanged(nameof(Material), true);
            }
        }

        public void SetMaterial(string value)
        {
            if (!CanEditMaterial || !CanEditFeature || material == value)
            {
                return;
            }
            // The parent receives the native feature type, which may be null when the wrapped
            // object is not a feature.
            parentDataObject.ChangeFeatureMaterial(FeatureTypeInternal, value);
        }
    }
}
