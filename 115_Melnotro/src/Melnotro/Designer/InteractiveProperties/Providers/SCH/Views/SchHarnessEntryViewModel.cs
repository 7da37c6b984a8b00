/*
 * Exposes a schematic harness entry to the property editor by forwarding each property to the
 * base-class data-object store through GetDataObjectPropertyValue and SetDataObjectPropertyValue
 * under a fixed string key. Every settable property has the same shape. A per-property flag drops
 * a nested write to that property while one is running, the value is written to the store, and
 * then a change notification is raised for that property name. HarnessType is the one property
 * that crosses a wrapper boundary: reads wrap the stored object or fall back to a no-type entry,
 * and writes unwrap it. GetPropertyPossibleValues supplies the selectable list, which starts with
 * that same no-type entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;
using InteractiveProperties.Providers.SCH.Views.Properties;


namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
	[WarmUp]
    public class SchHarnessEntryViewModel : SchGraphicalObjectViewModel, ISchPrimitiveWithHarnessType
    {

        /// <summary>
        /// Builds a new one-element list on each call, naming only the harness-type behavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> { typeof(SchHarnessTypeBehavior) };
        }
        /// <summary>
        /// Only Name and HarnessType get SpecialSymbolConverter.Default. The match is an exact,
        /// case-sensitive string comparison, so every other name, including a differently cased
        /// "name", gets null.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == "Name" || propertyName == "HarnessType")
            {
                return SpecialSymbolConverter.Default;
            }
            return null;
        }
				/// <summary>
				/// For HarnessType, the list puts the no-type entry first, followed by the harness
				/// types of the first data object only; every other property goes to the base
				/// class. Example: if the first data object lists harness types A and B, the result
				/// is [no type, A, B]. With null or empty DataObjects, or null HarnessTypes, the
				/// result is just [no type].
				/// </summary>
				public override IEnumerable<Object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case "HarnessType":
                    List<SchHarnessTypeWrapper> possibleHarnessTypes = new List<SchHarnessTypeWrapper>();
                    possibleHarnessTypes.Add(new SchHarnessTypeWrapper(Resources.NoHarnessTypeText));
                    // The null-conditional operator covers a null DataObjects and FirstOrDefault
                    // covers an empty one; harness types on the second and later selected objects
                    // are not read.
                    SchHarnessEntryDataObject data = DataObjects?.FirstOrDefault();
                    if (data?.HarnessTypes != null)
                    {
                        possibleHarnessTypes.AddRange(data.HarnessTypes);
                    }
                    return possibleHarnessTypes;
            }
            return base.GetPropertyPossibleValues(prop);
        }
				/// <summary>
				/// Supplies the placeholder for an unset HarnessType; GetHarnessType returns it for
				/// a null stored value, and each call creates a fresh wrapper from the same
				/// resource text.
				/// </summary>
				protected override object GetEmptySelectionForExternalListProperty(string propertyName)
        {
            if (propertyName == "HarnessType")
            {
                return new SchHarnessTypeWrapper(Resources.NoHarnessTypeText);
            }
            return base.GetEmptySelectionForExternalListProperty(propertyName);
        }
        /// <summary>
		/// This property is required to work around the lack of support for generics in MEF.
		/// </summary>
		[ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchHarnessEntryDataObject);

        /// <summary>
		/// This property is required to work around the lack of support for generics in MEF.
		/// </summary>
		[ViewGeneratorIgnore]
        public IEnumerable<SchHarnessEntryDataObject> DataObjects
        {
            // Cast is lazy: a null store yields null, and an element that is not a
            // SchHarnessEntryDataObject throws InvalidCastException only when the sequence is
            // enumerated.
            get
            {
                return DataObjectsInternal?.Cast<SchHarnessEntryDataObject>();
            }
            set
            {
                // Assigning a value equal to the current one stores nothing and raises no
                // notification.
                if (DataObjectsInternal == value)
                    return;
                DataObjectsInternal = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
		/// Provides a handy displayname for the object(s) whose data is being viewed. Used extensively in the View
		/// that comes out of here to provides section titling etc. This simply returns the display name of the
		/// objects that this instance is associated with.
		/// This property is required to work around the lack of support for generics in MEF.
		/// </summary>
		[ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Harness Entry";


        /// <summary>
        /// Re-entrancy guard for the Name setter: while a write is in progress, a nested write to
        /// Name, for example from a handler reacting to the notification raised in SetName, returns
        /// without doing anything.
        /// </summary>
        private bool supressName = false;
		[EditorAvailable(TObjectAttribute.eHarnessEntryName)]
        public string Name
        {
            get
            {
                return GetName();
            }
            set
            {
                if (supressName)
                    return;
                // The finally block clears the guard even when SetName throws; without it, one
                // failed write would make Name ignore every later assignment.
                try
                {
                    supressName = true;
                    SetName(value);
                }
                finally
                {
                    supressName = false;
                }
            }
        }

        private string GetName()
        {
            if (DataObjectsInternal == null)
                return default(string);

            // A reference cast: a stored null comes back as null, while a non-string value throws
            // InvalidCastException.
            return (string)GetDataObjectPropertyValue("Name");
        }

        private void SetName(string newValue)
        {
            // The store is written before the notification, so listeners that re-read Name see the
            // new value.
            SetDataObjectPropertyValue("Name", newValue);
            OnPropertyChanged("Name");
        }


        /// <summary>
        /// Same guard pattern as Name, applied to the position value.
        /// </summary>
        private bool supressDistanceFromTop = false;
		[DisplayName("Position")]
        public int DistanceFromTop
        {
            get
            {
                return GetDistanceFromTop();
            }
            set
            {
                if (supressDistanceFromTop)
                    return;
                try
                {
                    supressDistanceFromTop = true;
                    SetDistanceFromTop(value);
                }
                finally
                {
                    supressDistanceFromTop = false;
                }
            }
        }

        private int GetDistanceFromTop()
        {
            if (DataObjectsInternal == null)
                return default(int);

            // An unboxing cast: a null stored value throws NullReferenceException and any boxed
            // type other than int throws InvalidCastException, even though an absent collection
            // above simply yields 0.
            return (int)GetDataObjectPropertyValue("DistanceFromTop");
        }

        private void SetDistanceFromTop(int newValue)
        {
            SetDataObjectPropertyValue("DistanceFromTop", newValue);
            OnPropertyChanged("DistanceFromTop");
        }


        private bool supressHarnessType = false;
		public IBaseWrapper HarnessType
        {
            get
            {
                return GetHarnessType();
            }
            set
            {
                if (supressHarnessType)
                    return;
                try
                {
                    supressHarnessType = true;
                    SetHarnessType(value);
                }
                finally
                {
                    supressHarnessType = false;
                }
            }
        }

        /// <summary>
        /// Unlike the other getters, this one reads the store without first checking
        /// DataObjectsInternal for null. A null stored value is replaced by the no-type
        /// placeholder, so the editor shows that entry instead of a blank; any other value is
        /// wrapped as a harness type.
        /// </summary>
        private IBaseWrapper GetHarnessType()
        {
            object nativeObject = GetDataObjectPropertyValue("HarnessType");
            if (nativeObject == null)
                return GetEmptySelectionForExternalListProperty("HarnessType") as IBaseWrapper;
            return WrapExternalObject(nativeObject, BaseWrapperType.eSchHarnessType);
        }

        private void SetHarnessType(IBaseWrapper newValue)
        {
            // The store receives the wrapped object, not the wrapper; a null newValue stores null.
            SetDataObjectPropertyValue("HarnessType", newValue?.WrappedObject);
            OnPropertyChanged("HarnessType");
        }


        /// <summary>
        /// Same guard pattern, protecting HarnessTypeInferred from nested writes during its own
        /// write.
        /// </summary>
        private bool supressHarnessTypeInferred = false;
		public bool HarnessTypeInferred
        {
            get
            {
                return GetHarnessTypeInferred();
            }
            set
            {
                if (supressHarnessTypeInferred)
                    return;
                try
                {
                    supressHarnessTypeInferred = true;
                    SetHarnessTypeInferred(value);
                }
                finally
                {
                    supressHarnessTypeInferred = false;
                }
            }
        }

        private bool GetHarnessTypeInferred()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            // Unboxing to bool: a null or non-bool stored value throws rather than returning
            // false.
            return (bool)GetDataObjectPropertyValue("HarnessTypeInferred");
        }

        private void SetHarnessTypeInferred(bool newValue)
        {
            SetDataObjectPropertyValue("HarnessTypeInferred", newValue);
            OnPropertyChanged("HarnessTypeInferred");
        }


        /// <summary>
        /// Same guard pattern as the other settable properties, for the text style.
        /// </summary>
        private bool supressTextStyle = false;
		[DisplayName("Text Style")]
        public TBusTextStyle TextStyle
        {
            get
            {
                return GetTextStyle();
            }
            set
            {
                if (supressTextStyle)
                    return;
                try
                {
                    supressTextStyle = true;
                    SetTextStyle(value);
                }
                finally
                {
                    supressTextStyle = false;
                }
            }
        }

        private TBusTextStyle GetTextStyle()
        {
            if (DataObjectsInternal == null)
                return default(TBusTextStyle);

            // Unboxing to TBusTextStyle requires the store to hold exactly that type under this
            // key.
            return (TBusTextStyle)GetDataObjectPropertyValue("TextStyle");
        }

        private void SetTextStyle(TBusTextStyle newValue)
        {
            SetDataObjectPropertyValue("TextStyle", newValue);
            OnPropertyChanged("TextStyle");
        }


        /// <summary>
        /// Read-only: there is no setter, so Font has no guard flag and no write path in this
        /// class.
        /// </summary>
        [DisplayName("Text Font")]
        public SchFontWrapper Font
        {
            get
            {
                return GetFont();
            }
        }

        private SchFontWrapper GetFont()
        {
            if (DataObjectsInternal == null)
                return default(SchFontWrapper);

            // A reference cast; a stored null is returned as null, the same as when there are no
            // data objects.
            return (SchFontWrapper)GetDataObjectPropertyValue("Font");
        }

        /// <summary>
        /// Same guard pattern as the other settable properties.
        /// </summary>
        private bool supressLocked = false;
		public bool Locked
        {
            get
            {
                return GetLocked();
            }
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

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            // Unboxing to bool: a null stored value throws here, unlike the null-collection case,
            // which returns false.
            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

    }
}
