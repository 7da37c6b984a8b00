/*
 * Exposes the schematic data-object properties of the simulation generic component view model as
 * bindable properties. Each getter calls a private Get method that returns the type's default when
 * DataObjectsInternal is null, and otherwise casts the object returned by
 * GetDataObjectPropertyValue for a string key. Each setter passes through its own suppress flag
 * and then calls a private Set method. That method writes with SetDataObjectPropertyValue under
 * the same key and then raises OnPropertyChanged. The string keys must match the property names
 * the data objects answer to, because a mismatch is not caught at compile time.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using global::InteractiveProperties.Providers.SCH.Views.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// ViewModel for Sch's Simulation Generic Component object.
    /// </summary>
    public partial class SchSimulationGenericComponentViewModel
    {
        /// <summary>
        /// Each flag guards one property's setter against re-entry. It is true only while that
        /// property's Set method runs, so a nested set of the same property, for example one
        /// started from the change notification, is dropped instead of recursing.
        /// </summary>
        private bool supressDesignator;
        private bool supressDesignatorVisible;
        private bool supressDesignatorLocked;
        private bool supressComment;
        private bool supressCommentVisible;
        private bool supressCommentLocked;
        private bool supressRotation;
        private bool supressX;
        private bool supressY;
        private bool supressDesignItemId;
        private bool supressDescription;
        private bool supressLevel;
        private bool supressUniqueId;

        /// <inheritdoc/>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchSimulationGenericComponentDataObject);

        /// <summary>
        /// Gets or sets the data objects that are processed by the view model.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchSimulationGenericComponentDataObject> DataObjects
        {
            // Cast is lazy, so an element of another type fails with InvalidCastException only
            // when the sequence is enumerated. A null DataObjectsInternal yields null rather than
            // an empty sequence.
            get => DataObjectsInternal?.Cast<SchSimulationGenericComponentDataObject>();
            set
            {
                // This is a reference comparison. Assigning the same collection instance again
                // raises no notification, while a different collection with equal contents does.
                if (DataObjectsInternal == value)
                {
                    return;
                }
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// Gets the name of the data object type that is processed by the view model
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Simulation Generic Component";

        /// <summary>
        /// Gets the name of the property that is focused by default.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Designator);

        /// <summary>
        /// Gets or sets the <see cref="Designator"/>.
        /// </summary>
        [EditorAvailable(TObjectAttribute.eDesignator)]
        public string Designator
        {
            get => GetDesignator();
            set
            {
                // A set that arrives while a Designator write is still in progress is ignored
                // silently, so the value being written at that moment wins.
                if (!supressDesignator)
                {
                    try
                    {
                        // The flag is raised before the write so that any nested set triggered by
                        // SetDesignator or its notification sees it.
                        supressDesignator = true;
                        SetDesignator(value);
                    }
                    finally
                    {
                        // Clearing in finally keeps an exception from SetDesignator from leaving
                        // Designator permanently ignoring sets.
                        supressDesignator = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="DesignatorVisible"/>.
        /// </summary>
        public bool DesignatorVisible
        {
            get => GetDesignatorVisible();
            set
            {
                // This uses the same re-entry guard as Designator, keyed on its own flag so that
                // guarding one property never blocks another.
                if (!supressDesignatorVisible)
                {
                    try
                    {
                        supressDesignatorVisible = true;
                        SetDesignatorVisible(value);
                    }
                    finally
                    {
                        supressDesignatorVisible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="DesignatorLocked"/>.
        /// </summary>
        public bool DesignatorLocked
        {
            get => GetDesignatorLocked();
            set
            {
                if (!supressDesignatorLocked)
                {
                    try
                    {
                        supressDesignatorLocked = true;
                        SetDesignatorLocked(value);
                    }
                    finally
                    {
                        supressDesignatorLocked = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="Comment"/>.
        /// </summary>
        [EditorAvailable(TObjectAttribute.eComment)]
        public string Comment
        {
            get => GetComment();
            set
            {
                if (!supressComment)
                {
                    try
                    {
                        supressComment = true;
                        SetComment(value);
                    }
                    finally
                    {
                        supressComment = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="CommentVisible"/>.
        /// </summary>
        public bool CommentVisible
        {
            get => GetCommentVisible();
            set
            {
                if (!supressCommentVisible)
                {
                    try
                    {
                        supressCommentVisible = true;
                        SetCommentVisible(value);
                    }
                    finally
                    {
                        supressCommentVisible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="CommentLocked"/>.
        /// </summary>
        public bool CommentLocked
        {
            get => GetCommentLocked();
            set
            {
                if (!supressCommentLocked)
                {
                    try
                    {
                        supressCommentLocked = true;
                        SetCommentLocked(value);
                    }
                    finally
                    {
                        supressCommentLocked = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="Rotation"/>.
        /// </summary>
        public TRotationBy90 Rotation
        {
            get => GetRotation();
            set
            {
                // The guard works as in the other setters, with the value passed through as the
                // TRotationBy90 enum.
                if (!supressRotation)
                {
                    try
                    {
                        supressRotation = true;
                        SetRotation(value);
                    }
                    finally
                    {
                        supressRotation = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="X"/>.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                // The guard pattern is unchanged. The value stays a SmartNumericValue<int> all the
                // way to SetX.
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        supressX = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="Y"/>.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="DesignItemId"/>.
        /// </summary>
        [DisplayName("Design Item ID")]
        public string DesignItemId
        {
            get => GetDesignItemId();
            set
            {
                // The guard pattern is unchanged here as well. ChooseFromLibrary in the other half
                // of the class also raises a DesignItemId notification without going through this
                // setter.
                if (!supressDesignItemId)
                {
                    try
                    {
                        supressDesignItemId = true;
                        SetDesignItemId(value);
                    }
                    finally
                    {
                        supressDesignItemId = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="Description"/>.
        /// </summary>
        [EditorAvailable(TObjectAttribute.eDescription)]
        public string Description
        {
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
        /// <summary>
        /// Gets the value indicating whether the source document associated with DataObjects (ISchLib view model) is a fileless source document.
        /// </summary>
        public bool IsFilelessMode => GetIsFilelessMode();
        /// <summary>
        /// Gets or sets the <see cref="Level"/>.
        /// </summary>
        public ComponentLevel Level
        {
            get => GetLevel();
            set
            {
                if (!supressLevel)
                {
                    try
                    {
                        supressLevel = true;
                        SetLevel(value);
                    }
                    finally
                    {
                        supressLevel = false;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="UniqueId"/>.
        /// </summary>
        [DisplayName("Unique Id")]
        public string UniqueId
        {
            get => GetUniqueId();
            set
            {
                if (!supressUniqueId)
                {
                    try
                    {
                        supressUniqueId = true;
                        SetUniqueId(value);
                    }
                    finally
                    {
                        supressUniqueId = false;
                    }
                }
            }
        }

        /// <summary>
        /// With no data objects the result is null instead of a call into
        /// GetDataObjectPropertyValue. The cast passes through a null result from that call as a
        /// null string.
        /// </summary>
        private string GetDesignator()
        {
            if (DataObjectsInternal is null) return default(string);
            return (string)this.GetDataObjectPropertyValue("Designator");
        }

        /// <summary>
        /// The write happens before the notification, so any handler reading Designator during
        /// PropertyChanged gets the value just stored.
        /// </summary>
        private void SetDesignator(string newValue)
        {
            SetDataObjectPropertyValue("Designator", newValue);
            OnPropertyChanged(nameof(Designator));
        }

        private bool GetDesignatorVisible()
        {
            // The bool unbox requires the data objects to report a boxed bool under this key. A
            // null or differently typed result would throw instead of falling back to false.
            if (DataObjectsInternal is null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("DesignatorVisible");
        }

        private void SetDesignatorVisible(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorVisible", newValue);
            OnPropertyChanged(nameof(DesignatorVisible));
        }

        private bool GetDesignatorLocked()
        {
            if (DataObjectsInternal is null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("DesignatorLocked");
        }

        private void SetDesignatorLocked(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorLocked", newValue);
            OnPropertyChanged(nameof(DesignatorLocked));
        }

        private string GetComment()
        {
            if (DataObjectsInternal is null) return default(string);
            return (string)this.GetDataObjectPropertyValue("Comment");
        }

        private void SetComment(string newValue)
        {
            SetDataObjectPropertyValue("Comment", newValue);
            OnPropertyChanged(nameof(Comment));
        }

        private bool GetCommentVisible()
        {
            if (DataObjectsInternal is null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("CommentVisible");
        }

        private void SetCommentVisible(bool newValue)
        {
            SetDataObjectPropertyValue("CommentVisible", newValue);
            OnPropertyChanged(nameof(CommentVisible));
        }

        private bool GetCommentLocked()
        {
            if (DataObjectsInternal is null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("CommentLocked");
        }

        private void SetCommentLocked(bool newValue)
        {
            SetDataObjectPropertyValue("CommentLocked", newValue);
            OnPropertyChanged(nameof(CommentLocked));
        }

        /// <summary>
        /// The unbox to TRotationBy90 requires the stored object to be that enum boxed.
        /// </summary>
        private TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal is null) return default(TRotationBy90);
            return (TRotationBy90)this.GetDataObjectPropertyValue("Rotation");
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        /// <summary>
        /// The stored object is unboxed to int and then converted implicitly to
        /// SmartNumericValue&lt;int&gt;. A boxed value of another numeric type, such as a long,
        /// throws InvalidCastException here rather than being widened.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal is null) return default(SmartNumericValue<int>);
            return (int)this.GetDataObjectPropertyValue("X");
        }

        /// <summary>
        /// The whole SmartNumericValue&lt;int&gt; is handed on boxed, not its int. The receiving
        /// side therefore has to accept that type for the "X" key, even though the getter reads
        /// back a plain int.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged(nameof(X));
        }

        /// <summary>
        /// Y reads the same way as X: it is unboxed to int and converted, with the same exact-type
        /// requirement.
        /// </summary>
        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal is null) return default(SmartNumericValue<int>);
            return (int)this.GetDataObjectPropertyValue("Y");
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged(nameof(Y));
        }

        private string GetDesignItemId()
        {
            if (DataObjectsInternal is null) return default(string);
            return (string)this.GetDataObjectPropertyValue("DesignItemId");
        }

        private void SetDesignItemId(string newValue)
        {
            SetDataObjectPropertyValue("DesignItemId", newValue);
            OnPropertyChanged(nameof(DesignItemId));
        }

        private string GetDescription()
        {
            if (DataObjectsInternal is null) return default(string);
            return (string)this.GetDataObjectPropertyValue("Description");
        }

        private void SetDescription(string newValue)
        {
            SetDataObjectPropertyValue("Description", newValue);
            OnPropertyChanged(nameof(Description));
        }

        /// <summary>
        /// IsFilelessMode has no setter, no suppress flag and no notification from this half of the
        /// class. Its value is re-read on every access, and it reads false when there are no data
        /// objects.
        /// </summary>
        private bool GetIsFilelessMode()
        {
            if (DataObjectsInternal is null) return default(bool);
            return (bool)this.GetDataObjectPropertyValue("IsFilelessMode");
        }

        /// <summary>
        /// Level is unboxed to the ComponentLevel enum, which requires the data objects to return
        /// exactly that boxed type.
        /// </summary>
        private ComponentLevel GetLevel()
        {
            if (DataObjectsInternal is null) return default(ComponentLevel);
            return (ComponentLevel)this.GetDataObjectPropertyValue("Level");
        }

        private void SetLevel(ComponentLevel newValue)
        {
            SetDataObjectPropertyValue("Level", newValue);
            OnPropertyChanged(nameof(Level));
        }

        /// <summary>
        /// UniqueId follows the string pattern: null with no data objects, otherwise the reported
        /// value cast to string.
        /// </summary>
        private string GetUniqueId()
        {
            if (DataObjectsInternal is null) return default(string);
            return (string)this.GetDataObjectPropertyValue("UniqueId");
        }

        private void SetUniqueId(string newValue)
        {
            SetDataObjectPropertyValue("UniqueId", newValue);
            OnPropertyChanged(nameof(UniqueId));
        }
    }
}
