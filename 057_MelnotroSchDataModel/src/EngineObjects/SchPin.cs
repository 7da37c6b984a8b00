/*
 * Holds a schematic pin by wrapping a SchDataPin and exposing its state through get/set pairs,
 * most of which forward straight to the data object returned by DataObject. The only instance
 * state kept on the wrapper itself is the width and the virtual-parameter helper. Geometry
 * operations such as rotation, mirroring, swapping and the bounding rectangle update location and
 * orientation together, and rotation also turns the objects the pin contains. The name and the
 * designator each have a position mode and a font mode; the custom getters fall back to defaults
 * unless the matching mode is Custom, and the parameter import reads each mode before the custom
 * values that depend on it. The swap-id part and part-pin values share one stored string split on
 * a separator, and the alternate pin function methods are gated by a feature flag cached once for
 * all pins.
 */
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Harness;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.AlternatePinFunctions;
using Melnotro.Sch.DataModel.EngineObjects.VirtualParameters;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Basic;
using RT_ProductFeatureInterfaces;
using RT_SchDataModel;
using RT_SafeInterfaceList;
using RT_Workspace;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using Consts = Rt_Schematic.Consts;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Engine-side pin object; it adds parameter import, hashing, find/replace text, swap-id
    /// handling and save-time helper parameters on top of the parametrized group base, and reports
    /// itself as eSchPin.
    /// </summary>
    public class SchPin : SchParametrizedGroup, ISch_Pin, ISchPin, ISchVirtualParametersContainer
    {
        /// <summary>
        /// Text between the part half and the part-pin half of the combined swap-id string.
        /// ParseSwapIdPartAndSwapIdPartPin and ConcatSwapIdPartAndSwapIdPartPin use the same
        /// literal text, so any change has to be made in all three places.
        /// </summary>
        private const string SwapIdPartInfoSeparator = "|&|";
        /// <summary>
        /// Joins the designator and the name in the find/replace text. GetState_TextForFindReplace
        /// writes it and SetState_TextForFindReplace splits on it, both using the same literal
        /// character.
        /// </summary>
        private const char TextForFindReplaceSeparator = '\x0001';

        /// <summary>
        /// These six static defaults are what the custom-position getters return whenever the
        /// matching position mode is not Custom. Being static, they are shared by every pin, and
        /// the stored custom values on the data object are left untouched.
        /// </summary>
        private static readonly TPinTextRotationAnchor defaultRotationAnchorDesignator;
        private static readonly TPinTextRotationAnchor defaultRotationAnchorName;
        private static readonly TRotationBy90 defaultRotationRelativeDesignator;
        private static readonly TRotationBy90 defaultRotationRelativeName;
        private static readonly int defaultMarginDesignator;
        private static readonly int defaultMarginName;
        /// <summary>
        /// Filled lazily by IsCustomNamesForMultifunctionalPinsEnabled. Because it is static, the
        /// first pin that asks fixes the answer for every pin for the rest of the process.
        /// </summary>
        private static bool? pinFunctionFeatureEnabled;

        /// <summary>
        /// Kept on the wrapper rather than the data object. SetState_Default resets it to 1, and
        /// CopyFieldsTo carries it over to copies.
        /// </summary>
        private int width;

        /// <summary>
        /// Casts the base data object. The result is null when that object is not a SchDataPin, and
        /// nearly every accessor below dereferences it without checking.
        /// </summary>
        public SchDataPin DataObject => GetDataObject() as SchDataPin;

        protected SchPin(SchDataPin dataObject)
            : base(dataObject)
        {
        }

        /// <summary>
        /// Runs Init right after construction so every pin made this way passes through
        /// SetState_Default. Callers outside subclasses cannot reach the protected constructor and
        /// go through here.
        /// </summary>
        public static SchPin Create(SchDataPin dataObject)
        {
            SchPin schPin = new SchPin(dataObject);
            schPin.Init();
            return schPin;
        }

        /// <summary>
        /// When the destination owner is a harness component, a SchHarnessPin is produced instead.
        /// Both branches start from a null data object.
        /// </summary>
        protected override SchBasicContainer CreateInstanceByOwnerAnalysis(SchBasicContainer dstOwner)
        {
            if (dstOwner != null && dstOwner.GetState_ObjectId() == TObjectId.eHarnessComponent)
            {
                return SchHarnessPin.Create(null);
            }
            return Create(null);
        }

        /// <summary>
        /// A data object of any other type turns into null through the as-cast, which is the same
        /// as passing none.
        /// </summary>
        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataPin);
        }

        protected override void Init()
        {
            base.Init();
            // The defaults use the unit system from the global preferences, with isNewObject fixed
            // to true and the CreatedByDataObject flag passed through from the base.
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSchPin;
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            // Runs after the base defaults, so width ends up as 1 no matter what the base does.
            width = 1;
        }

        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            // The base copies its fields first; only the wrapper-held width is added here.
            base.CopyFieldsTo(container);
            if (container is SchPin schPin)
            {
                schPin.width = width;
            }
        }

        protected override void CopyFieldObjectsTo(SchBasicContainer container)
        {
            // The four display modes are written onto the target pin before the base copy runs. A
            // target that is not a SchPin skips this block but still gets the base copy.
            if (container is SchPin schPin)
            {
                schPin.SetState_Name_PositionMode(GetState_Name_PositionMode());
                schPin.SetState_Name_FontMode(GetState_Name_FontMode());
                schPin.SetState_Designator_PositionMode(GetState_Designator_PositionMode());
                schPin.SetState_Designator_FontMode(GetState_Designator_FontMode());
            }
            base.CopyFieldObjectsTo(container);
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Uses bitwise | rather than ||, so every Process call runs even after an earlier one
            // has reported a change. The result is true if any key changed the pin. The name and
            // designator display helpers run last, after the basic pin fields.
            return base.SetFromParameters(parameters) | ParameterUtils.Process(parameters, "Name", delegate(string v)
            {
                DataObject.SetName(v);
            }) | ParameterUtils.Process(parameters, "Number", delegate(string v)
            {
                DataObject.SetDesignator(v);
            }) | ParameterUtils.Process(parameters, "Orientation", delegate(int v)
            {
                DataObject.SetOrientation((TRotationBy90)v);
            }) | ParameterUtils.Process(parameters, "Dot") | ParameterUtils.Process(parameters, "Clk") | ParameterUtils.Process(parameters, "Electrical", delegate(int v)
            {
                DataObject.SetElectrical((TPinElectrical)v);
            }) | ParameterUtils.Process(parameters, "IsHidden", DataObject.SetIsHidden, DataObject.GetIsHidden) | ParameterUtils.Process(parameters, "ShowName", DataObject.SetShowName, DataObject.GetShowName) | ParameterUtils.Process(parameters, "ShowDesignator", DataObject.SetShowDesignator, DataObject.GetShowDesignator) | ParameterUtils.Process(parameters, "PinLength", delegate(int v)
            {
                DataObject.SetPinLength(v);
            }) | ParameterUtils.Process(parameters, "PinPackageLength", delegate(int v)
            {
                DataObject.SetPinPackageLength(v);
            }) | SetFromParametersAutoNameDisplay(parameters) | SetFromParametersAutoDesignatorDisplay(parameters);
        }

        /// <summary>
        /// Splits at the first separator only. Examples: "A|&amp;|B" gives "A" and "B"; "A" gives
        /// "A" and ""; "A|&amp;|" gives "A" and ""; null is treated as "" and gives two empty
        /// halves.
        /// </summary>
        private static void ParseSwapIdPartAndSwapIdPartPin(string text, out string swapIdPart, out string swapIdPartPin)
        {
            text = text ?? string.Empty;
            int separatorIndex = text.IndexOf("|&|", StringComparison.Ordinal);
            if (separatorIndex == -1)
            {
                swapIdPart = text;
                swapIdPartPin = string.Empty;
                return;
            }
            swapIdPart = text.Substring(0, separatorIndex);
            swapIdPartPin = text.Substring(separatorIndex + "|&|".Length);
        }

        /// <summary>
        /// An empty or null pin half returns the part alone, so "A" with "" gives "A", not
        /// "A|&amp;|". Parsing that result gives back the same two halves.
        /// </summary>
        private static string ConcatSwapIdPartAndSwapIdPartPin(string swapIdPart, string swapIdPartPin)
        {
            if (!string.IsNullOrEmpty(swapIdPartPin))
            {
                return swapIdPart + "|&|" + swapIdPartPin;
            }
            return swapIdPart;
        }

        /// <summary>
        /// The position mode is read first because the custom position keys are consulted only when
        /// the mode, which may just have been set from this same dictionary, is Custom; in Default
        /// mode those keys are ignored. Any mode text other than exactly "Default" (ordinal,
        /// case-sensitive) selects Custom, so "default" also means Custom.
        /// </summary>
        private bool SetFromParametersAutoNameDisplay(Dictionary<string, string> parameters)
        {
            bool changed = ParameterUtils.Process(parameters, "PinName_PositionMode", delegate(string v)
            {
                SetState_Name_PositionMode(string.Equals("Default", v, StringComparison.Ordinal) ? TPinItemMode.ePinItemMode_Default : TPinItemMode.ePinItemMode_Custom);
            });
            if (GetState_Name_PositionMode() == TPinItemMode.ePinItemMode_Custom)
            {
                changed |= ParameterUtils.Process(parameters, "PinName_CustomPosition_Margin", SetState_Name_CustomPosition_Margin);
                changed |= ParameterUtils.Process(parameters, "PinName_CustomPosition_RotationRelative", delegate(int v)
                {
                    SetState_Name_CustomPosition_RotationRelative((TRotationBy90)v);
                });
                changed |= ParameterUtils.Process(parameters, "PinName_CustomPosition_RotationAnchor", delegate(int v)
                {
                    // An anchor of -1 leaves the stored anchor as it was instead of casting -1
                    // into the enum.
                    if (v != -1)
                    {
                        SetState_Name_CustomPosition_RotationAnchor((TPinTextRotationAnchor)v);
                    }
                });
            }
            // The font mode is handled independently of the position mode. Font id and colour are
            // read only when the resulting font mode is Custom.
            changed |= ParameterUtils.Process(parameters, "PinName_FontMode", delegate(string v)
            {
                SetState_Name_FontMode(string.Equals("Default", v, StringComparison.Ordinal) ? TPinItemMode.ePinItemMode_Default : TPinItemMode.ePinItemMode_Custom);
            });
            if (GetState_Name_FontMode() == TPinItemMode.ePinItemMode_Custom)
            {
                changed |= ParameterUtils.Process(parameters, "PinName_CustomFontID", SetState_Name_CustomFontID);
                changed |= ParameterUtils.Process(parameters, "PinName_CustomColor", SetState_Name_CustomColor);
            }
            return changed;
        }

        /// <summary>
        /// Mirrors SetFromParametersAutoNameDisplay for the designator. The mode keys are read
        /// first, any mode text other than exact "Default" means Custom, the custom keys apply only
        /// in Custom mode, and an anchor of -1 is skipped.
        /// </summary>
        private bool SetFromParametersAutoDesignatorDisplay(Dictionary<string, string> parameters)
        {
            bool changed = ParameterUtils.Process(parameters, "PinDesignator_PositionMode", delegate(string v)
            {
                SetState_Designator_PositionMode(string.Equals("Default", v, StringComparison.Ordinal) ? TPinItemMode.ePinItemMode_Default : TPinItemMode.ePinItemMode_Custom);
            });
            if (GetState_Designator_PositionMode() == TPinItemMode.ePinItemMode_Custom)
            {
                changed |= ParameterUtils.Process(parameters, "PinDesignator_CustomPosition_Margin", SetState_Designator_CustomPosition_Margin);
                changed |= ParameterUtils.Process(parameters, "PinDesignator_CustomPosition_RotationRelative", delegate(int v)
                {
                    SetState_Designator_CustomPosition_RotationRelative((TRotationBy90)v);
                });
                changed |= ParameterUtils.Process(parameters, "PinDesignator_CustomPosition_RotationAnchor", delegate(int v)
                {
                    // As for the name, -1 keeps the stored designator anchor.
                    if (v != -1)
                    {
                        SetState_Designator_CustomPosition_RotationAnchor((TPinTextRotationAnchor)v);
                    }
                });
            }
            changed |= ParameterUtils.Process(parameters, "PinDesignator_FontMode", delegate(string v)
            {
                SetState_Designator_FontMode(string.Equals("Default", v, StringComparison.Ordinal) ? TPinItemMode.ePinItemMode_Default : TPinItemMode.ePinItemMode_Custom);
            });
            if (GetState_Designator_FontMode() == TPinItemMode.ePinItemMode_Custom)
            {
                changed |= ParameterUtils.Process(parameters, "PinDesignator_CustomFontID", SetState_Designator_CustomFontID);
                changed |= ParameterUtils.Process(parameters, "PinDesignator_CustomColor", SetState_Designator_CustomColor);
            }
            return changed;
        }


        public void SetState_Name(string value)
        {
            // Null becomes an empty string, here and in the other string setters, so the data
            // object is never handed null through these methods.
            DataObject.SetName(value ?? string.Empty);
        }

        public void SetState_Designator(string value)
        {
            DataObject.SetDesignator(value ?? string.Empty);
        }

        /// <summary>
        /// Turns the absolute target into a relative quarter-turn step and rotates about the pin's
        /// own location. Because of that, the location stays put while contained objects turn with
        /// the pin. With integer values: current 3 and target 1 gives 4-(3-1)=2; current 1 and
        /// target 3 gives 2; equal values give 0.
        /// </summary>
        public void SetState_Orientation(TRotationBy90 value)
        {
            TRotationBy90 orientation = DataObject.GetOrientation();
            RotateBy90(GetState_Location(), (int)value >= (int)orientation ? (TRotationBy90)((int)value - (int)orientation) : (TRotationBy90)(4 - ((int)orientation - (int)value)));
        }

        public void SetState_Width(int value)
        {
            width = value;
        }

        public void SetState_FormalType(TStdLogicState value)
        {
            DataObject.SetFormalType(value);
        }

        public void SetState_DefaultValue(string value)
        {
            DataObject.SetDefaultValue(value ?? string.Empty);
        }

        public void SetState_Description(string value)
        {
            DataObject.SetDescription(value ?? string.Empty);
        }

        public void SetState_ShowName(bool value)
        {
            DataObject.SetShowName(value);
            // Name visibility changes clear the owner component's alternate pin function hover
            // cache. Without an owner component the call is skipped.
            OwnerComponent()?.GetState_AlternatePinFunctionHover().ClearHoverCache();
        }

        public void SetState_ShowDesignator(bool value)
        {
            DataObject.SetShowDesignator(value);
        }

        public void SetState_Electrical(TPinElectrical value)
        {
            DataObject.SetElectrical(value);
        }

        public void SetState_PinLength(int value)
        {
            DataObject.SetPinLength(value);
        }

        public void SetState_IsHidden(bool value)
        {
            DataObject.SetIsHidden(value);
        }

        public void SetState_HiddenNetName(string value)
        {
            DataObject.SetHiddenNetName(value ?? string.Empty);
        }

        public void SetState_Symbol_Inner(TIeeeSymbol value)
        {
            DataObject.SetSymbolInner(value);
        }

        public void SetState_Symbol_Outer(TIeeeSymbol value)
        {
            DataObject.SetSymbolOuter(value);
        }

        public void SetState_Symbol_InnerEdge(TIeeeSymbol value)
        {
            DataObject.SetSymbolInnerEdge(value);
        }

        public void SetState_Symbol_OuterEdge(TIeeeSymbol value)
        {
            DataObject.SetSymbolOuterEdge(value);
        }

        /// <summary>
        /// Replaces only the part half of this pin's swap string and keeps its part-pin half. It
        /// then writes the same part half to each pin the iterator returns for this pin's owner
        /// part and the component's display mode. For example, "X|&amp;|7" set with "Y" becomes
        /// "Y|&amp;|7", and each other pin keeps its own part-pin half.
        /// </summary>
        public void SetState_SwapIdPart(string value)
        {
            value = value ?? string.Empty;
            ParseSwapIdPartAndSwapIdPartPin(DataObject.GetSwapIdPartAndPartPin(), out var _, out var swapIdPartPin);
            DataObject.SetSwapIdPartAndPartPin(ConcatSwapIdPartAndSwapIdPartPin(value, swapIdPartPin));
            ISchComponent schComponent = OwnerComponent();
            if (schComponent != null)
            {
                // Looks one level below the component and takes only pin objects.
                SchIterator schIterator = new SchIterator(schComponent, TLookupDepth.eLookDownOneLevel, new TObjectSet(TObjectId.eSchPin));
                schIterator.AddFilter_PartPrimitives(GetState_OwnerPartId(), schComponent.GetState_DisplayMode());
                foreach (ISchPin pin in schIterator.GetObjects<ISchPin>())
                {
                    // Pins with owner part id 0 are skipped, and so are pins whose data object
                    // cannot be reached as an ISchDataPin.
                    if (pin.GetState_OwnerPartId() != 0 && ((pin as IDataObjectOwner)?.GetDataObject() as ISchDataPin) is ISchDataPin schDataPin)
                    {
                        ParseSwapIdPartAndSwapIdPartPin(schDataPin.GetSwapIdPartAndPartPin(), out var _, out swapIdPartPin);
                        schDataPin.SetSwapIdPartAndPartPin(ConcatSwapIdPartAndSwapIdPartPin(value, swapIdPartPin));
                    }
                }
            }
        }

        public void SetState_SwapIdPin(string value)
        {
            DataObject.SetSwapIdPin(value ?? string.Empty);
        }

        /// <summary>
        /// Keeps the part half and replaces the pin half. An empty value drops the separator, so
        /// "A|&amp;|7" set with "" becomes "A".
        /// </summary>
        public void SetState_SwapIdPartPin(string value)
        {
            value = value ?? string.Empty;
            ParseSwapIdPartAndSwapIdPartPin(DataObject.GetSwapIdPartAndPartPin(), out var swapIdPart, out var _);
            DataObject.SetSwapIdPartAndPartPin(ConcatSwapIdPartAndSwapIdPartPin(swapIdPart, value));
        }

        public string GetState_Name()
        {
            return DataObject.GetName();
        }

        public string GetState_Designator()
        {
            return DataObject.GetDesignator();
        }

        public TRotationBy90 GetState_Orientation()
        {
            return DataObject.GetOrientation();
        }

        public int GetState_Width()
        {
            return width;
        }

        public TStdLogicState GetState_FormalType()
        {
            return DataObject.GetFormalType();
        }

        public string GetState_DefaultValue()
        {
            return DataObject.GetDefaultValue();
        }

        public string GetState_Description()
        {
            return DataObject.GetDescription();
        }

        public bool GetState_ShowName()
        {
            return DataObject.GetShowName();
        }

        public bool GetState_ShowDesignator()
        {
            return DataObject.GetShowDesignator();
        }

        public TPinElectrical GetState_Electrical()
        {
            return DataObject.GetElectrical();
        }

        public int GetState_PinLength()
        {
            return DataObject.GetPinLength();
        }

        public bool GetState_IsHidden()
        {
            return DataObject.GetIsHidden();
        }

        public string GetState_HiddenNetName()
        {
            return DataObject.GetHiddenNetName();
        }

        public TIeeeSymbol GetState_Symbol_Inner()
        {
            return DataObject.GetSymbolInner();
        }

        public TIeeeSymbol GetState_Symbol_Outer()
        {
            return DataObject.GetSymbolOuter();
        }

        public TIeeeSymbol GetState_Symbol_InnerEdge()
        {
            return DataObject.GetSymbolInnerEdge();
        }

        public TIeeeSymbol GetState_Symbol_OuterEdge()
        {
            return DataObject.GetSymbolOuterEdge();
        }

        public string GetState_SwapIdPart()
        {
            // Returns the text before the first separator, or the whole string when there is none.
            ParseSwapIdPartAndSwapIdPartPin(DataObject.GetSwapIdPartAndPartPin(), out var swapIdPart, out var _);
            return swapIdPart;
        }

        public string GetState_SwapIdPin()
        {
            return DataObject.GetSwapIdPin();
        }

        public string GetState_SwapIdPartPin()
        {
            // Returns the text after the first separator, or empty when there is none.
            ParseSwapIdPartAndSwapIdPartPin(DataObject.GetSwapIdPartAndPartPin(), out var _, out var swapIdPartPin);
            return swapIdPartPin;
        }

        public ISch_Component OwnerSchComponent()
        {
            // Prefers OwnerComponent. It falls back to the direct container only when that
            // container is a part component.
            ISch_Component schComponent = OwnerComponent() as ISch_Component;
            if (schComponent == null && Container != null && Container.GetState_ObjectId() == TObjectId.eSchPartComponent)
            {
                schComponent = Container as ISch_Component;
            }
            return schComponent;
        }

        public ISchComponent OwnerComponent()
        {
            // A pin with no current container uses its original container instead.
            IBasicContainer basicContainer = ((Container != null) ? (IBasicContainer)Container : GetState_OriginalContainer());
            if (basicContainer != null)
            {
                if (basicContainer.GetState_ObjectId() == TObjectId.eSchComponent)
                {
                    return basicContainer as ISchComponent;
                }
                // A library container yields its current component. Any other container type, or
                // no container at all, gives null.
                if (basicContainer.GetState_ObjectId() == TObjectId.eSchLib)
                {
                    if (basicContainer is ISchLib schLib)
                    {
                        return schLib.GetState_CurrentSchComponent();
                    }
                }
            }
            return null;
        }

        public string FullDesignator()
        {
            return FullDesignatorInternal();
        }

        /// <summary>
        /// Example: part designator "U1A" and pin designator "5" give "U1A-5". With no owner, or an
        /// empty part designator, the result is just "5". With usePadDesignator the pin half comes
        /// from GetState_PadDesignator instead of the stored designator.
        /// </summary>
        private string FullDesignatorInternal(bool usePadDesignator = false)
        {
            ISchComponent schComponent = OwnerComponent();
            string partDesignator = ((schComponent != null) ? schComponent.FullPartDesignator(GetState_OwnerPartId()) : string.Empty);
            string pinDesignator = (usePadDesignator ? GetState_PadDesignator() : DataObject.GetDesignator());
            if (partDesignator.Length != 0)
            {
                return string.Format("{0}{1}{2}", partDesignator, '-', pinDesignator);
            }
            return pinDesignator;
        }

        /// <summary>
        /// True when the designator contains both '[' and ']'. For example, "D[0..7]" is true and
        /// "D0" is false. This test sets the line thickness used in GetState_OwnBoundingRectangle,
        /// while IsBusObject uses RtUtilEx.IsBusString instead.
        /// </summary>
        public bool IsBusPin()
        {
            string designator = DataObject.GetDesignator();
            if (designator.IndexOf('[') != -1)
            {
                return designator.IndexOf(']') != -1;
            }
            return false;
        }

        public bool Allow_SwapWithPin(ISchPin pin)
        {
            // Requires the same owner part and equal swap-id pins, ignoring case, and then
            // different designators, also ignoring case. Example: swap id "IO" on both pins with
            // designators "5" and "6" returns true; designators "5" and "5" return false. Two
            // empty swap ids also count as equal.
            if (GetState_OwnerPartId() == pin.GetState_OwnerPartId() && string.Equals(DataObject.GetSwapIdPin(), pin.GetState_SwapIdPin(), StringComparison.OrdinalIgnoreCase))
            {
                return !string.Equals(DataObject.GetDesignator(), pin.GetState_Designator(), StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// Only location, orientation, pin length and owner part trade places; names, designators
        /// and electrical types stay with each pin. The other pin goes through
        /// SetState_Orientation, which rotates it in place with its contained objects, while this
        /// pin's orientation is written straight to the data object.
        /// </summary>
        public void SwapWithPin(ISchPin pin)
        {
            // The other pin's values are captured before it is changed, because they are
            // overwritten below before this pin reads them back.
            TLocation state_Location = pin.GetState_Location();
            int x = state_Location.X;
            int y = state_Location.Y;
            TRotationBy90 state_Orientation = pin.GetState_Orientation();
            int state_PinLength = pin.GetState_PinLength();
            int state_OwnerPartId = pin.GetState_OwnerPartId();
            TLocation state_Location2 = GetState_Location();
            pin.MoveToXY(state_Location2.X, state_Location2.Y);
            pin.SetState_Orientation(DataObject.GetOrientation());
            pin.SetState_PinLength(DataObject.GetPinLength());
            pin.SetState_OwnerPartId(GetState_OwnerPartId());
            MoveToXY(x, y);
            DataObject.SetOrientation(state_Orientation);
            DataObject.SetPinLength(state_PinLength);
            SetState_OwnerPartId(state_OwnerPartId);
            // Both pins are invalidated because both have moved.
            GraphicallyInvalidate();
            pin.GraphicallyInvalidate();
        }

        public string GetState_SwapIdPartAndPartPin()
        {
            return DataObject.GetSwapIdPartAndPartPin();
        }

        public void SetState_SwapIdPartAndPartPin(string value)
        {
            DataObject.SetSwapIdPartAndPartPin(value ?? string.Empty);
        }

        public void SetState_SwapIdPair(string value)
        {
            DataObject.SetSwapIdPair(value ?? string.Empty);
        }

        public string GetState_SwapIdPair()
        {
            return DataObject.GetSwapIdPair();
        }

        public TPinItemMode GetState_Name_PositionMode()
        {
            return DataObject.GetNamePositionMode();
        }

        public void SetState_Name_PositionMode(TPinItemMode value)
        {
            DataObject.SetNamePositionMode(value);
        }

        public void SetState_Name_CustomPosition_RotationAnchor(TPinTextRotationAnchor value)
        {
            DataObject.SetNameCustomRotationAnchor(value);
        }

        public TPinTextRotationAnchor GetState_Name_CustomPosition_RotationAnchor()
        {
            // Outside Custom mode the shared default is returned. The stored custom anchor is
            // kept, so it comes back when the mode returns to Custom.
            if (DataObject.GetNamePositionMode() != TPinItemMode.ePinItemMode_Custom)
            {
                return defaultRotationAnchorName;
            }
            return DataObject.GetNameCustomRotationAnchor();
        }

        public void SetState_Name_CustomPosition_RotationRelative(TRotationBy90 value)
        {
            DataObject.SetNameCustomRotationRelative(value);
        }

        public TRotationBy90 GetState_Name_CustomPosition_RotationRelative()
        {
            // Same fallback rule as the anchor getter above, using the name's relative-rotation
            // default.
            if (DataObject.GetNamePositionMode() != TPinItemMode.ePinItemMode_Custom)
            {
                return defaultRotationRelativeName;
            }
            return DataObject.GetNameCustomRotationRelative();
        }

        public int GetState_Name_CustomPosition_Margin()
        {
            // Same fallback rule, using the name's margin default.
            if (DataObject.GetNamePositionMode() != TPinItemMode.ePinItemMode_Custom)
            {
                return defaultMarginName;
            }
            return DataObject.GetNameCustomPositionMargin();
        }

        public void SetState_Name_CustomPosition_Margin(int value)
        {
            DataObject.SetNameCustomPositionMargin(value);
        }

        /// <summary>
        /// The margin across the pin; outside Custom mode the name sits on the pin's line (0).
        /// </summary>
        public int GetState_Name_CustomPosition_VerticalMargin()
        {
            return DataObject.GetNamePositionMode() != TPinItemMode.ePinItemMode_Custom ? 0 : DataObject.GetNameCustomPositionVerticalMargin();
        }

        public void SetState_Name_CustomPosition_VerticalMargin(int value)
        {
            DataObject.SetNameCustomPositionVerticalMargin(value);
        }

        public TPinItemMode GetState_Name_FontMode()
        {
            return DataObject.GetNameFontMode();
        }

        public void SetState_Name_FontMode(TPinItemMode value)
        {
            DataObject.SetNameFontMode(value);
        }

        public int GetState_Name_CustomFontID()
        {
            // In Default mode the font follows the orientation: the vertical system font for 90
            // and 270, and the horizontal system font for 0 and 180. Any other orientation value
            // falls through to the stored custom id, which Custom mode always returns.
            if (DataObject.GetNameFontMode() == TPinItemMode.ePinItemMode_Default)
            {
                TRotationBy90 state_Orientation = GetState_Orientation();
                TRotationBy90 tRotationBy = state_Orientation;
                if (tRotationBy == TRotationBy90.eRotation90 || tRotationBy == TRotationBy90.eRotation270)
                {
                    return SchDataFontManager.Instance.GetState_DefaultVerticalSysFontId();
                }
                if (tRotationBy == TRotationBy90.eRotation0 || tRotationBy == TRotationBy90.eRotation180)
                {
                    return SchDataFontManager.Instance.GetState_DefaultHorizontalSysFontId();
                }
            }
            return DataObject.GetNameCustomFontID();
        }

        public void SetState_Name_CustomFontID(int value)
        {
            DataObject.SetNameCustomFontID(value);
        }

        public uint GetState_Name_CustomColor()
        {
            // In Default mode the name takes the pin's own colour, so recolouring the pin
            // recolours the name as well.
            if (DataObject.GetNameFontMode() == TPinItemMode.ePinItemMode_Default)
            {
                return GetState_Color();
            }
            return DataObject.GetNameCustomColor();
        }

        public void SetState_Name_CustomColor(uint value)
        {
            DataObject.SetNameCustomColor(value);
        }

        public TPinItemMode GetState_Designator_PositionMode()
        {
            return DataObject.GetDesignatorPositionMode();
        }

        public void SetState_Designator_PositionMode(TPinItemMode value)
        {
            DataObject.SetDesignatorPositionMode(value);
        }

        public void SetState_Designator_CustomPosition_RotationAnchor(TPinTextRotationAnchor value)
        {
            DataObject.SetDesignatorCustomRotationAnchor(value);
        }

        public TPinTextRotationAnchor GetState_Designator_CustomPosition_RotationAnchor()
        {
            // Same fallback scheme as the name getters, using the designator defaults and the
            // designator position mode.
            if (DataObject.GetDesignatorPositionMode() != TPinItemMode.ePinItemMode_Custom)
            {
                return defaultRotationAnchorDesignator;
            }
            return DataObject.GetDesignatorCustomRotationAnchor();
        }

        public void SetState_Designator_CustomPosition_RotationRelative(TRotationBy90 value)
        {
            DataObject.SetDesignatorCustomRotationRelative(value);
        }

        public TRotationBy90 GetState_Designator_CustomPosition_RotationRelative()
        {
            if (DataObject.GetDesignatorPositionMode() != TPinItemMode.ePinItemMode_Custom)
            {
                return defaultRotationRelativeDesignator;
            }
            return DataObject.GetDesignatorCustomRotationRelative();
        }

        public int GetState_Designator_CustomPosition_Margin()
        {
            if (DataObject.GetDesignatorPositionMode() != TPinItemMode.ePinItemMode_Custom)
            {
                return defaultMarginDesignator;
            }
            return DataObject.GetDesignatorCustomPositionMargin();
        }

        public void SetState_Designator_CustomPosition_Margin(int value)
        {
            DataObject.SetDesignatorCustomPositionMargin(value);
        }

        public int GetState_Designator_CustomPosition_VerticalMargin()
        {
            return DataObject.GetDesignatorPositionMode() != TPinItemMode.ePinItemMode_Custom ? 0 : DataObject.GetDesignatorCustomPositionVerticalMargin();
        }

        public void SetState_Designator_CustomPosition_VerticalMargin(int value)
        {
            DataObject.SetDesignatorCustomPositionVerticalMargin(value);
        }

        public TPinItemMode GetState_Designator_FontMode()
        {
            return DataObject.GetDesignatorFontMode();
        }

        public void SetState_Designator_FontMode(TPinItemMode value)
        {
            DataObject.SetDesignatorFontMode(value);
        }

        public int GetState_Designator_CustomFontID()
        {
            // Same orientation rule as GetState_Name_CustomFontID, driven by the designator font
            // mode.
            if (DataObject.GetDesignatorFontMode() == TPinItemMode.ePinItemMode_Default)
            {
                TRotationBy90 state_Orientation = GetState_Orientation();
                TRotationBy90 tRotationBy = state_Orientation;
                if (tRotationBy == TRotationBy90.eRotation90 || tRotationBy == TRotationBy90.eRotation270)
                {
                    return SchDataFontManager.Instance.GetState_DefaultVerticalSysFontId();
                }
                if (tRotationBy == TRotationBy90.eRotation0 || tRotationBy == TRotationBy90.eRotation180)
                {
                    return SchDataFontManager.Instance.GetState_DefaultHorizontalSysFontId();
                }
            }
            return DataObject.GetDesignatorCustomFontID();
        }

        public void SetState_Designator_CustomFontID(int value)
        {
            DataObject.SetDesignatorCustomFontID(value);
        }

        public uint GetState_Designator_CustomColor()
        {
            // Default mode follows the pin colour, as for the name.
            if (DataObject.GetDesignatorFontMode() == TPinItemMode.ePinItemMode_Default)
            {
                return GetState_Color();
            }
            return DataObject.GetDesignatorCustomColor();
        }

        public void SetState_Designator_CustomColor(uint value)
        {
            DataObject.SetDesignatorCustomColor(value);
        }

        public string GetState_PadDesignator()
        {
            // Follows a chain: the owner's PCBLIB implementation, then its definer for this pin's
            // designator, then the implementation designators as a string. Any null link along the
            // way falls back to the pin designator, so a pin with no owner returns
            // GetState_Designator.
            return OwnerComponent()?.GetState_ImplementationCurrentByModelType("PCBLIB")?.GetState_DefinerByInterfaceDesignator(GetState_Designator())?.GetState_Designators_Implementation_AsString() ?? GetState_Designator();
        }

        public int GetState_PinDesignatorSuperscriptFontID()
        {
            // Built from the designator's effective font id, so in Default mode it depends on the
            // orientation-based system font.
            return GetSuperscriptFontIdInternal(GetState_Designator_CustomFontID());
        }

        public TSize GetState_Symbol_LineWidth()
        {
            return DataObject.GetSymbolLineWidth();
        }

        public void SetState_Symbol_LineWidth(TSize value)
        {
            DataObject.SetSymbolLineWidth(value);
        }

        public int GetState_PinPackageLength()
        {
            return DataObject.GetPinPackageLength();
        }

        public void SetState_PinPackageLength(int value)
        {
            DataObject.SetPinPackageLength(value);
        }

        public double GetState_PropagationDelay()
        {
            return DataObject.GetPropagationDelay();
        }

        public void SetState_PropagationDelay(double value)
        {
            DataObject.SetPropagationDelay(value);
        }

        public override string GetState_PopupString()
        {
            // The popup uses the pad designator, while GetState_IdentifierString uses the pin
            // designator. Otherwise both are formatted by GetIdentifierStringInternal.
            return GetPopupStringInternal(GetIdentifierStringInternal(FullDesignatorInternal(usePadDesignator: true)));
        }

        public override bool IsBusObject()
        {
            // This is a different test from IsBusPin.
            return RtUtilEx.IsBusString(DataObject.GetDesignator());
        }

        /// <summary>
        /// Splits at the first '\x0001': the text before it becomes the designator and the text
        /// after it becomes the name, which keeps any later separators. Example: "5\x0001CLK" sets
        /// designator "5" and name "CLK". Text with no separator changes nothing.
        /// </summary>
        public override void SetState_TextForFindReplace(string value)
        {
            value = value ?? string.Empty;
            int separatorIndex = value.IndexOf('\x0001');
            if (separatorIndex != -1)
            {
                SetState_Designator(value.Substring(0, separatorIndex));
                SetState_Name(value.Substring(separatorIndex + 1));
            }
        }

        public override string GetState_TextForFindReplace()
        {
            // Round-trips with the setter as long as the designator itself contains no '\x0001'.
            return string.Format("{0}{1}{2}", GetState_Designator(), '\x0001', GetState_Name());
        }

        public override void AddFieldsToHash(IList<string> parameters)
        {
            // Enums are hashed as integers. The custom position and font values are added only
            // when their mode is Custom, so leftover custom values under Default mode do not
            // change the hash.
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "Orientation", (int)DataObject.GetOrientation());
            this.AddFieldToHash(parameters, "PinLength", DataObject.GetPinLength());
            this.AddFieldToHash(parameters, "Name", DataObject.GetName());
            this.AddFieldToHash(parameters, "ShowName", DataObject.GetShowName());
            this.AddFieldToHash(parameters, "Designator", DataObject.GetDesignator());
            this.AddFieldToHash(parameters, "ShowDesignator", DataObject.GetShowDesignator());
            this.AddFieldToHash(parameters, "Electrical", (int)DataObject.GetElectrical());
            this.AddFieldToHash(parameters, "Description", DataObject.GetDescription());
            this.AddFieldToHash(parameters, "IsHidden", DataObject.GetIsHidden());
            this.AddFieldToHash(parameters, "HiddenNetName", DataObject.GetHiddenNetName());
            this.AddFieldToHash(parameters, "OwnerPartId", GetState_OwnerPartId());
            this.AddFieldToHash(parameters, "SymbolInner", (int)DataObject.GetSymbolInner());
            this.AddFieldToHash(parameters, "SymbolInnerEdge", (int)DataObject.GetSymbolInnerEdge());
            this.AddFieldToHash(parameters, "SymbolOuter", (int)DataObject.GetSymbolOuter());
            this.AddFieldToHash(parameters, "SymbolOuterEdge", (int)DataObject.GetSymbolOuterEdge());
            this.AddFieldToHash(parameters, "SymbolLineWidth", (int)DataObject.GetSymbolLineWidth());
            TPinItemMode namePositionMode = DataObject.GetNamePositionMode();
            this.AddFieldToHash(parameters, "NamePositionMode", (int)namePositionMode);
            if (namePositionMode == TPinItemMode.ePinItemMode_Custom)
            {
                this.AddFieldToHash(parameters, "NamePosition.Margin", DataObject.GetNameCustomPositionMargin());
                this.AddFieldToHash(parameters, "NamePosition.RotationRelative", (int)DataObject.GetNameCustomRotationRelative());
                this.AddFieldToHash(parameters, "NamePosition.RotationAnchor", (int)DataObject.GetNameCustomRotationAnchor());
            }
            TPinItemMode nameFontMode = DataObject.GetNameFontMode();
            this.AddFieldToHash(parameters, "NameFontMode", (int)nameFontMode);
            if (nameFontMode == TPinItemMode.ePinItemMode_Custom)
            {
                this.AddFieldToHash(parameters, "NameFont.FontID", DataObject.GetNameCustomFontID());
                this.AddFieldToHash(parameters, "NameFont.Color", DataObject.GetNameCustomColor());
            }
            TPinItemMode designatorPositionMode = DataObject.GetDesignatorPositionMode();
            this.AddFieldToHash(parameters, "DesignatorPositionMode", (int)designatorPositionMode);
            if (designatorPositionMode == TPinItemMode.ePinItemMode_Custom)
            {
                this.AddFieldToHash(parameters, "DesignatorPosition.Margin", DataObject.GetDesignatorCustomPositionMargin());
                this.AddFieldToHash(parameters, "DesignatorPosition.RotationRelative", (int)DataObject.GetDesignatorCustomRotationRelative());
                this.AddFieldToHash(parameters, "DesignatorPosition.RotationAnchor", (int)DataObject.GetDesignatorCustomRotationAnchor());
            }
            TPinItemMode designatorFontMode = DataObject.GetDesignatorFontMode();
            this.AddFieldToHash(parameters, "DesignatorFontMode", (int)designatorFontMode);
            if (designatorFontMode == TPinItemMode.ePinItemMode_Custom)
            {
                this.AddFieldToHash(parameters, "DesignatorFont.FontID", DataObject.GetDesignatorCustomFontID());
                this.AddFieldToHash(parameters, "DesignatorFont.Color", DataObject.GetDesignatorCustomColor());
            }
            this.AddFieldToHash(parameters, "DefaultValue", DataObject.GetDefaultValue());
            this.AddFieldToHash(parameters, "PinPackageLength", DataObject.GetPinPackageLength());
        }

        public override TLocation GetState_CenterLocation()
        {
            // Returns the pin's own location, not the middle of its bounding rectangle.
            return GetState_Location();
        }

        public override bool GetState_GraphicallyLocked()
        {
            // A pin counts as locked if it is locked itself or its owner is. Going through
            // OwnerSchComponent means a part-component container also counts as an owner.
            bool state_GraphicallyLocked = base.GetState_GraphicallyLocked();
            if (!state_GraphicallyLocked && OwnerSchComponent() is ISch_Component schComponent)
            {
                state_GraphicallyLocked = schComponent.GetState_GraphicallyLocked();
            }
            return state_GraphicallyLocked;
        }

        public override void RotateBy90(TLocation center, TRotationBy90 rotateBy)
        {
            // Contained objects turn first about the same center, then the orientation changes,
            // then the pin's location.
            foreach (IGraphicalObject graphicalObject in GetSpatialIterator(TLookupDepth.eLookDownNoLevels).GetObjects<IGraphicalObject>())
            {
                graphicalObject.RotateBy90(center, rotateBy);
            }
            // Wraps the sum: 3 + 2 = 5 becomes 1. One subtraction is enough when both values are
            // in 0 to 3.
            int orientation = (int)DataObject.GetOrientation() + (int)rotateBy;
            if (orientation > 3)
            {
                orientation -= 4;
            }
            DataObject.SetOrientation((TRotationBy90)orientation);
            TLocation location = GeometryUtils.RotateLocation(center, rotateBy, GetState_Location());
            SetState_Location(location);
        }

        public override TCoordRect GetState_OwnBoundingRectangle()
        {
            // The rectangle runs from the location along the orientation for the pin length. It is
            // padded by 200000 on every side and widened across the pin by halfThickness. Example:
            // location (0,0), length 300000, eRotation0, not a bus pin: Left -200000, Right
            // 500000, Bottom -300000, Top 300000.
            int halfThickness = (IsBusPin() ? Consts.BusLineWidthArrayC[TSize.eSmall] : 100000);
            TLocation state_Location = GetState_Location();
            switch (DataObject.GetOrientation())
            {
                case TRotationBy90.eRotation0:
                    return new TCoordRect
                    {
                        Left = state_Location.X - 200000,
                        Bottom = state_Location.Y - halfThickness - 200000,
                        Right = state_Location.X + DataObject.GetPinLength() + 200000,
                        Top = state_Location.Y + halfThickness + 200000
                    };
                case TRotationBy90.eRotation90:
                    return new TCoordRect
                    {
                        Left = state_Location.X - halfThickness - 200000,
                        Bottom = state_Location.Y - 200000,
                        Right = state_Location.X + halfThickness + 200000,
                        Top = state_Location.Y + DataObject.GetPinLength() + 200000
                    };
                case TRotationBy90.eRotation180:
                    return new TCoordRect
                    {
                        Left = state_Location.X - DataObject.GetPinLength() - 200000,
                        Bottom = state_Location.Y - halfThickness - 200000,
                        Right = state_Location.X + 200000,
                        Top = state_Location.Y + halfThickness + 200000
                    };
                case TRotationBy90.eRotation270:
                    return new TCoordRect
                    {
                        Left = state_Location.X - halfThickness - 200000,
                        Bottom = state_Location.Y - DataObject.GetPinLength() - 200000,
                        Right = state_Location.X + halfThickness + 200000,
                        Top = state_Location.Y + 200000
                    };
                default:
                    // Any orientation outside the four handled values throws.
                    throw new ArgumentOutOfRangeException($"Unhandled value for pin orientation: {DataObject.GetOrientation()}");
            }
        }

        public override void Mirror(TLocation axisLocation)
        {
            // After the base mirror, only the horizontal orientations swap (0 and 180); 90 and 270
            // are left unchanged.
            base.Mirror(axisLocation);
            switch (DataObject.GetOrientation())
            {
                case TRotationBy90.eRotation0:
                    DataObject.SetOrientation(TRotationBy90.eRotation180);
                    break;
                case TRotationBy90.eRotation180:
                    DataObject.SetOrientation(TRotationBy90.eRotation0);
                    break;
            }
        }

        public override string GetState_IdentifierString()
        {
            return GetIdentifierStringInternal(FullDesignatorInternal());
        }

        /// <summary>
        /// Example: input "U1-5" with name "CLK" on a hidden pin gives "U1-5 (CLK) (Hidden) "
        /// followed by the electrical-type text from Consts.ElectricalStrings. An empty name adds
        /// no brackets.
        /// </summary>
        private string GetIdentifierStringInternal(string s)
        {
            string name = DataObject.GetName();
            if (!string.IsNullOrEmpty(name))
            {
                s = s + " (" + name + ")";
            }
            if (DataObject.GetIsHidden())
            {
                s += " (Hidden)";
            }
            return s + " " + Consts.ElectricalStrings[DataObject.GetElectrical()];
        }

        /// <summary>
        /// The designator is stepped using incStringA and the name using incStringB, each through
        /// RtUtilEx.GeneralStringInc. Null increments are treated as empty.
        /// </summary>
        public override void IncrementString(string incStringA, string incStringB, bool removeLeadingZero)
        {
            incStringA = incStringA ?? string.Empty;
            incStringB = incStringB ?? string.Empty;
            string designator = DataObject.GetDesignator();
            RtUtilEx.GeneralStringInc(ref designator, incStringA, removeLeadingZero);
            DataObject.SetDesignator(designator);
            string name = DataObject.GetName();
            RtUtilEx.GeneralStringInc(ref name, incStringB, removeLeadingZero);
            DataObject.SetName(name);
        }

        public override void AddAllToListForSave(ISafeInterfaceList oldObjectsList, ISafeInterfaceList newObjectsList)
        {
            ISchDocument schDocument = GetOwnerDocumentExt();
            TObjectId tObjectId = ((schDocument != null) ? schDocument.GetState_ObjectId() : TObjectId.eUnknown);
            // A missing document also takes this branch. Only an active layer-1 engine import
            // skips the helper parameters.
            if (schDocument == null || !schDocument.GetState_Layer1EngineImportActive())
            {
                if (DocumentUtils.IsDocumentObjectId(tObjectId))
                {
                    // Selection memory is stored only for document owners and only when the flags
                    // are nonzero.
                    byte state_SelectionMemoryFlags = GetState_SelectionMemoryFlags();
                    if (state_SelectionMemoryFlags != 0)
                    {
                        SchParameter schParameter = SchParameter.Create();
                        schParameter.SetState_Name("PinSelectionMemory");
                        schParameter.SetState_Text(state_SelectionMemoryFlags.ToString());
                        AddContainedObject(schParameter);
                    }
                }
                string hiddenNetName = DataObject.GetHiddenNetName();
                // The hidden net name parameter is added for any owner type whenever the name is
                // non-empty.
                if (hiddenNetName.Length != 0)
                {
                    SchParameter schParameter2 = SchParameter.Create();
                    schParameter2.SetState_Name("HiddenNetName");
                    schParameter2.SetState_Text(hiddenNetName);
                    AddContainedObject(schParameter2);
                }
                if (DocumentUtils.IsDocumentObjectId(tObjectId))
                {
                    string state_UniqueId = GetState_UniqueId();
                    // Skipped when the unique id equals the literal "$$$". Otherwise the id goes
                    // into a hidden parameter placed at the pin's location.
                    if (!"$$$".Equals(state_UniqueId))
                    {
                        SchParameter schParameter3 = SchParameter.Create();
                        schParameter3.SetState_Name("PinUniqueId");
                        schParameter3.SetState_Text(state_UniqueId);
                        schParameter3.SetState_IsHidden(isHidden: true);
                        schParameter3.SetState_Location(GetState_Location());
                        AddContainedObject(schParameter3);
                    }
                }
            }
            // The harness-entry parameter is taken out before the base save so it is not included,
            // then added back afterwards so the pin still holds it.
            ISchParameter schParameter4 = GetState_ParameterByName("OPENBUS~HarnessEntry");
            if (schParameter4 != null)
            {
                RemoveContainedObject(schParameter4);
            }
            base.AddAllToListForSave(oldObjectsList, newObjectsList);
            if (schParameter4 != null)
            {
                AddContainedObject(schParameter4);
            }
        }

        public override bool CanDragWires()
        {
            // Pins always allow wires to be dragged with them.
            return true;
        }

        public bool GetState_HidePinNameAsFunction()
        {
            return DataObject.GetHidePinNameAsFunction();
        }

        public void SetState_HidePinNameAsFunction(bool value)
        {
            DataObject.SetHidePinNameAsFunction(value);
        }

        public string GetSelectedFunction(int index)
        {
            // Every alternate-function method below checks the feature flag. When the feature is
            // off, getters return empty or 0 and mutators do nothing.
            if (!IsCustomNamesForMultifunctionalPinsEnabled())
            {
                return string.Empty;
            }
            return DataObject.GetSelectedFunctions().GetFunction(index);
        }

        public int GetSelectedFunctionsCount()
        {
            if (!IsCustomNamesForMultifunctionalPinsEnabled())
            {
                return 0;
            }
            return DataObject.GetSelectedFunctions().GetFunctionCount();
        }

        public void AddSelectedFunction(string functionName)
        {
            if (IsCustomNamesForMultifunctionalPinsEnabled())
            {
                // The name is passed through as given, including null; AddDefinedFunction maps
                // null to empty instead.
                DataObject.GetSelectedFunctions().AddFunction(functionName);
            }
        }

        public void RemoveSelectedFunction(int index)
        {
            if (IsCustomNamesForMultifunctionalPinsEnabled())
            {
                DataObject.GetSelectedFunctions().RemoveFunction(index);
            }
        }

        public void RemoveSelectedFunctionByName(string functionName)
        {
            if (IsCustomNamesForMultifunctionalPinsEnabled())
            {
                DataObject.GetSelectedFunctions().RemoveFunctionByName(functionName);
            }
        }

        public void ClearSelectedFunctions()
        {
            if (IsCustomNamesForMultifunctionalPinsEnabled())
            {
                DataObject.GetSelectedFunctions().Clear();
            }
        }

        public string GetSelectedFunctionsAsString()
        {
            if (!IsCustomNamesForMultifunctionalPinsEnabled())
            {
                return string.Empty;
            }
            return DataObject.GetSelectedFunctions().GetFunctionsAsString();
        }

        public string GetDefinedFunction(int index)
        {
            if (!IsCustomNamesForMultifunctionalPinsEnabled())
            {
                return string.Empty;
            }
            return DataObject.GetDefinedFunctions().GetFunction(index);
        }

        public int GetDefinedFunctionsCount()
        {
            if (!IsCustomNamesForMultifunctionalPinsEnabled())
            {
                return 0;
            }
            return DataObject.GetDefinedFunctions().GetFunctionCount();
        }

        public void AddDefinedFunction(string functionName)
        {
            if (IsCustomNamesForMultifunctionalPinsEnabled())
            {
                // Null becomes empty here, unlike AddSelectedFunction.
                DataObject.GetDefinedFunctions().AddFunction(functionName ?? string.Empty);
            }
        }

        public void RemoveDefinedFunction(int index)
        {
            if (IsCustomNamesForMultifunctionalPinsEnabled())
            {
                DataObject.GetDefinedFunctions().RemoveFunction(index);
            }
        }

        public void RemoveDefinedFunctionByName(string functionName)
        {
            if (IsCustomNamesForMultifunctionalPinsEnabled())
            {
                DataObject.GetDefinedFunctions().RemoveFunctionByName(functionName);
            }
        }

        public void ClearDefinedFunctions()
        {
            if (IsCustomNamesForMultifunctionalPinsEnabled())
            {
                DataObject.GetDefinedFunctions().Clear();
            }
        }

        public string GetDefinedFunctionsAsString()
        {
            if (!IsCustomNamesForMultifunctionalPinsEnabled())
            {
                return string.Empty;
            }
            return DataObject.GetDefinedFunctions().GetFunctionsAsString();
        }

        /// <summary>
        /// Rebuilds the defined functions from the name. A null extraction leaves the list as it
        /// was, while a non-null result, even an empty one, clears the list first. Selected
        /// functions are not touched.
        /// </summary>
        public void SetState_FunctionsFromName()
        {
            if (!IsCustomNamesForMultifunctionalPinsEnabled())
            {
                return;
            }
            IReadOnlyList<string> readOnlyList = AlternatePinFunctionUtils.ExtractAlternatePinFunctions(GetState_Name());
            if (readOnlyList != null)
            {
                ClearDefinedFunctions();
                readOnlyList.ForEach(AddDefinedFunction);
            }
        }

        private bool IsCustomNamesForMultifunctionalPinsEnabled()
        {
            // Resolved through the IoC container on first use only. Later changes to the feature
            // are not seen.
            if (!pinFunctionFeatureEnabled.HasValue)
            {
                pinFunctionFeatureEnabled = IoCProvider.Resolve<ISchematicFeatures>().CustomNamesForMultifunctionalPins();
            }
            return pinFunctionFeatureEnabled.Value;
        }

        public void AddOrModifyVirtualParameter(ISch_BasicContainer container, string text, uint color, bool isHidden)
        {
            // The three virtual-parameter methods forward to the helper object.
            virtualParameterImplementation.AddOrModifyVirtualParameter(container, text, color, isHidden);
        }

        public void ClearVirtualParameter()
        {
            virtualParameterImplementation.ClearVirtualParameter();
        }

        public ISchVirtualParameter GetVirtualParameter()
        {
            return virtualParameterImplementation.GetVirtualParameter();
        }

        /// <summary>
        /// Each pin gets its own helper when it is constructed. CopyFieldsTo does not copy it.
        /// </summary>
        private readonly SchVirtualParameterContainerImplementation<SchPinVirtualParameter> virtualParameterImplementation = new SchVirtualParameterContainerImplementation<SchPinVirtualParameter>();
    }
}
