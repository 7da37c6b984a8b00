/*
 * Shows the properties of one or more selected schematic pins in a property editor and writes the
 * user's edits back to those pins. Nearly every property reads through the inherited
 * GetDataObjectPropertyValue and writes through SetDataObjectPropertyValue, then raises its own
 * change notification. A per-property flag stops a setter from running again while its own write
 * is still in progress. The position preview strings and the "defined" flags for pin name and
 * designator are computed on read, and only the dialog-closed commands raise their change
 * notifications. Functions are shown as the intersection across the selection and are edited pin
 * by pin, and the two font wrappers are hooked up again on every data-object change so that their
 * edits reach each pin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using RT_Workspace;
using Melnotro.Controls.Wpf;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Common.Views.Resources;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using InteractiveProperties.Providers.SCH.Views.Properties;
using Rt_Schematic;
using System.Text;
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// Keeps no pin values of its own. Its only state is the lazily created commands, the pending
    /// function text, the re-entry flags and a unit converter; the pin values themselves live in
    /// the data objects held by the base. When no data objects are set, every getter here returns a
    /// fixed default (false, 0, 0.0, null, eNoSymbol, eZeroSize, eRotate0 or the enum's zero value)
    /// without calling the base.
    /// </summary>
    [WarmUp]
    public class SchPinViewModel : SchParametrizedGroupViewModel
    {
        #region Public Members

        #region Constructors

        /// <summary>
        /// Only passes the three services to the base. Commands are built the first time their
        /// properties are read, and the font wrappers are hooked up in OnDataObjectsChanged, so
        /// nothing else needs to be ready at construction.
        /// </summary>
        public SchPinViewModel(
            INavigationSchService navigationSchService,
            ISettingsService settingsService,
            IAnalyticsService analyticsService)
            : base(navigationSchService, settingsService, analyticsService)
        {
        }

        #endregion

        #region Properties

        public bool SchPinImage { get; set; }

        #endregion

        #endregion

        #region Protected Members

        #region Methods

        /// <summary>
        /// Builds a new list on every call, so a caller can change the result without affecting
        /// later calls. The order of the three types is the order in which they are listed here.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(UniqueIdBehavior),
                typeof(Views.SchLocationBehavior),
                typeof(Views.SchPinBehavior)
            };
        }

        /// <summary>
        /// Maps a property name to one of the static lists further down; any name not matched falls
        /// through to the base. When no data objects are set, null is returned before the name is
        /// checked and before the base is asked.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            if (DataObjectsInternal == null)
                return null;

            // Matching uses the exact, case-sensitive property name as a string. If a property is
            // renamed and its case label is not, that property silently gets the base's choices
            // instead of the restricted list.
            switch (prop.Name)
            {
                // Name and designator share one list, so both "Orientation From" editors offer the
                // same two rotations.
                case "Name_CustomPosition_RotationRelative":
                case "Designator_CustomPosition_RotationRelative":
                    return RotationRelativePossibleValues;
                case "Symbol_Inner":
                    return SymbolInnerPossibleValues;
                case "Symbol_InnerEdge":
                    return SymbolInnerEdgePossibleValues;
                case "Symbol_OuterEdge":
                    return SymbolOuterEdgePossibleValues;
                case "Symbol_Outer":
                    return SymbolOuterPossibleValues;
                case "Symbol_LineWidth":
                    return SymbolLineWidthPossibleValues;
            }

            return base.GetPropertyPossibleValues(prop);
        }

        /// <summary>
        /// Runs after the base has switched to the new data objects, so NameCustomFont and
        /// DesignatorCustomFont here return the wrappers of the new selection. The names passed in
        /// are the viewModelPropertyName values that ProcessWrapperPropertyChange later compares
        /// against.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            WrapperInspect(nameof(NameCustomFont), NameCustomFont);
            WrapperInspect(nameof(DesignatorCustomFont), DesignatorCustomFont);
        }

        /// <summary>
        /// Runs before the objects change, while the old wrappers are still current. Each
        /// WrapperInspect call in OnDataObjectsChanged is paired with a removal here under the same
        /// nameof key, so renaming either font property keeps both sides in step.
        /// </summary>
        protected override void OnDataObjectsChanging()
        {
            base.OnDataObjectsChanging();
            RemoveWrapperInspect(nameof(NameCustomFont));
            RemoveWrapperInspect(nameof(DesignatorCustomFont));
        }

        /// <summary>
        /// Sends one changed font-wrapper property to every selected pin. Only the two font
        /// property names are handled; any other viewModelPropertyName falls through and is neither
        /// processed here nor passed to the base.
        /// </summary>
        public override void ProcessWrapperPropertyChange(string viewModelPropertyName, IBaseWrapper wrapper, string wrapperPropertyName)
        {

            if (string.Equals(viewModelPropertyName, nameof(NameCustomFont)) || string.Equals(viewModelPropertyName, nameof(DesignatorCustomFont)))
            {
                // For each pin, SetWrapperFont receives the changed wrapper and wrapper property
                // name, plus that pin's current font and that pin's own setters for font id and
                // text colour. So with three pins selected, the same change is applied three
                // times, each time against a different pin's font.
                foreach (SchPinDataObject item in DataObjects)
                {
                    // Only the two font names pass the check above, so a false value here always
                    // means the designator font.
                    bool isNameFont = viewModelPropertyName.Equals(nameof(NameCustomFont));

                    Action<int> setFontIdAction = isNameFont ? item.SetNameFontId : item.SetDesignatorFontId;

                    Action<uint> setTextColorAction = isNameFont ? item.SetNameTextColor : item.SetDesignatorTextColor;

                    var customFont = isNameFont ? item.NameCustomFont : item.DesignatorCustomFont;

                    SchFontWrapper.SetWrapperFont(wrapperPropertyName, (SchFontWrapper)wrapper, customFont, setTextColorAction, setFontIdAction);
                }
            }
        }
        /// <summary>
        /// The font wrappers raise their notifications before the base reload, so their values are
        /// current before anything else reacts. The null-conditional calls cover the case with no
        /// data objects, where both font getters return null.
        /// </summary>
        protected override void OnReload()
        {
            NameCustomFont?.NotifyPropertiesChanged();
            DesignatorCustomFont?.NotifyPropertiesChanged();
            base.OnReload();
        }

        #endregion

        #endregion


        #region Private Members


        #region Fields

        /// <summary>
        /// Holds the function text the user has typed but not yet added. AddFunction and
        /// ClearNewFunction reset it to an empty string through the NewFunction setter.
        /// </summary>
        private string newFunction;
        /// <summary>
        /// Typed as SimpleCommand rather than ICommand so that the NewFunction setter can call
        /// RaiseCanExecuteChanged on it.
        /// </summary>
        private SimpleCommand addFunctionCommand;
        /// <summary>
        /// These backing fields start out null. Each is filled the first time its command property
        /// is read and is then returned on every later read, so bound controls keep the same
        /// command instance.
        /// </summary>
        private ICommand removeFunctionCommand;
        private ICommand clearNewFunctionCommand;
        private ICommand designatorCustomFontDialogOpened;
        private ICommand designatorCustomPositionDialogOpened;
        private ICommand designatorCustomPositionDialogClosed;
        private ICommand nameCustomFontDialogOpened;
        private ICommand nameCustomPositionDialogOpened;
        private ICommand nameCustomPositionDialogClosed;

        #endregion


        #region Properties

        /// <summary>
        /// Returns the system-font caption when local font settings are off, and the custom font's
        /// own preview otherwise. With no data objects, DesignatorUseLocalFontSettings returns
        /// false, so DesignatorCustomFont is read only when data objects exist.
        /// </summary>
        public string DesignatorCustomFontPreview
        {
            get
            {
                if (!DesignatorUseLocalFontSettings)
                {
                    return Resources.SystemFontText;
                }

                return DesignatorCustomFont.Preview;
            }
        }

        
        /// <summary>
        /// Chooses between three outcomes. If the selection's values are not all defined, it
        /// returns the custom-position caption. If customization is off, it returns the
        /// system-position caption. Otherwise it joins margins, orientation-from and
        /// orientation-to. Example: horizontal 10, vertical 5, eRotate90 and some anchor give
        /// "&lt;MarginText&gt;: &lt;10 converted&gt; | &lt;5 converted&gt;, &lt;eRotate90
        /// caption&gt;, &lt;anchor caption&gt;". The "defined" check comes first so that a mixed
        /// selection never falls through to the system caption.
        /// </summary>
        public string DesignatorCustomizePositionPreview
        {
            get
            {
                if (!DesignatorDefinedValueCustomizePosition)
                {
                    return Resources.CustomPositionText;
                }
                if (!DesignatorCustomizePosition)
                {
                    return Resources.SystemPositionText;
                }

                StringBuilder previewBuilder = new StringBuilder();
                
                // Only the horizontal margin decides whether the margin part appears. With
                // horizontal 0 and vertical 5, the vertical value is not shown and the text starts
                // with the rotation caption. Both margins are converted with schematicConverter
                // into the current MeasurementSystem.
                if (Designator_CustomPosition_HorizontalMargin != 0)
                {
                    previewBuilder.Append($"{Resources.MarginText}: {schematicConverter.Convert(Designator_CustomPosition_HorizontalMargin, MeasurementSystem)} | {schematicConverter.Convert(Designator_CustomPosition_VerticalMargin, MeasurementSystem)}");
                }
                
                // The separator is appended only after a margin part, so a zero horizontal margin
                // leaves no leading comma.
                if (previewBuilder.Length > 0)
                {
                    previewBuilder.Append(", ");
                }
                
                previewBuilder.Append(ViewEnumerations.GetCaptionSchRotationBy90(Designator_CustomPosition_RotationRelative));
                
                // The anchor caption is always preceded by a comma, because the rotation caption
                // before it is never left out.
                previewBuilder.Append($", {ViewEnumerations.GetCaptionSchPinTextRotationAnchor(Designator_CustomPosition_RotationAnchor)}");

                return previewBuilder.ToString();
            }
        }
        
        /// <summary>
        /// Decides whether the designator position can be shown as one value, using
        /// IsPropertyValueDefined for each property. If the switch is defined and off, the four
        /// detail values are not consulted and the result is true. If the switch is defined and on,
        /// all four must also be defined. If the switch itself is not defined, the chain below
        /// returns false.
        /// </summary>
        public bool DesignatorDefinedValueCustomizePosition
        {
            get
            {
                if (!DesignatorCustomizePosition && IsPropertyValueDefined(nameof(DesignatorCustomizePosition)))
                {
                    return true;
                }

                return IsPropertyValueDefined(nameof(DesignatorCustomizePosition))
                       && IsPropertyValueDefined(nameof(Designator_CustomPosition_HorizontalMargin))
                       && IsPropertyValueDefined(nameof(Designator_CustomPosition_VerticalMargin))
                       && IsPropertyValueDefined(nameof(Designator_CustomPosition_RotationRelative))
                       && IsPropertyValueDefined(nameof(Designator_CustomPosition_RotationAnchor));
            }
        }

        /// <summary>
        /// Switches DesignatorUseLocalFontSettings on for the selection when the designator font
        /// dialog opens; the command parameter is ignored. As a result, DesignatorCustomFontPreview
        /// shows the font preview rather than the system caption from then on.
        /// </summary>
        public ICommand DesignatorCustomFontDialogOpened
        {
            get
            {
                return designatorCustomFontDialogOpened ?? (designatorCustomFontDialogOpened = new RelayCommand<object>(o =>
                {
                    DesignatorUseLocalFontSettings = true;
                }));
            }
        }
        
        /// <summary>
        /// Switches designator position customization on when its dialog opens. From then on,
        /// DesignatorDefinedValueCustomizePosition depends on all four detail values, not only on
        /// the switch.
        /// </summary>
        public ICommand DesignatorCustomPositionDialogOpened
        {
            get
            {
                return designatorCustomPositionDialogOpened ?? (designatorCustomPositionDialogOpened = new RelayCommand<object>(o =>
                {
                    DesignatorCustomizePosition = true;
                }));
            }
        }
        
        /// <summary>
        /// The derived flag and the preview are computed on read, and no setter in this class
        /// raises their names. After the dialog's edits, this command is the place where both are
        /// raised so that bound views read them again. The flag is raised first because the preview
        /// depends on it.
        /// </summary>
        public ICommand DesignatorCustomPositionDialogClosed
        {
            get
            {
                return designatorCustomPositionDialogClosed ?? (designatorCustomPositionDialogClosed = new RelayCommand<object>(o =>
                {
                    OnPropertyChanged(nameof(DesignatorDefinedValueCustomizePosition));
                    OnPropertyChanged(nameof(DesignatorCustomizePositionPreview));
                }));
            }
        }
        
        /// <summary>
        /// Follows the same rule as the designator preview. With no data objects,
        /// NameUseLocalFontSettings is false, so NameCustomFont is only read when data objects
        /// exist.
        /// </summary>
        public string NameCustomFontPreview
        {
            get
            {
                if (!NameUseLocalFontSettings)
                {
                    return Resources.SystemFontText;
                }

                return NameCustomFont.Preview;
            }
        }
        
        /// <summary>
        /// Switches NameUseLocalFontSettings on when the name font dialog opens; the parameter is
        /// ignored. The command is created once on first read and reused afterwards.
        /// </summary>
        public ICommand NameCustomFontDialogOpened
        {
            get
            {
                return nameCustomFontDialogOpened ?? (nameCustomFontDialogOpened = new RelayCommand<object>(o =>
                {
                    NameUseLocalFontSettings = true;
                }));
            }
        }
        
        /// <summary>
        /// Built the same way as DesignatorCustomizePositionPreview, but from the name fields. The
        /// two previews have separate code, so a change to the format has to be made in both.
        /// </summary>
        public string NameCustomizePositionPreview
        {
            get
            {
                if (!NameDefinedValueCustomizePosition)
                {
                    return Resources.CustomPositionText;
                }

                if (!NameCustomizePosition)
                {
                    return Resources.SystemPositionText;
                }

                StringBuilder previewBuilder = new StringBuilder();
                
                // A horizontal margin of 0 hides the margin part even when the vertical margin is
                // not 0.
                if (Name_CustomPosition_HorizontalMargin != 0)
                {
                    previewBuilder.Append($"{Resources.MarginText}: {schematicConverter.Convert(Name_CustomPosition_HorizontalMargin, MeasurementSystem)} | {schematicConverter.Convert(Name_CustomPosition_VerticalMargin, MeasurementSystem)}");
                }
                
                if (previewBuilder.Length > 0)
                {
                    previewBuilder.Append(", ");
                }
                
                previewBuilder.Append(ViewEnumerations.GetCaptionSchRotationBy90(Name_CustomPosition_RotationRelative));
                
                previewBuilder.Append($", {ViewEnumerations.GetCaptionSchPinTextRotationAnchor(Name_CustomPosition_RotationAnchor)}");
                
                return previewBuilder.ToString();
            }
        }
        
        /// <summary>
        /// Uses the same three-way logic as DesignatorDefinedValueCustomizePosition: defined and
        /// off gives true, defined and on needs all four name values defined, and an undefined
        /// switch gives false.
        /// </summary>
        public bool NameDefinedValueCustomizePosition
        {
            get
            {
                if (!NameCustomizePosition && IsPropertyValueDefined(nameof(NameCustomizePosition)))
                {
                    return true;
                }

                return IsPropertyValueDefined(nameof(NameCustomizePosition))
                       && IsPropertyValueDefined(nameof(Name_CustomPosition_HorizontalMargin))
                       && IsPropertyValueDefined(nameof(Name_CustomPosition_VerticalMargin))
                       && IsPropertyValueDefined(nameof(Name_CustomPosition_RotationRelative))
                       && IsPropertyValueDefined(nameof(Name_CustomPosition_RotationAnchor));
            }
        }
        
        /// <summary>
        /// Switches name position customization on when the dialog opens, so
        /// NameCustomizePositionPreview stops showing the system caption once the dialog is closed.
        /// </summary>
        public ICommand NameCustomPositionDialogOpened
        {
            get
            {
                return nameCustomPositionDialogOpened ?? (nameCustomPositionDialogOpened = new RelayCommand<object>(o =>
                {
                    NameCustomizePosition = true;
                }));
            }
        }
        
        /// <summary>
        /// Raises the name's derived flag and preview after the dialog closes; none of the name
        /// position setters raises these two names.
        /// </summary>
        public ICommand NameCustomPositionDialogClosed
        {
            get
            {
                return nameCustomPositionDialogClosed ?? (nameCustomPositionDialogClosed = new RelayCommand<object>(o =>
                {
                    OnPropertyChanged(nameof(NameDefinedValueCustomizePosition));
                    OnPropertyChanged(nameof(NameCustomizePositionPreview));
                }));
            }
        }
        
        /// <summary>
        /// There is no equality check, so every assignment raises the notification. Re-evaluating
        /// the add command's CanExecute makes adding available as soon as the text is not blank,
        /// and unavailable again once AddFunction or ClearNewFunction empties it.
        /// </summary>
        public string NewFunction
        {
            get
            {
                return newFunction;
            }
            set
            {
                newFunction = value;
                OnPropertyChanged(nameof(NewFunction));
                AddFunctionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// True only when none of the six blocking states holds. This class raises a change for it
        /// only from OnDraggingChanged, so changes to the other five states are not announced from
        /// here.
        /// </summary>
        public bool CanNavigateToObject =>!IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults
                                          && !IsDragging  && !IsEmbeddedProperties && !IsDialogMode;

        /// <summary>
        /// Built on first read with CanAddFunction as its guard, then reused. Because it is the
        /// same instance every time, RaiseCanExecuteChanged called from the NewFunction setter
        /// reaches whatever control is bound to it.
        /// </summary>
        public SimpleCommand AddFunctionCommand
        {
            get
            {
                return addFunctionCommand ?? (addFunctionCommand = new SimpleCommand(AddFunction, CanAddFunction));
            }
        }
        /// <summary>
        /// Has no CanExecute guard, so it can run even when the text is already empty; in that case
        /// it just sets an empty string again.
        /// </summary>
        public ICommand ClearNewFunctionCommand
        {
            get
            {
                return clearNewFunctionCommand ?? (clearNewFunctionCommand = new SimpleCommand(ClearNewFunction));
            }
        }

        /// <summary>
        /// Receives the function text as the command parameter and passes it to RemoveFunction.
        /// </summary>
        public ICommand RemoveFunctionCommand
        {
            get
            {
                return removeFunctionCommand ?? (removeFunctionCommand = new RelayCommand<string>(RemoveFunction));
            }
        }
        #endregion

        #region Methods

        private void AddFunction()
        {
            // Duplicates and blank names are rejected here as well as in CanAddFunction, because
            // the command can be executed without checking CanExecute first. For one pin the new
            // array is assigned through the Functions setter so the write reaches the data object
            // and raises change notification. When several pins are selected, the name is added
            // to each pin's own list, so functions that are not common are kept.
            if (Functions.Contains(NewFunction) || string.IsNullOrWhiteSpace(NewFunction))
            {
                return;
            }

            if (MultiSelectionMode)
            {
                // The lambda returns the pin's own array when the name is already there, so
                // ChangeEachPinsFunctions skips that pin. Otherwise a new array with the name
                // appended is written. Example: pins {A} and {A,B}, whose common set is {A};
                // adding B writes only the first pin, and both pins end up with {A,B}.
                ChangeEachPinsFunctions(functions => functions.Contains(NewFunction) ? functions : functions.Concat(new[] { NewFunction }).ToArray());
            }
            else
            {
                // Functions returns one pin's list here. It is copied into a new list before the
                // name is added, so the array the getter returned is not changed in place.
                var newList = Functions.ToList();
                newList.Add(NewFunction);
                Functions = newList.ToArray();
            }
            // Goes through the setter, so the add command's availability is re-evaluated as well.
            NewFunction = string.Empty;
        }

        /// <summary>
        /// Checks only for blank text. Duplicates are left to AddFunction, so the command stays
        /// enabled for a name that is already present, and running it then does nothing.
        /// </summary>
        private bool CanAddFunction()
        {
            return !string.IsNullOrWhiteSpace(NewFunction);
        }

        /// <summary>
        /// Checks against Functions, which with several pins holds only the common set. A function
        /// that some pins have and others do not cannot be removed through this method.
        /// </summary>
        private void RemoveFunction(string value)
        {
            if (!Functions.Contains(value))
            {
                return;
            }

            if (MultiSelectionMode)
            {
                // Unlike the add lambda, this always returns a new array, so every selected pin is
                // written. List.Remove takes out only the first occurrence, so a pin that lists
                // the same name twice keeps one copy.
                ChangeEachPinsFunctions(functions =>
                {
                    var list = functions.ToList();
                    list.Remove(value);
                    return list.ToArray();
                });
                return;
            }

            // For a single pin, only the first occurrence of a repeated name is removed.
            var newList = Functions.ToList();
            newList.Remove(value);
            Functions = newList.ToArray();
        }

        private void ClearNewFunction()
        {
            NewFunction = string.Empty;
        }

        /// <summary>
        /// With several pins selected, Functions holds only their common functions, so each pin's
        /// own list is changed instead of all of them taking the common one. Nothing is written
        /// where the Functions setter would write nothing.
        /// </summary>
        private void ChangeEachPinsFunctions(Func<string[], string[]> change)
        {
            // When the view model is not editable or holds a schematic block object, nothing is
            // written, but the Functions notification below is still raised. The editor therefore
            // reads the list again and shows it unchanged.
            if (IsEditable && !IsSchematicBlockObject)
            {
                foreach (SchPinDataObject pin in DataObjects)
                {
                    // A pin with a null list is treated as an empty one. A fresh empty array can
                    // never be the same reference as the lambda's result, so such a pin is written
                    // every time.
                    var functions = pin.Functions ?? new string[0];
                    var changed = change(functions);
                    if (changed != functions)
                    {
                        // Writing to the pin directly skips SetDataObjectPropertyValue, so no
                        // notification is raised per pin; the single notification after the loop
                        // covers all pins.
                        pin.Functions = changed;
                    }
                }
            }
            OnPropertyChanged(nameof(Functions));
        }

        /// <summary>
        /// Only CanNavigateToObject is raised here, because dragging is one of the six states it
        /// checks.
        /// </summary>
        protected override void OnDraggingChanged()
        {
            OnPropertyChanged(nameof(CanNavigateToObject));
        }

        /// <summary>
        /// A property name without a case gets null, which means no postprocess converter. Name and
        /// Description share one converter instance, and Designator gets a different one.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            switch (propertyName)
            {
                case "Description":
                case "Name":
                    return SpecialSymbolConverter.Default;
                case "Designator":
                    return BackspaceRemovalValueConverter.WithSpecialSymbolConverter;
            }

            return null;
        }

        #endregion

        #endregion


        #region Schematic Unit Convert

        /// <summary>
        /// One converter per view model. The two position previews use it to turn margins into text
        /// in the current MeasurementSystem.
        /// </summary>
        readonly SchematicUnitValueConverter schematicConverter = new SchematicUnitValueConverter();

        #endregion Schematic Unit Convert


        #region Possible Values

        /// <summary>
        /// Static and shared by every instance. GetPropertyPossibleValues returns these list
        /// objects themselves, not copies, in the order written. They are typed List&lt;object&gt;
        /// because a list of an enum type cannot be returned as IEnumerable&lt;object&gt;; variance
        /// does not apply to value types.
        /// </summary>
        private static readonly List<object> RotationRelativePossibleValues = new List<object>
        {
            Rt_Schematic.TRotationBy90.eRotate0,
            Rt_Schematic.TRotationBy90.eRotate90
        };

        /// <summary>
        /// The choices for Symbol_Inner. eNoSymbol comes first in each of the four symbol lists and
        /// is also what the symbol getters return when no data objects are set.
        /// </summary>
        private static readonly List<object> SymbolInnerPossibleValues = new List<object>
        {
            Rt_Schematic.TIeeeSymbol.eNoSymbol,
            Rt_Schematic.TIeeeSymbol.ePostPonedOutput,
            Rt_Schematic.TIeeeSymbol.eOpenCollector,
            Rt_Schematic.TIeeeSymbol.eHiz,
            Rt_Schematic.TIeeeSymbol.eHighCurrent,
            Rt_Schematic.TIeeeSymbol.ePulse,
            Rt_Schematic.TIeeeSymbol.eSchmitt,
            Rt_Schematic.TIeeeSymbol.eOpenCollectorPullUp,
            Rt_Schematic.TIeeeSymbol.eOpenEmitter,
            Rt_Schematic.TIeeeSymbol.eOpenEmitterPullUp,
            Rt_Schematic.TIeeeSymbol.eShiftLeft,
            Rt_Schematic.TIeeeSymbol.eOpenCircuitOutput,
            Rt_Schematic.TIeeeSymbol.eInternalPullUp,
            Rt_Schematic.TIeeeSymbol.eInternalPullDown
        };

        /// <summary>
        /// Symbol_InnerEdge offers only no symbol or the clock symbol.
        /// </summary>
        private static readonly List<object> SymbolInnerEdgePossibleValues = new List<object>
        {
            Rt_Schematic.TIeeeSymbol.eNoSymbol,
            Rt_Schematic.TIeeeSymbol.eClock
        };

        /// <summary>
        /// The choices offered for Symbol_OuterEdge, starting with eNoSymbol.
        /// </summary>
        private static readonly List<object> SymbolOuterEdgePossibleValues = new List<object>
        {
            Rt_Schematic.TIeeeSymbol.eNoSymbol,
            Rt_Schematic.TIeeeSymbol.eDot,
            Rt_Schematic.TIeeeSymbol.eActiveLowInput,
            Rt_Schematic.TIeeeSymbol.eActiveLowOutput
        };

        /// <summary>
        /// The choices offered for Symbol_Outer, starting with eNoSymbol.
        /// </summary>
        private static readonly List<object> SymbolOuterPossibleValues = new List<object>
        {
            Rt_Schematic.TIeeeSymbol.eNoSymbol,
            Rt_Schematic.TIeeeSymbol.eRightLeftSignalFlow,
            Rt_Schematic.TIeeeSymbol.eAnalogSignalIn,
            Rt_Schematic.TIeeeSymbol.eNotLogicConnection,
            Rt_Schematic.TIeeeSymbol.eDigitalSignalIn,
            Rt_Schematic.TIeeeSymbol.eLeftRightSignalFlow,
            Rt_Schematic.TIeeeSymbol.eBidirectionalSignalFlow
        };

        /// <summary>
        /// The line width offers two sizes. eZeroSize is also what GetSymbol_LineWidth returns when
        /// no data objects are set.
        /// </summary>
        private static readonly List<object> SymbolLineWidthPossibleValues = new List<object>
        {
            Rt_Schematic.TSize.eZeroSize,
            Rt_Schematic.TSize.eSmall
        };

        #endregion Possible Values


        #region Componet Properties

        /// <summary>
        /// The setter writes the array through the base to all selected objects. The getter returns
        /// the common set worked out in GetFunctions. AddFunction and RemoveFunction use this
        /// setter only for a single pin and write pin by pin otherwise.
        /// </summary>
        [DisplayName("Functions")]
        public string[] Functions
        {
            get
            {
                return GetFunctions();
            }
            set
            {
                // Re-entry guard: if the write or its notification leads back into this setter,
                // the nested call is dropped instead of writing again. Every settable property
                // below repeats this pattern with its own flag.
                if (!supressFunctions)
                {
                    try
                    {
                        supressFunctions = true;
                        SetFunctions(value);
                    }
                    finally
                    {
                        // The flag is reset in a finally block, so an exception thrown by the
                        // write does not leave the property ignoring every later edit.
                        supressFunctions = false;
                    }
                }
            }
        }
        private bool supressFunctions;
        /// <summary>
        /// The write comes before the notification, so listeners that read Functions again see the
        /// new value.
        /// </summary>
        private void SetFunctions(System.String[] newValue)
        {
            SetDataObjectPropertyValue("Functions", newValue);
            OnPropertyChanged("Functions");
        }
        private System.String[] GetFunctions()
        {
            // Null when no data objects are set. With zero or one object, Count() is at most 1 and
            // the base value is returned as it is.
            if (DataObjectsInternal == null)
                return null;
            if (DataObjectsInternal.Count() <= 1)
                return (System.String[])GetDataObjectPropertyValue("Functions");
            //For multiple objects, show functions, which are common
            SchPinDataObject smallestFunctionsCountObject = DataObjects.FirstOrDefault();
            // First pass over the pins. If any pin has no functions, the common set is empty, and
            // the base value is returned as soon as that pin is found. Otherwise the loop keeps
            // the pin with the fewest functions. Each pin's list is checked for null before its
            // length is compared, so the compared arrays are never null.
            foreach (SchPinDataObject pin in DataObjects)
            {
                if (pin.Functions == null || pin.Functions.Length == 0)
                {
                    return (System.String[])GetDataObjectPropertyValue("Functions");
                }

                if (pin.Functions.Length < smallestFunctionsCountObject.Functions.Length)
                {
                    smallestFunctionsCountObject = pin;
                }
            }

            // A fallback to the base value for when no first pin was found.
            if (smallestFunctionsCountObject == null)
            {
                return (System.String[])GetDataObjectPropertyValue("Functions");
            }


            // Starting from the smallest list keeps the set as small as possible before
            // intersecting. Example: pins {CLK,EN}, {CLK,RST,EN} and {EN}. The third pin is the
            // smallest, so the set starts as {EN}, and both intersections keep EN, giving [EN].
            HashSet<string> frequencyHashSet = new HashSet<string>(smallestFunctionsCountObject.Functions);
            foreach (SchPinDataObject pin in DataObjects)
            {
                if (pin != smallestFunctionsCountObject)
                {
                    frequencyHashSet.IntersectWith(pin.Functions);
                }
            }
            // Duplicate names within a pin collapse into one entry. The order of the result
            // follows the HashSet, not any pin's list.
            return frequencyHashSet.ToArray();
        }
        [ViewGeneratorIgnore()]
        public override Type DataObjectType => typeof(SchPinDataObject);

        /// <summary>
        /// A typed view over the base's DataObjectsInternal. The getter casts lazily, so an element
        /// that is not a SchPinDataObject throws only when it is reached during enumeration. The
        /// setter ignores assignment of the same reference, so assigning the current collection
        /// again raises no notification.
        /// </summary>
        [ViewGeneratorIgnore()]
        public IEnumerable<SchPinDataObject> DataObjects
        {
            get
            {
                var dataObjects = DataObjectsInternal;
                if (dataObjects == null)
                    return null;

                return dataObjects.Cast<SchPinDataObject>();
            }
            set
            {
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }
        [ViewGeneratorIgnore()]
        public override string DataObjectTypeDisplayName => "Pin";
        /// <summary>
        /// nameof keeps the default focus tied to the Name property below, even if it is renamed.
        /// </summary>
        [ViewGeneratorIgnore()]
        public override string DefaultFocusedPropertyName => nameof(Name);
        /// <summary>
        /// The pin name as text. GetPostprocessValueConverter gives it the same converter as
        /// Description.
        /// </summary>
        [DisplayName("Display Name")]
        [EditorAvailable(TObject.otPin)]
        public string Name
        {
            get
            {
                return GetName();
            }
            set
            {
                if (!supressName)
                {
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
        }
        private bool supressName;
        private void SetName(System.String newValue)
        {
            SetDataObjectPropertyValue("Name", newValue);
            OnPropertyChanged("Name");
        }
        private System.String GetName()
        {
            if (DataObjectsInternal == null)
                return null;
            return (System.String)GetDataObjectPropertyValue("Name");
        }

        /// <summary>
        /// The getter unboxes the base value, so the base must return a boxed Boolean for this
        /// name; a null or another type would throw. With no data objects, false is returned
        /// without calling the base.
        /// </summary>
        public bool ShowName
        {
            get
            {
                return GetShowName();
            }
            set
            {
                if (!supressShowName)
                {
                    try
                    {
                        supressShowName = true;
                        SetShowName(value);
                    }
                    finally
                    {
                        supressShowName = false;
                    }
                }
            }
        }
        private bool supressShowName;
        private void SetShowName(System.Boolean newValue)
        {
            SetDataObjectPropertyValue("ShowName", newValue);
            OnPropertyChanged("ShowName");
        }
        private System.Boolean GetShowName()
        {
            if (DataObjectsInternal == null)
                return false;
            return (System.Boolean)GetDataObjectPropertyValue("ShowName");
        }
        /// <summary>
        /// The designator text, which gets its own postprocess converter, different from the one
        /// used for Name and Description.
        /// </summary>
        [EditorAvailable(TObject.otPinDesignator)]
        public string Designator
        {
            get
            {
                return GetDesignator();
            }
            set
            {
                if (!supressDesignator)
                {
                    try
                    {
                        supressDesignator = true;
                        SetDesignator(value);
                    }
                    finally
                    {
                        supressDesignator = false;
                    }
                }
            }
        }
        private bool supressDesignator;
        private void SetDesignator(System.String newValue)
        {
            SetDataObjectPropertyValue("Designator", newValue);
            OnPropertyChanged("Designator");
        }
        private System.String GetDesignator()
        {
            if (DataObjectsInternal == null)
                return null;
            return (System.String)GetDataObjectPropertyValue("Designator");
        }

        /// <summary>
        /// A flag that follows the same read and write path as ShowName; it returns false when no
        /// data objects are set.
        /// </summary>
        public bool ShowDesignator
        {
            get
            {
                return GetShowDesignator();
            }
            set
            {
                if (!supressShowDesignator)
                {
                    try
                    {
                        supressShowDesignator = true;
                        SetShowDesignator(value);
                    }
                    finally
                    {
                        supressShowDesignator = false;
                    }
                }
            }
        }
        private bool supressShowDesignator;
        private void SetShowDesignator(System.Boolean newValue)
        {
            SetDataObjectPropertyValue("ShowDesignator", newValue);
            OnPropertyChanged("ShowDesignator");
        }
        private System.Boolean GetShowDesignator()
        {
            if (DataObjectsInternal == null)
                return false;
            return (System.Boolean)GetDataObjectPropertyValue("ShowDesignator");
        }
        /// <summary>
        /// The pin's electrical type. With no data objects, the getter returns the zero value of
        /// the enum through default.
        /// </summary>
        [DisplayName("Electrical Type")]
        public Rt_Schematic.TPinElectrical Electrical
        {
            get
            {
                return GetElectrical();
            }
            set
            {
                if (!supressElectrical)
                {
                    try
                    {
                        supressElectrical = true;
                        SetElectrical(value);
                    }
                    finally
                    {
                        supressElectrical = false;
                    }
                }
            }
        }
        private bool supressElectrical;
        private void SetElectrical(Rt_Schematic.TPinElectrical newValue)
        {
            SetDataObjectPropertyValue("Electrical", newValue);
            OnPropertyChanged("Electrical");
        }
        private Rt_Schematic.TPinElectrical GetElectrical()
        {
            if (DataObjectsInternal == null)
                return default(Rt_Schematic.TPinElectrical);
            return (Rt_Schematic.TPinElectrical)GetDataObjectPropertyValue("Electrical");
        }
        /// <summary>
        /// The description text, which shares its postprocess converter with Name.
        /// </summary>
        [EditorAvailable(TObject.otPinDescription)]
        public string Description
        {
            get
            {
                return GetDescription();
            }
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
        private bool supressDescription;
        private void SetDescription(System.String newValue)
        {
            SetDataObjectPropertyValue("Description", newValue);
            OnPropertyChanged("Description");
        }
        private System.String GetDescription()
        {
            if (DataObjectsInternal == null)
                return null;
            return (System.String)GetDataObjectPropertyValue("Description");
        }
        /// <summary>
        /// Shown as "Hide" in the editor. With no data objects, the getter returns false.
        /// </summary>
        [DisplayName("Hide")]
        public bool IsHidden
        {
            get
            {
                return GetIsHidden();
            }
            set
            {
                if (!supressIsHidden)
                {
                    try
                    {
                        supressIsHidden = true;
                        SetIsHidden(value);
                    }
                    finally
                    {
                        supressIsHidden = false;
                    }
                }
            }
        }
        private bool supressIsHidden;
        private void SetIsHidden(System.Boolean newValue)
        {
            SetDataObjectPropertyValue("IsHidden", newValue);
            OnPropertyChanged("IsHidden");
        }
        private System.Boolean GetIsHidden()
        {
            if (DataObjectsInternal == null)
                return false;
            return (System.Boolean)GetDataObjectPropertyValue("IsHidden");
        }
        /// <summary>
        /// Shown as "Connect To". With no data objects, the getter returns null.
        /// </summary>
        [DisplayName("Connect To")]
        public string HiddenNetName
        {
            get
            {
                return GetHiddenNetName();
            }
            set
            {
                if (!supressHiddenNetName)
                {
                    try
                    {
                        supressHiddenNetName = true;
                        SetHiddenNetName(value);
                    }
                    finally
                    {
                        supressHiddenNetName = false;
                    }
                }
            }
        }
        private bool supressHiddenNetName;
        private void SetHiddenNetName(System.String newValue)
        {
            SetDataObjectPropertyValue("HiddenNetName", newValue);
            OnPropertyChanged("HiddenNetName");
        }
        private System.String GetHiddenNetName()
        {
            if (DataObjectsInternal == null)
                return null;
            return (System.String)GetDataObjectPropertyValue("HiddenNetName");
        }
        /// <summary>
        /// Shown as "Part Number". With no data objects, the getter returns 0.
        /// </summary>
        [DisplayName("Part Number")]
        public int OwnerPartId
        {
            get
            {
                return GetOwnerPartId();
            }
            set
            {
                if (!supressOwnerPartId)
                {
                    try
                    {
                        supressOwnerPartId = true;
                        SetOwnerPartId(value);
                    }
                    finally
                    {
                        supressOwnerPartId = false;
                    }
                }
            }
        }
        private bool supressOwnerPartId;
        private void SetOwnerPartId(System.Int32 newValue)
        {
            SetDataObjectPropertyValue("OwnerPartId", newValue);
            OnPropertyChanged("OwnerPartId");
        }
        private System.Int32 GetOwnerPartId()
        {
            if (DataObjectsInternal == null)
                return 0;
            return (System.Int32)GetDataObjectPropertyValue("OwnerPartId");
        }
        /// <summary>
        /// The first of four symbol properties. Each returns eNoSymbol when no data objects are
        /// set, and each is limited to its own list through GetPropertyPossibleValues.
        /// </summary>
        [DisplayName("Inside")]
        public Rt_Schematic.TIeeeSymbol Symbol_Inner
        {
            get
            {
                return GetSymbol_Inner();
            }
            set
            {
                if (!supressSymbol_Inner)
                {
                    try
                    {
                        supressSymbol_Inner = true;
                        SetSymbol_Inner(value);
                    }
                    finally
                    {
                        supressSymbol_Inner = false;
                    }
                }
            }
        }
        private bool supressSymbol_Inner;
        private void SetSymbol_Inner(Rt_Schematic.TIeeeSymbol newValue)
        {
            SetDataObjectPropertyValue("Symbol_Inner", newValue);
            OnPropertyChanged("Symbol_Inner");
        }
        private Rt_Schematic.TIeeeSymbol GetSymbol_Inner()
        {
            if (DataObjectsInternal == null)
                return Rt_Schematic.TIeeeSymbol.eNoSymbol;
            return (Rt_Schematic.TIeeeSymbol)GetDataObjectPropertyValue("Symbol_Inner");
        }
        /// <summary>
        /// The inside-edge symbol, limited to SymbolInnerEdgePossibleValues.
        /// </summary>
        [DisplayName("Inside Edge")]
        public Rt_Schematic.TIeeeSymbol Symbol_InnerEdge
        {
            get
            {
                return GetSymbol_InnerEdge();
            }
            set
            {
                if (!supressSymbol_InnerEdge)
                {
                    try
                    {
                        supressSymbol_InnerEdge = true;
                        SetSymbol_InnerEdge(value);
                    }
                    finally
                    {
                        supressSymbol_InnerEdge = false;
                    }
                }
            }
        }
        private bool supressSymbol_InnerEdge;
        private void SetSymbol_InnerEdge(Rt_Schematic.TIeeeSymbol newValue)
        {
            SetDataObjectPropertyValue("Symbol_InnerEdge", newValue);
            OnPropertyChanged("Symbol_InnerEdge");
        }
        private Rt_Schematic.TIeeeSymbol GetSymbol_InnerEdge()
        {
            if (DataObjectsInternal == null)
                return Rt_Schematic.TIeeeSymbol.eNoSymbol;
            return (Rt_Schematic.TIeeeSymbol)GetDataObjectPropertyValue("Symbol_InnerEdge");
        }
        /// <summary>
        /// The outside-edge symbol, limited to SymbolOuterEdgePossibleValues.
        /// </summary>
        [DisplayName("Outside Edge")]
        public Rt_Schematic.TIeeeSymbol Symbol_OuterEdge
        {
            get
            {
                return GetSymbol_OuterEdge();
            }
            set
            {
                if (!supressSymbol_OuterEdge)
                {
                    try
                    {
                        supressSymbol_OuterEdge = true;
                        SetSymbol_OuterEdge(value);
                    }
                    finally
                    {
                        supressSymbol_OuterEdge = false;
                    }
                }
            }
        }
        private bool supressSymbol_OuterEdge;
        private void SetSymbol_OuterEdge(Rt_Schematic.TIeeeSymbol newValue)
        {
            SetDataObjectPropertyValue("Symbol_OuterEdge", newValue);
            OnPropertyChanged("Symbol_OuterEdge");
        }
        private Rt_Schematic.TIeeeSymbol GetSymbol_OuterEdge()
        {
            if (DataObjectsInternal == null)
                return Rt_Schematic.TIeeeSymbol.eNoSymbol;
            return (Rt_Schematic.TIeeeSymbol)GetDataObjectPropertyValue("Symbol_OuterEdge");
        }
        /// <summary>
        /// The outside symbol, limited to SymbolOuterPossibleValues.
        /// </summary>
        [DisplayName("Outside")]
        public Rt_Schematic.TIeeeSymbol Symbol_Outer
        {
            get
            {
                return GetSymbol_Outer();
            }
            set
            {
                if (!supressSymbol_Outer)
                {
                    try
                    {
                        supressSymbol_Outer = true;
                        SetSymbol_Outer(value);
                    }
                    finally
                    {
                        supressSymbol_Outer = false;
                    }
                }
            }
        }
        private bool supressSymbol_Outer;
        private void SetSymbol_Outer(Rt_Schematic.TIeeeSymbol newValue)
        {
            SetDataObjectPropertyValue("Symbol_Outer", newValue);
            OnPropertyChanged("Symbol_Outer");
        }
        private Rt_Schematic.TIeeeSymbol GetSymbol_Outer()
        {
            if (DataObjectsInternal == null)
                return Rt_Schematic.TIeeeSymbol.eNoSymbol;
            return (Rt_Schematic.TIeeeSymbol)GetDataObjectPropertyValue("Symbol_Outer");
        }
        /// <summary>
        /// The symbol line width, limited to two sizes.
        /// </summary>
        [DisplayName("Line Width")]
        public Rt_Schematic.TSize Symbol_LineWidth
        {
            get
            {
                return GetSymbol_LineWidth();
            }
            set
            {
                if (!supressSymbol_LineWidth)
                {
                    try
                    {
                        supressSymbol_LineWidth = true;
                        SetSymbol_LineWidth(value);
                    }
                    finally
                    {
                        supressSymbol_LineWidth = false;
                    }
                }
            }
        }
        private bool supressSymbol_LineWidth;
        private void SetSymbol_LineWidth(Rt_Schematic.TSize newValue)
        {
            SetDataObjectPropertyValue("Symbol_LineWidth", newValue);
            OnPropertyChanged("Symbol_LineWidth");
        }
        private Rt_Schematic.TSize GetSymbol_LineWidth()
        {
            if (DataObjectsInternal == null)
                return Rt_Schematic.TSize.eZeroSize;
            return (Rt_Schematic.TSize)GetDataObjectPropertyValue("Symbol_LineWidth");
        }
        /// <summary>
        /// The getter unboxes the base value as Int32 and then converts it to
        /// SmartNumericValue&lt;int&gt;. Both casts are needed because a boxed int can only be
        /// unboxed to int itself. With no data objects, null is returned. The setter passes the
        /// SmartNumericValue to the base unchanged.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        [HiddenWhenPlacing()]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> X
        {
            get
            {
                return GetX();
            }
            set
            {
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
        private void SetX(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> newValue)
        {
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> GetX()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32>)(System.Int32)GetDataObjectPropertyValue("X");
        }
        /// <summary>
        /// Uses the same int-to-SmartNumericValue conversion as X and carries the same
        /// HiddenWhenPlacing and converter attributes.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        [HiddenWhenPlacing()]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> Y
        {
            get
            {
                return GetY();
            }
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
        private void SetY(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> GetY()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32>)(System.Int32)GetDataObjectPropertyValue("Y");
        }
        /// <summary>
        /// The pin length, read as an Int32 and converted like X. It is not marked
        /// HiddenWhenPlacing.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> PinLength
        {
            get
            {
                return GetPinLength();
            }
            set
            {
                if (!supressPinLength)
                {
                    try
                    {
                        supressPinLength = true;
                        SetPinLength(value);
                    }
                    finally
                    {
                        supressPinLength = false;
                    }
                }
            }
        }
        private bool supressPinLength;
        private void SetPinLength(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> newValue)
        {
            SetDataObjectPropertyValue("PinLength", newValue);
            OnPropertyChanged("PinLength");
        }
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> GetPinLength()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32>)(System.Int32)GetDataObjectPropertyValue("PinLength");
        }
        /// <summary>
        /// Unlike the two Orientation From properties, Rotation gets no restricted list from
        /// GetPropertyPossibleValues. With no data objects, the getter returns eRotate0.
        /// </summary>
        public Rt_Schematic.TRotationBy90 Rotation
        {
            get
            {
                return GetRotation();
            }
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
        private void SetRotation(Rt_Schematic.TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged("Rotation");
        }
        private Rt_Schematic.TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal == null)
                return Rt_Schematic.TRotationBy90.eRotate0;
            return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue("Rotation");
        }
        /// <summary>
        /// The colour as a UInt32. With no data objects, the getter returns 0.
        /// </summary>
        [PropertyGroup(1)]
        public System.UInt32 Color
        {
            get
            {
                return GetColor();
            }
            set
            {
                if (!supressColor)
                {
                    try
                    {
                        supressColor = true;
                        SetColor(value);
                    }
                    finally
                    {
                        supressColor = false;
                    }
                }
            }
        }
        private bool supressColor;
        private void SetColor(System.UInt32 newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }
        private System.UInt32 GetColor()
        {
            if (DataObjectsInternal == null)
                return 0;
            return (System.UInt32)GetDataObjectPropertyValue("Color");
        }
        /// <summary>
        /// A flag read and written like the other booleans; false when no data objects are set.
        /// </summary>
        public bool Locked
        {
            get
            {
                return GetLocked();
            }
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
        private void SetLocked(System.Boolean newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }
        private System.Boolean GetLocked()
        {
            if (DataObjectsInternal == null)
                return false;
            return (System.Boolean)GetDataObjectPropertyValue("Locked");
        }
        /// <summary>
        /// Raises only its own name. NameDefinedValueCustomizePosition and
        /// NameCustomizePositionPreview are refreshed by NameCustomPositionDialogClosed, and
        /// NameCustomPositionDialogOpened sets this property to true.
        /// </summary>
        [DisplayName("Name Customize Position")]
        public bool NameCustomizePosition
        {
            get
            {
                return GetNameCustomizePosition();
            }
            set
            {
                if (!supressNameCustomizePosition)
                {
                    try
                    {
                        supressNameCustomizePosition = true;
                        SetNameCustomizePosition(value);
                    }
                    finally
                    {
                        supressNameCustomizePosition = false;
                    }
                }
            }
        }
        private bool supressNameCustomizePosition;
        private void SetNameCustomizePosition(System.Boolean newValue)
        {
            SetDataObjectPropertyValue("NameCustomizePosition", newValue);
            OnPropertyChanged("NameCustomizePosition");
        }
        private System.Boolean GetNameCustomizePosition()
        {
            if (DataObjectsInternal == null)
                return false;
            return (System.Boolean)GetDataObjectPropertyValue("NameCustomizePosition");
        }
        /// <summary>
        /// Read by NameCustomizePositionPreview: a value of 0 here hides the whole margin part of
        /// the preview.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> Name_CustomPosition_HorizontalMargin
        {
            get
            {
                return GetName_CustomPosition_HorizontalMargin();
            }
            set
            {
                if (!supressName_CustomPosition_HorizontalMargin)
                {
                    try
                    {
                        supressName_CustomPosition_HorizontalMargin = true;
                        SetName_CustomPosition_HorizontalMargin(value);
                    }
                    finally
                    {
                        supressName_CustomPosition_HorizontalMargin = false;
                    }
                }
            }
        }
        private bool supressName_CustomPosition_HorizontalMargin;
        private void SetName_CustomPosition_HorizontalMargin(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> newValue)
        {
            SetDataObjectPropertyValue("Name_CustomPosition_HorizontalMargin", newValue);
            OnPropertyChanged("Name_CustomPosition_HorizontalMargin");
        }
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> GetName_CustomPosition_HorizontalMargin()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32>)(System.Int32)GetDataObjectPropertyValue("Name_CustomPosition_HorizontalMargin");
        }
        /// <summary>
        /// Appears in the name preview only when the horizontal margin is not 0.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> Name_CustomPosition_VerticalMargin
        {
            get
            {
                return GetName_CustomPosition_VerticalMargin();
            }
            set
            {
                if (!supressName_CustomPosition_VerticalMargin)
                {
                    try
                    {
                        supressName_CustomPosition_VerticalMargin = true;
                        SetName_CustomPosition_VerticalMargin(value);
                    }
                    finally
                    {
                        supressName_CustomPosition_VerticalMargin = false;
                    }
                }
            }
        }
        private bool supressName_CustomPosition_VerticalMargin;
        private void SetName_CustomPosition_VerticalMargin(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> newValue)
        {
            SetDataObjectPropertyValue("Name_CustomPosition_VerticalMargin", newValue);
            OnPropertyChanged("Name_CustomPosition_VerticalMargin");
        }
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> GetName_CustomPosition_VerticalMargin()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32>)(System.Int32)GetDataObjectPropertyValue("Name_CustomPosition_VerticalMargin");
        }
        /// <summary>
        /// GetPropertyPossibleValues offers only eRotate0 and eRotate90 for this property.
        /// </summary>
        [DisplayName("Name Orientation From")]
        public Rt_Schematic.TRotationBy90 Name_CustomPosition_RotationRelative
        {
            get
            {
                return GetName_CustomPosition_RotationRelative();
            }
            set
            {
                if (!supressName_CustomPosition_RotationRelative)
                {
                    try
                    {
                        supressName_CustomPosition_RotationRelative = true;
                        SetName_CustomPosition_RotationRelative(value);
                    }
                    finally
                    {
                        supressName_CustomPosition_RotationRelative = false;
                    }
                }
            }
        }
        private bool supressName_CustomPosition_RotationRelative;
        private void SetName_CustomPosition_RotationRelative(Rt_Schematic.TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Name_CustomPosition_RotationRelative", newValue);
            OnPropertyChanged("Name_CustomPosition_RotationRelative");
        }
        private Rt_Schematic.TRotationBy90 GetName_CustomPosition_RotationRelative()
        {
            if (DataObjectsInternal == null)
                return Rt_Schematic.TRotationBy90.eRotate0;
            return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue("Name_CustomPosition_RotationRelative");
        }
        /// <summary>
        /// With no data objects, the getter returns the enum's zero value.
        /// </summary>
        [DisplayName("Name Orientation To")]
        public Rt_Schematic.TPinTextRotationAnchor Name_CustomPosition_RotationAnchor
        {
            get
            {
                return GetName_CustomPosition_RotationAnchor();
            }
            set
            {
                if (!supressName_CustomPosition_RotationAnchor)
                {
                    try
                    {
                        supressName_CustomPosition_RotationAnchor = true;
                        SetName_CustomPosition_RotationAnchor(value);
                    }
                    finally
                    {
                        supressName_CustomPosition_RotationAnchor = false;
                    }
                }
            }
        }
        private bool supressName_CustomPosition_RotationAnchor;
        private void SetName_CustomPosition_RotationAnchor(Rt_Schematic.TPinTextRotationAnchor newValue)
        {
            SetDataObjectPropertyValue("Name_CustomPosition_RotationAnchor", newValue);
            OnPropertyChanged("Name_CustomPosition_RotationAnchor");
        }
        private Rt_Schematic.TPinTextRotationAnchor GetName_CustomPosition_RotationAnchor()
        {
            if (DataObjectsInternal == null)
                return default(Rt_Schematic.TPinTextRotationAnchor);
            return (Rt_Schematic.TPinTextRotationAnchor)GetDataObjectPropertyValue("Name_CustomPosition_RotationAnchor");
        }
        /// <summary>
        /// Also switched on by NameCustomFontDialogOpened. NameCustomFontPreview reads it to choose
        /// between the system caption and the font preview.
        /// </summary>
        [DisplayName("Name Use Local Font Settings")]
        public bool NameUseLocalFontSettings
        {
            get
            {
                return GetNameUseLocalFontSettings();
            }
            set
            {
                if (!supressNameUseLocalFontSettings)
                {
                    try
                    {
                        supressNameUseLocalFontSettings = true;
                        SetNameUseLocalFontSettings(value);
                    }
                    finally
                    {
                        supressNameUseLocalFontSettings = false;
                    }
                }
            }
        }
        private bool supressNameUseLocalFontSettings;
        private void SetNameUseLocalFontSettings(System.Boolean newValue)
        {
            SetDataObjectPropertyValue("NameUseLocalFontSettings", newValue);
            OnPropertyChanged("NameUseLocalFontSettings");
        }
        private System.Boolean GetNameUseLocalFontSettings()
        {
            if (DataObjectsInternal == null)
                return false;
            return (System.Boolean)GetDataObjectPropertyValue("NameUseLocalFontSettings");
        }
        /// <summary>
        /// Read-only. Edits to the wrapper reach the pins through ProcessWrapperPropertyChange,
        /// after OnDataObjectsChanged has registered the wrapper under this property's name.
        /// </summary>
        [DisplayName("Name Custom Font")]
        public Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchFontWrapper NameCustomFont
        {
            get
            {
                return GetNameCustomFont();
            }
        }

        private SchFontWrapper GetNameCustomFont()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchFontWrapper)GetDataObjectPropertyValue("NameCustomFont");
        }
        /// <summary>
        /// The designator's counterpart to NameCustomizePosition.
        /// DesignatorCustomPositionDialogOpened sets it to true, and the dialog-closed command
        /// refreshes the values derived from it.
        /// </summary>
        [DisplayName("Designator Customize Position")]
        public bool DesignatorCustomizePosition
        {
            get
            {
                return GetDesignatorCustomizePosition();
            }
            set
            {
                if (!supressDesignatorCustomizePosition)
                {
                    try
                    {
                        supressDesignatorCustomizePosition = true;
                        SetDesignatorCustomizePosition(value);
                    }
                    finally
                    {
                        supressDesignatorCustomizePosition = false;
                    }
                }
            }
        }
        private bool supressDesignatorCustomizePosition;
        private void SetDesignatorCustomizePosition(System.Boolean newValue)
        {
            SetDataObjectPropertyValue("DesignatorCustomizePosition", newValue);
            OnPropertyChanged("DesignatorCustomizePosition");
        }
        private System.Boolean GetDesignatorCustomizePosition()
        {
            if (DataObjectsInternal == null)
                return false;
            return (System.Boolean)GetDataObjectPropertyValue("DesignatorCustomizePosition");
        }
        /// <summary>
        /// A value of 0 hides the margin part of DesignatorCustomizePositionPreview.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> Designator_CustomPosition_HorizontalMargin
        {
            get
            {
                return GetDesignator_CustomPosition_HorizontalMargin();
            }
            set
            {
                if (!supressDesignator_CustomPosition_HorizontalMargin)
                {
                    try
                    {
                        supressDesignator_CustomPosition_HorizontalMargin = true;
                        SetDesignator_CustomPosition_HorizontalMargin(value);
                    }
                    finally
                    {
                        supressDesignator_CustomPosition_HorizontalMargin = false;
                    }
                }
            }
        }
        private bool supressDesignator_CustomPosition_HorizontalMargin;
        private void SetDesignator_CustomPosition_HorizontalMargin(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> newValue)
        {
            SetDataObjectPropertyValue("Designator_CustomPosition_HorizontalMargin", newValue);
            OnPropertyChanged("Designator_CustomPosition_HorizontalMargin");
        }
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> GetDesignator_CustomPosition_HorizontalMargin()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32>)(System.Int32)GetDataObjectPropertyValue("Designator_CustomPosition_HorizontalMargin");
        }
        /// <summary>
        /// Appears in the designator preview only when the horizontal margin is not 0.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> Designator_CustomPosition_VerticalMargin
        {
            get
            {
                return GetDesignator_CustomPosition_VerticalMargin();
            }
            set
            {
                if (!supressDesignator_CustomPosition_VerticalMargin)
                {
                    try
                    {
                        supressDesignator_CustomPosition_VerticalMargin = true;
                        SetDesignator_CustomPosition_VerticalMargin(value);
                    }
                    finally
                    {
                        supressDesignator_CustomPosition_VerticalMargin = false;
                    }
                }
            }
        }
        private bool supressDesignator_CustomPosition_VerticalMargin;
        private void SetDesignator_CustomPosition_VerticalMargin(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> newValue)
        {
            SetDataObjectPropertyValue("Designator_CustomPosition_VerticalMargin", newValue);
            OnPropertyChanged("Designator_CustomPosition_VerticalMargin");
        }
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> GetDesignator_CustomPosition_VerticalMargin()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32>)(System.Int32)GetDataObjectPropertyValue("Designator_CustomPosition_VerticalMargin");
        }
        /// <summary>
        /// Limited to eRotate0 and eRotate90 by GetPropertyPossibleValues.
        /// </summary>
        [DisplayName("Designator Orientation From")]
        public Rt_Schematic.TRotationBy90 Designator_CustomPosition_RotationRelative
        {
            get
            {
                return GetDesignator_CustomPosition_RotationRelative();
            }
            set
            {
                if (!supressDesignator_CustomPosition_RotationRelative)
                {
                    try
                    {
                        supressDesignator_CustomPosition_RotationRelative = true;
                        SetDesignator_CustomPosition_RotationRelative(value);
                    }
                    finally
                    {
                        supressDesignator_CustomPosition_RotationRelative = false;
                    }
                }
            }
        }
        private bool supressDesignator_CustomPosition_RotationRelative;
        private void SetDesignator_CustomPosition_RotationRelative(Rt_Schematic.TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Designator_CustomPosition_RotationRelative", newValue);
            OnPropertyChanged("Designator_CustomPosition_RotationRelative");
        }
        private Rt_Schematic.TRotationBy90 GetDesignator_CustomPosition_RotationRelative()
        {
            if (DataObjectsInternal == null)
                return Rt_Schematic.TRotationBy90.eRotate0;
            return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue("Designator_CustomPosition_RotationRelative");
        }
        /// <summary>
        /// With no data objects, the getter returns the enum's zero value.
        /// </summary>
        [DisplayName("Designator Orientation To")]
        public Rt_Schematic.TPinTextRotationAnchor Designator_CustomPosition_RotationAnchor
        {
            get
            {
                return GetDesignator_CustomPosition_RotationAnchor();
            }
            set
            {
                if (!supressDesignator_CustomPosition_RotationAnchor)
                {
                    try
                    {
                        supressDesignator_CustomPosition_RotationAnchor = true;
                        SetDesignator_CustomPosition_RotationAnchor(value);
                    }
                    finally
                    {
                        supressDesignator_CustomPosition_RotationAnchor = false;
                    }
                }
            }
        }
        private bool supressDesignator_CustomPosition_RotationAnchor;
        private void SetDesignator_CustomPosition_RotationAnchor(Rt_Schematic.TPinTextRotationAnchor newValue)
        {
            SetDataObjectPropertyValue("Designator_CustomPosition_RotationAnchor", newValue);
            OnPropertyChanged("Designator_CustomPosition_RotationAnchor");
        }
        private Rt_Schematic.TPinTextRotationAnchor GetDesignator_CustomPosition_RotationAnchor()
        {
            if (DataObjectsInternal == null)
                return default(Rt_Schematic.TPinTextRotationAnchor);
            return (Rt_Schematic.TPinTextRotationAnchor)GetDataObjectPropertyValue("Designator_CustomPosition_RotationAnchor");
        }
        /// <summary>
        /// DesignatorCustomFontDialogOpened sets it to true. DesignatorCustomFontPreview reads it
        /// to choose its text.
        /// </summary>
        [DisplayName("Designator Use Local Font Settings")]
        public bool DesignatorUseLocalFontSettings
        {
            get
            {
                return GetDesignatorUseLocalFontSettings();
            }
            set
            {
                if (!supressDesignatorUseLocalFontSettings)
                {
                    try
                    {
                        supressDesignatorUseLocalFontSettings = true;
                        SetDesignatorUseLocalFontSettings(value);
                    }
                    finally
                    {
                        supressDesignatorUseLocalFontSettings = false;
                    }
                }
            }
        }
        private bool supressDesignatorUseLocalFontSettings;
        private void SetDesignatorUseLocalFontSettings(System.Boolean newValue)
        {
            SetDataObjectPropertyValue("DesignatorUseLocalFontSettings", newValue);
            OnPropertyChanged("DesignatorUseLocalFontSettings");
        }
        private System.Boolean GetDesignatorUseLocalFontSettings()
        {
            if (DataObjectsInternal == null)
                return false;
            return (System.Boolean)GetDataObjectPropertyValue("DesignatorUseLocalFontSettings");
        }
        /// <summary>
        /// Read-only like NameCustomFont. Changes to it flow through ProcessWrapperPropertyChange
        /// and are sent to each pin's designator font.
        /// </summary>
        [DisplayName("Designator Custom Font")]
        public Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchFontWrapper DesignatorCustomFont
        {
            get
            {
                return GetDesignatorCustomFont();
            }
        }

        private SchFontWrapper GetDesignatorCustomFont()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchFontWrapper)GetDataObjectPropertyValue("DesignatorCustomFont");
        }
        /// <summary>
        /// Shown as "Default Value". With no data objects, the getter returns null.
        /// </summary>
        [DisplayName("Default Value")]
        public string DefaultValue
        {
            get
            {
                return GetDefaultValue();
            }
            set
            {
                if (!supressDefaultValue)
                {
                    try
                    {
                        supressDefaultValue = true;
                        SetDefaultValue(value);
                    }
                    finally
                    {
                        supressDefaultValue = false;
                    }
                }
            }
        }
        private bool supressDefaultValue;
        private void SetDefaultValue(System.String newValue)
        {
            SetDataObjectPropertyValue("DefaultValue", newValue);
            OnPropertyChanged("DefaultValue");
        }
        private System.String GetDefaultValue()
        {
            if (DataObjectsInternal == null)
                return null;
            return (System.String)GetDataObjectPropertyValue("DefaultValue");
        }
        /// <summary>
        /// Shown as "Unique Id" and settable like the other text properties.
        /// </summary>
        [DisplayName("Unique Id")]
        public string UniqueId
        {
            get
            {
                return GetUniqueId();
            }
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
        private bool supressUniqueId;
        private void SetUniqueId(System.String newValue)
        {
            SetDataObjectPropertyValue("UniqueId", newValue);
            OnPropertyChanged("UniqueId");
        }
        private System.String GetUniqueId()
        {
            if (DataObjectsInternal == null)
                return null;
            return (System.String)GetDataObjectPropertyValue("UniqueId");
        }
        /// <summary>
        /// Read as an Int32 and converted to SmartNumericValue like PinLength.
        /// </summary>
        [ConverterType(nameof(SchLengthValueConverter))]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> PinPackageLength
        {
            get
            {
                return GetPinPackageLength();
            }
            set
            {
                if (!supressPinPackageLength)
                {
                    try
                    {
                        supressPinPackageLength = true;
                        SetPinPackageLength(value);
                    }
                    finally
                    {
                        supressPinPackageLength = false;
                    }
                }
            }
        }
        private bool supressPinPackageLength;
        private void SetPinPackageLength(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> newValue)
        {
            SetDataObjectPropertyValue("PinPackageLength", newValue);
            OnPropertyChanged("PinPackageLength");
        }
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32> GetPinPackageLength()
        {
            if (DataObjectsInternal == null)
                return null;
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<System.Int32>)(System.Int32)GetDataObjectPropertyValue("PinPackageLength");
        }
        /// <summary>
        /// Read-only, so it has no re-entry flag. With no data objects, the getter returns false.
        /// </summary>
        public bool IsMultiPartComponent
        {
            get
            {
                return GetIsMultiPartComponent();
            }
        }
        private System.Boolean GetIsMultiPartComponent()
        {
            if (DataObjectsInternal == null)
                return false;
            return (System.Boolean)GetDataObjectPropertyValue("IsMultiPartComponent");
        }
        /// <summary>
        /// Read-only. With no data objects, the getter returns 0.
        /// </summary>
        public int ComponentPartCount
        {
            get
            {
                return GetComponentPartCount();
            }
        }
        private System.Int32 GetComponentPartCount()
        {
            if (DataObjectsInternal == null)
                return 0;
            return (System.Int32)GetDataObjectPropertyValue("ComponentPartCount");
        }
        /// <summary>
        /// The getter unboxes a Double from the base. With no data objects, it returns 0.0.
        /// </summary>
        [ConverterType(nameof(SchDelayValueConverter))]
        public double PropagationDelay
        {
            get
            {
                return GetPropagationDelay();
            }
            set
            {
                if (!supressPropagationDelay)
                {
                    try
                    {
                        supressPropagationDelay = true;
                        SetPropagationDelay(value);
                    }
                    finally
                    {
                        supressPropagationDelay = false;
                    }
                }
            }
        }
        private bool supressPropagationDelay;
        private void SetPropagationDelay(System.Double newValue)
        {
            SetDataObjectPropertyValue("PropagationDelay", newValue);
            OnPropertyChanged("PropagationDelay");
        }
        private System.Double GetPropagationDelay()
        {
            if (DataObjectsInternal == null)
                return 0.0;
            return (System.Double)GetDataObjectPropertyValue("PropagationDelay");
        }
        #endregion Componet Properties
    }
}
