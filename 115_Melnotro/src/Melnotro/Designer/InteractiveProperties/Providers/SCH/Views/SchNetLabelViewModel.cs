/*
 * Presents schematic net-label properties to a property editor. Each value is read and written
 * through the base class's by-name data-object accessors. Every editable property follows one
 * pattern: the getter returns a fixed default while no data objects are attached, and the setter
 * sets a per-property flag, calls a private Set method that writes the value and raises change
 * notification, then clears the flag in a finally block. The net-name picker sits on top of Text:
 * SelectedNetName keeps a preview value that it reports only when that value is in NetNameList.
 * OnReload refreshes the first object's net names and then resyncs that preview with Text.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Views;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchNetLabelViewModel : SchGraphicalObjectViewModel
    {   
        #region Overridden Members

        /// <summary>
        /// Only the location behavior is attached, and the list is built anew on each call.
        /// </summary>
        public override IEnumerable<System.Type> GetAssociatedBehaviorTypes()
        {
            return new List<System.Type>
            {
                typeof(SchLocationBehavior)
            };
        }
        

        protected override void OnReload()
        {
            // The base reload runs first, so Text and NetNames read current data before the picker
            // is resynced below.
            base.OnReload();

            var data = DataObjects;
            // With no data objects there are no net names to refresh, so the picker is left
            // untouched.
            if (data == null)
                return;

            var obj = data.FirstOrDefault();

            // Only the first selected object's net-name list is reloaded, and NetNameList reads
            // from that list through NetNames.
            obj?.NetNames.Reload();

            // The value equals Text, so the setter only stores it in previewValue and writes
            // nothing back. The picker then shows the current text whenever it is one of the known
            // names.
            SelectedNetName = Text;

            // NetNameList is computed and raises no change events of its own, so it is announced
            // here after the reload.
            OnPropertyChanged(nameof(NetNameList));
        }

        #endregion //OverriddenMembers

        #region MiscProperties

        /// <summary>
        /// Null when no data objects are attached, because NetNames then returns null.
        /// </summary>
        public IEnumerable<string> NetNameList => NetNames?.Items;

        [EditorAvailable(Rt_Schematic.TObjectAttribute.eAttrNetLabelText)]
        public string SelectedNetName 
        {
            // Reports the last value given to the setter only if it is a known net name. Example:
            // with NetNameList {"GND","VCC"}, a preview of "VCC" returns "VCC". A typed "NET1"
            // returns null even though Text has become "NET1".
            get
            {
                if (NetNameList == null)
                    return null;
                // String == is ordinal, so the match is case-sensitive: "gnd" does not select
                // "GND".
                if (NetNameList.Any(n => n==previewValue))
                    return previewValue;
               return null;
                
            }
            set 
            {
                // The preview is stored even for null or unchanged values, so the getter always
                // judges the latest choice.
                previewValue = value;
                // previewValue already equals value here, so this compares the new value with
                // Text. Null never clears Text, and a value equal to Text raises no notifications.
                if (value != null && previewValue != Text) 
                { 
                    Text = value;
                    // SelectedNetName is announced so the picker re-reads its getter against the
                    // updated preview.
                    OnPropertyChanged(nameof(SelectedNetName));
                    OnPropertyChanged(nameof(Text));
                }
            }
        }
        /// <summary>
        /// Holds the value last given to SelectedNetName, whether or not it is in NetNameList.
        /// </summary>
        private string previewValue;

        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            // check if the text contains special string constructors
            if (propertyName == nameof(Text))
                return Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters.SpecialSymbolConverter.Default;
            else
                return null;
        }

        /// <summary>
        /// Indicates whether full view reload is required once the special
        /// string is formed for the field's text.
        /// </summary>
        protected override bool NeedsReloadAfterSpecialStringForm => true;

        #endregion //MiscProperties

        #region GlobalProperties

        /// <summary>
        /// Describes the type of IDataObject associated with this ViewModel.
        /// </summary>
        [ViewGeneratorIgnore]
        public override System.Type DataObjectType
        {
            get { return typeof(SchNetLabelDataObject); }
        }

        /// <summary>
        /// Returns the set of IDataObject items wrapped by this ViewModel, as properly-typed actual objects.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchNetLabelDataObject> DataObjects
        {
            // Cast is lazy: items are converted only when enumerated, and an item that is not a
            // SchNetLabelDataObject throws InvalidCastException at that point.
            get { return DataObjectsInternal?.Cast<SchNetLabelDataObject>(); }
            set
            {
                // This is a reference comparison, so assigning the same collection again raises no
                // notification.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "Net Label"; }
        }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            get { return nameof(Text); }
        }

        #endregion //GlobalProperties

        #region Properties

        [ConverterType("SchLengthValueConverter"),
        HiddenWhenPlacing()]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
            set
            {
                // The flag blocks re-entry: if SetX, or a handler of its change notification,
                // assigns X again, that nested assignment is ignored instead of writing a second
                // time. The finally block clears the flag even when the write throws, so later
                // edits still go through. The other guarded setters below work the same way.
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
        private bool supressX;

        [ConverterType("SchLengthValueConverter"),
        HiddenWhenPlacing()]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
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
        private bool supressY;

        public Rt_Schematic.TRotationBy90 Rotation
        {
            get { return GetRotation(); }
            set
            {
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
        private bool supressRotation;

        public bool Locked
        {
            get { return GetLocked(); }
            set
            {
                if (!supressLocked)
                {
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
        }
        private bool supressLocked;

        [EditorAvailable(Rt_Schematic.TObjectAttribute.eAttrNetLabelText)]
        public string Text
        {
            get { return GetText(); }
            set
            {
                if (!supressText)
                {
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
        }
        private bool supressText;

        public SchFontWrapper Font
        {
            // Font has no setter and no guard, so it changes only through the data object.
            get { return GetFont(); }
        }

        public TextJustification Justification
        {
            get { return GetJustification(); }
            set
            {
                if (!supressJustification)
                {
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
        }
        private bool supressJustification;

        public SchNetLabelNetNames NetNames
        {
            get { return GetNetNames(); }
            set
            {
                if (!supressNetNames)
                {
                    try
                    {
                        supressNetNames = true;
                        SetNetNames(value);
                    }
                    finally
                    {
                        supressNetNames = false;
                    }
                }
            }
        }
        private bool supressNetNames;
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Returns null, not zero, when no data objects are attached.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;

            // The stored value must be a boxed int. It is unboxed to int before conversion to
            // SmartNumericValue<int>, so any other boxed type throws InvalidCastException.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // The value is written first and then announced, so handlers of the notification read
            // the new value.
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

        private Rt_Schematic.TRotationBy90 GetRotation()
        {
            // eRotation0 is shown while no data objects are attached.
            if (DataObjectsInternal == null)
                return Rt_Schematic.TRotationBy90.eRotation0;

            return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(Rt_Schematic.TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        private string GetText()
        {
            if (DataObjectsInternal == null)
                return null;

            return (string)GetDataObjectPropertyValue(nameof(Text));
        }

        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Text), newValue);
            OnPropertyChanged(nameof(Text));
        }

        private SchFontWrapper GetFont()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SchFontWrapper)GetDataObjectPropertyValue(nameof(Font));
        }

        private TextJustification GetJustification()
        {
            // BottomLeft is the fallback justification while no data objects are attached.
            if (DataObjectsInternal == null)
                return TextJustification.BottomLeft;

            return (TextJustification)GetDataObjectPropertyValue(nameof(Justification));
        }

        private void SetJustification(TextJustification newValue)
        {
            SetDataObjectPropertyValue(nameof(Justification), newValue);
            OnPropertyChanged(nameof(Justification));
        }

        private SchNetLabelNetNames GetNetNames()
        {
            // A null here makes NetNameList null and SelectedNetName return null, so the picker is
            // empty.
            if (DataObjectsInternal == null)
                return null;

            return (SchNetLabelNetNames)GetDataObjectPropertyValue(nameof(NetNames));
        }

        private void SetNetNames(SchNetLabelNetNames newValue)
        {
            SetDataObjectPropertyValue(nameof(NetNames), newValue);
            OnPropertyChanged(nameof(NetNames));
        }

        #endregion //Methods
        
        #region Constructors

        public SchNetLabelViewModel()
        {
        }

        #endregion //Constructors
    }
}
