#nullable enable
using Melnotro.Data.Dimensional;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.Integrations.Board;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views
{
    /// <summary>
    /// Property-panel view model for a board stack. Each editable property forwards to the shared
    /// data-object store by its property name and raises change notification under that same name.
    /// Every getter yields the type's default while no data objects are attached.
    /// </summary>
    public class Lsm2BoardViewModel : BaseLsmViewModel
    {
        /// <summary>
        /// One re-entry guard per editable property. While a write for that property is in
        /// progress, a nested write to it is dropped, not queued. This stops a change notification
        /// or binding echo from recursing back into the same setter.
        /// </summary>
        private bool supressBranchName;
        private bool supressTemplateId;
        private bool supressSectionName;
        private bool supressStackName;
        private bool supressDescription;
        private bool supressParentLayerId;
        private bool supressLayerId;
        private bool supressMaterialUsage;
        private bool supressIsLeftIntrusionsLinked;
        private bool supressIntrusionLeftTop;
        private bool supressIntrusionLeftBottom;
        private bool supressIsRightIntrusionsLinked;
        private bool supressIntrusionRightTop;
        private bool supressIntrusionRightBottom;
        private bool supressSharedLayers;
        private bool supressRealisticRatio;

        /// <summary>
        /// A new list is built on every call, so callers may change the result without affecting
        /// later calls. Board selections attach only this behavior type.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type>() { typeof(LsmBoardBehavior) };

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(LsmBoardDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<LsmBoardDataObject>? DataObjects
        {
            // The cast is lazy. An element that is not a LsmBoardDataObject throws only when the
            // sequence is enumerated, not here.
            get => DataObjectsInternal?.Cast<LsmBoardDataObject>();
            set
            {
                // This is reference equality. Assigning the same collection instance again raises
                // no notification. An equal but distinct collection is stored and does notify.
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Layer Stack Manager";
        /// <summary> Branch name of root object. </summary>
        /// <remarks> BranchName </remarks>
        public string BranchName {
            // This reads through a string? getter, so it yields null when no data objects are
            // attached, even though the property is declared non-nullable.
            get => GetBranchName();
            set 
            {
                // A nested write during SetBranchName returns silently, so the outer write's value
                // stands.
                if (!supressBranchName)
                {
                    try
                    {
                        // The guard is raised before the store write, because the store write and
                        // the notification are both able to re-enter this setter.
                        supressBranchName = true;
                        SetBranchName(value);
                    }
                    finally
                    {
                        // The guard is cleared in finally so that an exception from the store
                        // write cannot leave BranchName permanently ignoring input.
                        supressBranchName = false;
                    }
                }
            }
        }
        /// <summary> Template id of stack. </summary>
        /// <remarks> TemplateId </remarks>
        public Guid? TemplateId {
            // This is null both when no data objects are attached and when the store holds no
            // template.
            get => GetTemplateId();
            set 
            {
                // The same guard pattern as BranchName: re-entrant writes to TemplateId are
                // discarded.
                if (!supressTemplateId)
                {
                    try
                    {
                        supressTemplateId = true;
                        SetTemplateId(value);
                    }
                    finally
                    {
                        supressTemplateId = false;
                    }
                }
            }
        }
        /// <summary> Section name to which stack belongs. </summary>
        /// <remarks> SectionName </remarks>
        public string SectionName {
            // This is null when no data objects are attached, despite the non-nullable
            // declaration.
            get => GetSectionName();
            set 
            {
                if (!supressSectionName)
                {
                    try
                    {
                        supressSectionName = true;
                        SetSectionName(value);
                    }
                    finally
                    {
                        supressSectionName = false;
                    }
                }
            }
        }
        /// <summary> Name of the current stack. </summary>
        /// <remarks> StackName </remarks>
        public string StackName {
            // This is null when no data objects are attached, despite the non-nullable
            // declaration.
            get => GetStackName();
            set 
            {
                if (!supressStackName)
                {
                    try
                    {
                        supressStackName = true;
                        SetStackName(value);
                    }
                    finally
                    {
                        supressStackName = false;
                    }
                }
            }
        }
        /// <summary> Description of stack. </summary>
        /// <remarks> Description </remarks>
        public string? Description {
            get => GetDescription();
            set 
            {
                if (!supressDescription)
                {
                    try
                    {
                        supressDescription = true;
                        SetDescription(value);
                    }
                    finally
                    {
                        supressDescription = false;
                    }
                }
            }
        }
        /// <summary> Reference to parent layer if stack has parent, otherwise  if root stack. </summary>
        /// <remarks> ParentLayerId </remarks>
        public LayerId? ParentLayerId {
            // Null can mean either that nothing is attached or a root stack. The getter alone
            // cannot tell the two apart.
            get => GetParentLayerId();
            set 
            {
                if (!supressParentLayerId)
                {
                    try
                    {
                        supressParentLayerId = true;
                        SetParentLayerId(value);
                    }
                    finally
                    {
                        supressParentLayerId = false;
                    }
                }
            }
        }
        /// <summary> Reference to associated section layer. </summary>
        /// <remarks> LayerId </remarks>
        public LayerId? LayerId {
            // Null when nothing is attached.
            get => GetLayerId();
            set 
            {
                if (!supressLayerId)
                {
                    try
                    {
                        supressLayerId = true;
                        SetLayerId(value);
                    }
                    finally
                    {
                        supressLayerId = false;
                    }
                }
            }
        }
        /// <summary> Indicates how specific material is used in layer stack. </summary>
        /// <remarks> MaterialUsage </remarks>
        public MaterialUsage MaterialUsage {
            // Falls back to the enum's zero value when nothing is attached.
            get => GetMaterialUsage();
            set 
            {
                if (!supressMaterialUsage)
                {
                    try
                    {
                        supressMaterialUsage = true;
                        SetMaterialUsage(value);
                    }
                    finally
                    {
                        supressMaterialUsage = false;
                    }
                }
            }
        }
        /// <summary> Specifies whether the left side intrusions are linked. </summary>
        /// <remarks> LeftIntrusionsLinked </remarks>
        public bool IsLeftIntrusionsLinked {
            // Returns false when nothing is attached.
            get => GetIsLeftIntrusionsLinked();
            set 
            {
                if (!supressIsLeftIntrusionsLinked)
                {
                    try
                    {
                        supressIsLeftIntrusionsLinked = true;
                        SetIsLeftIntrusionsLinked(value);
                    }
                    finally
                    {
                        supressIsLeftIntrusionsLinked = false;
                    }
                }
            }
        }
        /// <summary> Intrusion value for left side. </summary>
        /// <remarks> IntrusionLeftTop </remarks>
        public LengthValue IntrusionLeftTop {
            // Returns default(LengthValue) when nothing is attached.
            get => GetIntrusionLeftTop();
            set 
            {
                if (!supressIntrusionLeftTop)
                {
                    try
                    {
                        supressIntrusionLeftTop = true;
                        SetIntrusionLeftTop(value);
                    }
                    finally
                    {
                        supressIntrusionLeftTop = false;
                    }
                }
            }
        }
        /// <summary> Intrusion value for left side bottom. </summary>
        /// <remarks> IntrusionLeftBottom </remarks>
        public LengthValue IntrusionLeftBottom {
            get => GetIntrusionLeftBottom();
            set 
            {
                if (!supressIntrusionLeftBottom)
                {
                    try
                    {
                        supressIntrusionLeftBottom = true;
                        SetIntrusionLeftBottom(value);
                    }
                    finally
                    {
                        supressIntrusionLeftBottom = false;
                    }
                }
            }
        }
        /// <summary> Specifies whether the right side intrusions are linked. </summary>
        /// <remarks> RightIntrusionsLinked </remarks>
        public bool IsRightIntrusionsLinked {
            get => GetIsRightIntrusionsLinked();
            set 
            {
                if (!supressIsRightIntrusionsLinked)
                {
                    try
                    {
                        supressIsRightIntrusionsLinked = true;
                        SetIsRightIntrusionsLinked(value);
                    }
                    finally
                    {
                        supressIsRightIntrusionsLinked = false;
                    }
                }
            }
        }
        /// <summary> Intrusion value for right side top. </summary>
        /// <remarks> IntrusionRightTop </remarks>
        public LengthValue IntrusionRightTop {
            get => GetIntrusionRightTop();
            set 
            {
                if (!supressIntrusionRightTop)
                {
                    try
                    {
                        supressIntrusionRightTop = true;
                        SetIntrusionRightTop(value);
                    }
                    finally
                    {
                        supressIntrusionRightTop = false;
                    }
                }
            }
        }
        /// <summary> Intrusion value for right side bottom. </summary>
        /// <remarks> IntrusionRightBottom </remarks>
        public LengthValue IntrusionRightBottom {
            get => GetIntrusionRightBottom();
            set 
            {
                if (!supressIntrusionRightBottom)
                {
                    try
                    {
                        supressIntrusionRightBottom = true;
                        SetIntrusionRightBottom(value);
                    }
                    finally
                    {
                        supressIntrusionRightBottom = false;
                    }
                }
            }
        }
        /// <summary> Matching status for root stack or section. </summary>
        /// <remarks> Indicate whether Stack/Section Match Status can be changed/wizard launched. </remarks>
        public BoardStacksMatchStatus MatchStatus => GetMatchStatus();
        /// <summary> True if stack has a parent stack. </summary>
        /// <remarks> HasParent </remarks>
        public bool HasParent => GetHasParent();
        /// <summary> True if stack is root of a section. </summary>
        /// <remarks> IsRootForSection </remarks>
        public bool IsRootForSection => GetIsRootForSection();
        /// <summary> Source of stack. </summary>
        /// <remarks> StackSource </remarks>
        public SubStackSource StackSource => GetStackSource();
        /// <summary> List of available parent layer. </summary>
        /// <remarks> Items for Parent layer combo box. List can be empty. </remarks>
        public SubStackLayerItem[] AvailableParentLayers => GetAvailableParentLayers();
        /// <summary> List of available layer. </summary>
        /// <remarks> Items for associated section layer combo box. List can be empty. </remarks>
        public SubStackLayerItem[] AvailableLayers => GetAvailableLayers();
        /// <summary> List of available sub-stacks. </summary>
        /// <remarks> Items for external layer composition combo box. List can be empty. </remarks>
        public SubStackItem[] AvailableSubStacks => GetAvailableSubStacks();
        /// <summary> True when section is selected. </summary>
        /// <remarks> IsSectionSelected </remarks>
        public bool IsSectionSelected => GetIsSectionSelected();
        /// <summary> True when stack layer is selected. </summary>
        /// <remarks> Indicates when stack UI should be displayed. </remarks>
        public bool IsStackSelected => GetIsStackSelected();
        /// <summary> Number of shared layers by selected board to use for external layer composition. </summary>
        /// <remarks> SharedLayers </remarks>
        public int SharedLayers {
            // Returns 0 when nothing is attached, which is indistinguishable from a stored count
            // of zero.
            get => GetSharedLayers();
            set 
            {
                if (!supressSharedLayers)
                {
                    try
                    {
                        supressSharedLayers = true;
                        SetSharedLayers(value);
                    }
                    finally
                    {
                        supressSharedLayers = false;
                    }
                }
            }
        }
        /// <summary>
        /// Whether the display uses a realistic ratio. It uses the same guarded write pattern as
        /// the other editable properties.
        /// </summary>
        public bool RealisticRatio {
            get => GetRealisticRatio();
            set 
            {
                if (!supressRealisticRatio)
                {
                    try
                    {
                        supressRealisticRatio = true;
                        SetRealisticRatio(value);
                    }
                    finally
                    {
                        supressRealisticRatio = false;
                    }
                }
            }
        }

        #region LsmBoardDataObject specific members.
        /// <summary> Branch name of root object. </summary>
        /// <remarks> BranchName </remarks>
        private string? GetBranchName()
        {
            // Guards the store lookup. Without data objects there is nothing to read, so the
            // getter returns null instead of querying.
            if (DataObjectsInternal == null) return default(string);
            // The key must match the data object's property name exactly. A renamed property there
            // breaks this lookup, and the compiler does not report it.
            return (string?)this.GetDataObjectPropertyValue("BranchName");
        }
        private void SetBranchName(string? newValue)
        {
            // The store is written first and notification is raised afterward. Listeners that
            // re-read BranchName therefore see the new value.
            this.SetDataObjectPropertyValue("BranchName", newValue);
            OnPropertyChanged("BranchName");
        }
        /// <summary> Template id of stack. </summary>
        /// <remarks> TemplateId </remarks>
        private Guid? GetTemplateId()
        {
            if (DataObjectsInternal == null) return default(Guid?);
            return (Guid?)this.GetDataObjectPropertyValue("TemplateId");
        }
        private void SetTemplateId(Guid? newValue)
        {
            this.SetDataObjectPropertyValue("TemplateId", newValue);
            OnPropertyChanged("TemplateId");
        }
        /// <summary> Section name to which stack belongs. </summary>
        /// <remarks> SectionName </remarks>
        private string? GetSectionName()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string?)this.GetDataObjectPropertyValue("SectionName");
        }
        private void SetSectionName(string? newValue)
        {
            this.SetDataObjectPropertyValue("SectionName", newValue);
            OnPropertyChanged("SectionName");
        }
        /// <summary> Name of the current stack. </summary>
        /// <remarks> StackName </remarks>
        private string? GetStackName()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string?)this.GetDataObjectPropertyValue("StackName");
        }
        private void SetStackName(string? newValue)
        {
            this.SetDataObjectPropertyValue("StackName", newValue);
            OnPropertyChanged("StackName");
        }
        /// <summary> Description of stack. </summary>
        /// <remarks> Description </remarks>
        private string? GetDescription()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string?)this.GetDataObjectPropertyValue("Description");
        }
        private void SetDescription(string? newValue)
        {
            this.SetDataObjectPropertyValue("Description", newValue);
            OnPropertyChanged("Description");
        }
        /// <summary> Reference to parent layer if stack has parent, otherwise  if root stack. </summary>
        /// <remarks> ParentLayerId </remarks>
        private LayerId? GetParentLayerId()
        {
            // The nullable cast accepts a stored null. A stored value of any other type throws
            // InvalidCastException.
            if (DataObjectsInternal == null) return default(LayerId?);
            return (LayerId?)this.GetDataObjectPropertyValue("ParentLayerId");
        }
        private void SetParentLayerId(LayerId? newValue)
        {
            this.SetDataObjectPropertyValue("ParentLayerId", newValue);
            OnPropertyChanged("ParentLayerId");
        }
        /// <summary> Reference to associated section layer. </summary>
        /// <remarks> LayerId </remarks>
        private LayerId? GetLayerId()
        {
            if (DataObjectsInternal == null) return default(LayerId?);
            return (LayerId?)this.GetDataObjectPropertyValue("LayerId");
        }
        private void SetLayerId(LayerId? newValue)
        {
            this.SetDataObjectPropertyValue("LayerId", newValue);
            OnPropertyChanged("LayerId");
        }
        /// <summary> Indicates how specific material is used in layer stack. </summary>
        /// <remarks> MaterialUsage </remarks>
        private MaterialUsage GetMaterialUsage()
        {
            if (DataObjectsInternal == null) return default;
            // Unboxing requires the store to return a boxed MaterialUsage. A null here throws
            // NullReferenceException rather than yielding the default.
            return (MaterialUsage)this.GetDataObjectPropertyValue("MaterialUsage");
        }
        private void SetMaterialUsage(MaterialUsage newValue)
        {
            this.SetDataObjectPropertyValue("MaterialUsage", newValue);
            OnPropertyChanged("MaterialUsage");
        }
        /// <summary> Specifies whether the left side intrusions are linked. </summary>
        /// <remarks> LeftIntrusionsLinked </remarks>
        private bool GetIsLeftIntrusionsLinked()
        {
            if (DataObjectsInternal == null) return default(bool);
            // Unboxing to bool throws NullReferenceException if the store returns null, for
            // example on a mixed or empty selection.
            return (bool)this.GetDataObjectPropertyValue("IsLeftIntrusionsLinked");
        }
        private void SetIsLeftIntrusionsLinked(bool newValue)
        {
            this.SetDataObjectPropertyValue("IsLeftIntrusionsLinked", newValue);
            OnPropertyChanged("IsLeftIntrusionsLinked");
        }
        /// <summary> Intrusion value for left side. </summary>
        /// <remarks> IntrusionLeftTop </remarks>
        private LengthValue GetIntrusionLeftTop()
        {
            if (DataObjectsInternal == null) return default;
            // This cast requires the store to return a LengthValue instance of exactly that type.
            return (LengthValue)this.GetDataObjectPropertyValue("IntrusionLeftTop");
        }
        private void SetIntrusionLeftTop(LengthValue newValue)
        {
            this.SetDataObjectPropertyValue("IntrusionLeftTop", newValue);
            OnPropertyChanged("IntrusionLeftTop");
        }
        /// <summary> Intrusion value for left side bottom. </summary>
        /// <remarks> IntrusionLeftBottom </remarks>
        private LengthValue GetIntrusionLeftBottom()
        {
            if (DataObjectsInternal == null) return default;
            return (LengthValue)this.GetDataObjectPropertyValue("IntrusionLeftBottom");
        }
        private void SetIntrusionLeftBottom(LengthValue newValue)
        {
            this.SetDataObjectPropertyValue("IntrusionLeftBottom", newValue);
            OnPropertyChanged("IntrusionLeftBottom");
        }
        /// <summary> Specifies whether the right side intrusions are linked. </summary>
        /// <remarks> RightIntrusionsLinked </remarks>
        private bool GetIsRightIntrusionsLinked()
        {
            if (DataObjectsInternal == null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("IsRightIntrusionsLinked");
        }
        private void SetIsRightIntrusionsLinked(bool newValue)
        {
            this.SetDataObjectPropertyValue("IsRightIntrusionsLinked", newValue);
            OnPropertyChanged("IsRightIntrusionsLinked");
        }
        /// <summary> Intrusion value for right side top. </summary>
        /// <remarks> IntrusionRightTop </remarks>
        private LengthValue GetIntrusionRightTop()
        {
            if (DataObjectsInternal == null) return default;
            return (LengthValue)this.GetDataObjectPropertyValue("IntrusionRightTop");
        }
        private void SetIntrusionRightTop(LengthValue newValue)
        {
            this.SetDataObjectPropertyValue("IntrusionRightTop", newValue);
            OnPropertyChanged("IntrusionRightTop");
        }
        /// <summary> Intrusion value for right side bottom. </summary>
        /// <remarks> IntrusionRightBottom </remarks>
        private LengthValue GetIntrusionRightBottom()
        {
            if (DataObjectsInternal == null) return default;
            return (LengthValue)this.GetDataObjectPropertyValue("IntrusionRightBottom");
        }
        private void SetIntrusionRightBottom(LengthValue newValue)
        {
            this.SetDataObjectPropertyValue("IntrusionRightBottom", newValue);
            OnPropertyChanged("IntrusionRightBottom");
        }
        /// <summary> Matching status for root stack or section. </summary>
        /// <remarks> Indicate whether Stack/Section Match Status can be changed/wizard launched. </remarks>
        private BoardStacksMatchStatus GetMatchStatus()
        {
            if (DataObjectsInternal == null) return default;
            // A read-only value with no setter, so this class never changes it. It mirrors the
            // store's status.
            return (BoardStacksMatchStatus)this.GetDataObjectPropertyValue("MatchStatus");
        }
        /// <summary> True if stack has a parent stack. </summary>
        /// <remarks> HasParent </remarks>
        private bool GetHasParent()
        {
            if (DataObjectsInternal == null) return default(bool);
            // A stored null throws NullReferenceException on unboxing. The store must always
            // supply a bool here.
            return (bool)this.GetDataObjectPropertyValue("HasParent");
        }
        /// <summary> True if stack is root of a section. </summary>
        /// <remarks> IsRootForSection </remarks>
        private bool GetIsRootForSection()
        {
            if (DataObjectsInternal == null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("IsRootForSection");
        }
        /// <summary> Source of stack. </summary>
        /// <remarks> StackSource </remarks>
        private SubStackSource GetStackSource()
        {
            if (DataObjectsInternal == null) return default;
            return (SubStackSource)this.GetDataObjectPropertyValue("StackSource");
        }
        /// <summary> List of available parent layer. </summary>
        /// <remarks> Items for Parent layer combo box. List can be empty. </remarks>
        private SubStackLayerItem[]? GetAvailableParentLayers()
        {
            if (DataObjectsInternal == null) return default(SubStackLayerItem[]);
            // The nullable array cast passes a stored null through, so an empty list and a missing
            // list both reach the combo box, as empty and as null.
            return (SubStackLayerItem[]?)this.GetDataObjectPropertyValue("AvailableParentLayers");
        }
        /// <summary> List of available layer. </summary>
        /// <remarks> Items for associated section layer combo box. List can be empty. </remarks>
        private SubStackLayerItem[]? GetAvailableLayers()
        {
            if (DataObjectsInternal == null) return default(SubStackLayerItem[]);
            return (SubStackLayerItem[]?)this.GetDataObjectPropertyValue("AvailableLayers");
        }
        /// <summary> List of available sub-stacks. </summary>
        /// <remarks> Items for external layer composition combo box. List can be empty. </remarks>
        private SubStackItem[]? GetAvailableSubStacks()
        {
            if (DataObjectsInternal == null) return default(SubStackItem[]);
            return (SubStackItem[]?)this.GetDataObjectPropertyValue("AvailableSubStacks");
        }
        /// <summary> True when section is selected. </summary>
        /// <remarks> IsSectionSelected </remarks>
        private bool GetIsSectionSelected()
        {
            if (DataObjectsInternal == null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("IsSectionSelected");
        }
        /// <summary> True when stack layer is selected. </summary>
        /// <remarks> Indicates when stack UI should be displayed. </remarks>
        private bool GetIsStackSelected()
        {
            if (DataObjectsInternal == null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("IsStackSelected");
        }
        /// <summary> Number of shared layers by selected board to use for external layer composition. </summary>
        /// <remarks> SharedLayers </remarks>
        private int GetSharedLayers()
        {
            if (DataObjectsInternal == null) return default(int);
            // Unboxing requires a boxed int. A long or another numeric type throws
            // InvalidCastException instead of converting.
            return (int)this.GetDataObjectPropertyValue("SharedLayers");
        }
        private void SetSharedLayers(int newValue)
        {
            // The value goes to the store unchanged. This class enforces no lower or upper bound
            // on the shared layer count.
            this.SetDataObjectPropertyValue("SharedLayers", newValue);
            OnPropertyChanged("SharedLayers");
        }
        private bool GetRealisticRatio()
        {
            if (DataObjectsInternal == null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("RealisticRatio");
        }
        private void SetRealisticRatio(bool newValue)
        {
            // Store write before notification, the same order as the other setters.
            this.SetDataObjectPropertyValue("RealisticRatio", newValue);
            OnPropertyChanged("RealisticRatio");
        }
        #endregion

    }
}
