/*
 * View model that exposes the editable properties of the selected schematic text labels to the
 * property view. Each property getter reads a value by name through GetDataObjectPropertyValue.
 * Each setter writes through SetDataObjectPropertyValue and then raises PropertyChanged. The
 * selected objects live in DataObjectsInternal on the base class, and DataObjects is a typed view
 * of it; while that is null, getters return null, false or the type's default instead of querying.
 * SpecialStrings offers the first object's strings in sorted order, and Text and Url are given
 * SpecialSymbolConverter as their postprocess converter.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;

[WarmUp]
public class SchLabelViewModel : SchGraphicalObjectViewModel
{
        /// <summary>
        /// A new list holding only SchLocationBehavior is built on every call, so callers can't
        /// change a shared list.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type> { typeof(SchLocationBehavior) };
    
        /// <summary>
        /// Reentrancy flags, one per settable property. Each is true only while its own Set call
        /// runs, so a nested assignment to the same property during that write is dropped. Each is
        /// cleared in a finally block, so an exception from the write does not leave the property
        /// stuck and ignoring later edits.
        /// </summary>
        private bool supressX;
        private bool supressY;
        private bool supressRotation;
        private bool supressLocked;
        private bool supressJustification;
        private bool supressIsMirrored;
        private bool supressText;
        private bool supressUrl;
        
        /// <summary>
        /// Only the first data object is consulted, so with several labels selected the strings of
        /// the others are not included.
        /// </summary>
        public IEnumerable<string> SpecialStrings
        {
            get
            {
                // Returns null both when no collection is set and when it is empty, so callers
                // must handle null rather than an empty sequence.
                if (DataObjects == null)
                    return null;
        
                if (!DataObjects.Any())
                    return null;
        
                var specialStrings = DataObjects.First().SpecialStrings;
                // OrderBy is deferred, so the sort runs again each time the result is enumerated.
                if (specialStrings != null && specialStrings.Any())
                    return specialStrings.OrderBy(x => x, new global::InteractiveProperties.Providers.SCH.Views.Extensions.AlphanumericComparator(true));
                
                // Reached when the list is null or empty; it is passed back unsorted, keeping null
                // as null.
                return specialStrings;
            }
        }

        /// <summary>
        /// The cases use nameof, so renaming Text or Url keeps them matched. Every other property
        /// gets null, meaning no converter.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Text):
                case nameof(Url):
                    return SpecialSymbolConverter.Default;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Overridden to true for labels; the base class reads this flag.
        /// </summary>
        protected override bool NeedsReloadAfterSpecialStringForm => true;

#region Generated ViewModel members

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchLabelDataObject);

        // collection of data objects of the type SchLabelDataObject
        [ViewGeneratorIgnore]
        public IEnumerable<SchLabelDataObject> DataObjects
        {
            // Cast is lazy: an element that is not a SchLabelDataObject throws
            // InvalidCastException only when the result is enumerated, not here.
            get => DataObjectsInternal?.Cast<SchLabelDataObject>();
        
            set
            {
                // Assigning the same collection instance again raises no PropertyChanged.
                if (DataObjectsInternal != value)
                {
                    DataObjectsInternal = value;
                    OnPropertyChanged(nameof(DataObjects));
                }
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Text";

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => "Text";
        
        /// <summary>
        /// The converter is named by a string literal here, so renaming that converter class would
        /// not update this attribute.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]       
        [HiddenWhenPlacing]       
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                // Set while SetX runs, so a reentrant write of X returns at once instead of
                // recursing.
                if (supressX)
                    return;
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

        [ConverterType("SchLengthValueConverter")]       
        [HiddenWhenPlacing]       
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (supressY)
                    return;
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

        public TRotationBy90 Rotation
        {
            get => GetRotation();
            set
            {
                if (supressRotation)
                    return;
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

        public bool Locked
        {
            get => GetLocked();
            set
            {
                if (supressLocked)
                    return;
                try
                {
                    supressLocked = true;
                    SetLocked(value);
                }
                finally
                {
                    supressLocked = false;
                }
            }
        }

        public TextJustification Justification
        {
            get => GetJustification();
            set
            {
                if (supressJustification)
                    return;
                try
                {
                    supressJustification = true;
                    SetJustification(value);
                }
                finally
                {
                    supressJustification = false;
                }
            }
        }

        [DisplayName("Mirror")]
        public bool IsMirrored
        {
            get => GetIsMirrored();
            set
            {
                if (supressIsMirrored)
                    return;
                try
                {
                    supressIsMirrored = true;
                    SetIsMirrored(value);
                }
                finally
                {
                    supressIsMirrored = false;
                }
            }
        }

        [EditorAvailable(TObjectAttribute.otStringText)]
        public string Text
        {
            get => GetText();
            set
            {
                if (supressText)
                    return;
                try
                {
                    supressText = true;
                    SetText(value);
                }
                finally
                {
                    supressText = false;
                }
            }
        }

        /// <summary>
        /// Read-only: there is no setter and no suppress flag, so the font can't be replaced
        /// through this property.
        /// </summary>
        public SchFontWrapper Font
        {
            get => GetFont();
        }

        [EditorAvailable(TObjectAttribute.otTextDataURL)]
        public string Url
        {
            get => GetUrl();
            set
            {
                if (supressUrl)
                    return;
                try
                {
                    supressUrl = true;
                    SetUrl(value);
                }
                finally
                {
                    supressUrl = false;
                }
            }
        }

        /// <summary>
        /// The stored value is unboxed to int and then converted to SmartNumericValue&lt;int&gt;.
        /// For example, a boxed 100 becomes the int 100 and then a SmartNumericValue&lt;int&gt; of
        /// 100. The value must be a boxed int, or the unboxing throws.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        }

        /// <summary>
        /// The write comes before the notification, so listeners that read X on PropertyChanged
        /// already see the new value.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        private TRotationBy90 GetRotation()
        {
            // With no data objects the getter returns the enum's default instead of calling the
            // base lookup.
            if (DataObjectsInternal == null)
                return default(TRotationBy90);
            return (TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private bool GetLocked()
        {
            // With no data objects the getter returns false instead of calling the base lookup, so
            // "no selection" looks the same as "unlocked".
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        private TextJustification GetJustification()
        {
            if (DataObjectsInternal == null)
                return default(TextJustification);
            return (TextJustification)GetDataObjectPropertyValue(nameof(Justification));
        }

        private void SetJustification(TextJustification newValue)
        {
            SetDataObjectPropertyValue(nameof(Justification), newValue);
            OnPropertyChanged(nameof(Justification));
        }

        private bool GetIsMirrored()
        {
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue(nameof(IsMirrored));
        }

        private void SetIsMirrored(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsMirrored), newValue);
            OnPropertyChanged(nameof(IsMirrored));
        }

        private string GetText()
        {
            if (DataObjectsInternal == null)
                return null;
            // A plain reference cast, so a null stored value comes back as null.
            return (string)GetDataObjectPropertyValue(nameof(Text));
        }

        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Text), newValue);
            OnPropertyChanged(nameof(Text));
        }

        /// <summary>
        /// There is no matching SetFont, because Font exposes only a getter.
        /// </summary>
        private SchFontWrapper GetFont()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SchFontWrapper)GetDataObjectPropertyValue(nameof(Font));
        }

        private string GetUrl()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue(nameof(Url));
        }

        /// <summary>
        /// Any special-symbol handling is left to SpecialSymbolConverter, which
        /// GetPostprocessValueConverter returns for Url.
        /// </summary>
        private void SetUrl(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Url), newValue);
            OnPropertyChanged(nameof(Url));
        }

#endregion
}
