/*
 * Turns a sheet-entry data object into a schematic engine object. It keeps the entry's optional
 * "CrossRef" parameter placed next to the entry's text. Side, style, IO type and arrow kind are
 * read from and written to DataObject. Harness colour and the last auto-computed cross-reference
 * position are kept in this object. When the entry is moved along its container edge, the
 * cross-reference label is either recomputed from the entry's location, text size and symbol
 * width, or shifted by the same offset if it had been placed elsewhere. Harness entries hide their
 * IO type: it reads as unknown and cannot be set.
 */
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Defaults.GlobalEngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using Basic;
using Rt_Schematic;
using rt_basic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    public class SchSheetEntry : SchBasicEntry, ISchSheetEntry, IBasicEntry, IGraphicalObject,
        IBasicContainer, ISch_SheetEntry, ISch_GraphicalObject, ISch_BasicContainer, ISchCrossReferenceObject,
        ISch_CrossReferenceObject
    {
        /// <summary>
        /// Held on this engine object rather than DataObject, so the parameter handling below never
        /// sets it.
        /// </summary>
        private uint harnessColor;
        /// <summary>
        /// Location last produced for the cross-reference label by the placement calculation. It is
        /// null until that calculation has run once, and it is compared against the label's actual
        /// location to tell whether the label is still in its default spot.
        /// </summary>
        private TLocation? autoCalculatedLocation;

        public new SchDataSheetEntry DataObject => GetDataObject() as SchDataSheetEntry;

        protected SchSheetEntry(SchDataSheetEntry dataObject) : base(dataObject)
        {
        }

        /// <summary>
        /// Instances are built only through this factory, so Init always runs right after
        /// construction.
        /// </summary>
        public static SchSheetEntry Create(SchDataSheetEntry dataObject)
        {
            var obj = new SchSheetEntry(dataObject);
            obj.Init();
            return obj;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataSheetEntry);
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            // Resets the harness colour to a fixed value each time defaults are applied, after the
            // base defaults.
            harnessColor = 0x00E7BCAD;
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSheetEntry;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Uses non-short-circuit | so every key is processed even after one reports a change;
            // the result is true if any call returned true. Each value is parsed as an int and
            // cast straight to its enum.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(
                       parameters,
                       "IOType",
                       (int v) => DataObject.SetIOType((TPortIO)v)
                   )
                   | ParameterUtils.Process(
                       parameters,
                       "Style",
                       (int v) => DataObject.SetStyle((TPortArrowStyle)v)
                   )
                   | ParameterUtils.Process(
                       parameters,
                       "Side",
                       (int v) => DataObject.SetSide((TLeftRightSide)v)
                   )
                   | ParameterUtils.Process(
                       parameters,
                       "ArrowKind",
                       (int v) => DataObject.SetArrowKind((TArrowKind)v)
                   );
        }

        public override string GetState_IdentifierString()
        {
            // A harness entry shows its harness type in literal braces, e.g. name "A" and type "H"
            // give "A {H}". Otherwise the IO type goes in parentheses.
            if (GetState_IsHarnessObject())
                return $"{GetState_Name()} {{{GetState_HarnessType()}}}";

            return $"{GetState_Name()} ({DataObject.GetIOType().GetStateStringPortIO()})";
        }

        public override void SetState_Side(TLeftRightSide value)
        {
            DataObject.SetSide(value);
        }

        public void SetState_Style(TPortArrowStyle value)
        {
            DataObject.SetStyle(value);
        }

        public void SetState_IOType(TPortIO value)
        {
            // Writes are silently ignored for harness entries, matching the getter below that
            // reports eUnknownIO for them.
            if (!GetState_IsHarnessObject()) DataObject.SetIOType(value);
        }

        public void SetState_ArrowKind(TArrowKind value)
        {
            DataObject.SetArrowKind(value);
        }

        public override TLeftRightSide GetState_Side()
        {
            return DataObject.GetSide();
        }

        public TPortArrowStyle GetState_Style()
        {
            return DataObject.GetStyle();
        }

        public void SetState_HarnessColor(uint value)
        {
            harnessColor = value;
        }

        public TArrowKind GetState_ArrowKind()
        {
            return DataObject.GetArrowKind();
        }

        public TPortIO GetState_IOType()
        {
            return GetState_IsHarnessObject()
                ? TPortIO.eUnknownIO
                : DataObject.GetIOType();
        }

        public ISchSheetSymbol GetState_OwnerSheetSymbol()
        {
            // Prefers the current Container and falls back to the original container; returns null
            // when neither is a sheet symbol.
            return (Container as IBasicContainer ?? GetState_OriginalContainer()) as ISchSheetSymbol;
        }

        public uint GetState_HarnessColor()
        {
            return harnessColor;
        }

        public override void SetLocationFromSideAndDistanceFromTop(
            IRectangularEntryContainer entriesContainer)
        {
            // The parameter may be absent; in that case only the base relocation happens.
            var crossRefParam = GetState_ParameterByName("CrossRef");

            var previousLocation = DataObject.GetLocation();
            // Must be evaluated before the base call moves the entry, because it compares the
            // label against a position derived from the entry's current location; it may also fill
            // autoCalculatedLocation as a side effect.
            bool isDefaultCrossRefPosition = IsDefaultCrossRefPosition(crossRefParam);
            base.SetLocationFromSideAndDistanceFromTop(entriesContainer);

            // With no cached auto position, there is nothing to compare against, so the label is
            // left where it is.
            if (crossRefParam == null || !autoCalculatedLocation.HasValue)
                return;

            if (isDefaultCrossRefPosition)
            {
                CalculateCrossRefPosition(crossRefParam);
            }
            else
            {
                // A label the user placed elsewhere keeps its relative offset; e.g. the entry
                // moving from (100,200) to (100,500) moves the label by (0,300).
                var locationOffset = DataObject.GetLocation().Subtract(previousLocation);
                crossRefParam.MoveByXY((int)locationOffset.X, (int)locationOffset.Y);
            }
        }

        public void SetState_CrossRef(string value)
        {
            // Null is stored as an empty string, so GetState_CrossRef never has to distinguish the
            // two.
            value ??= string.Empty;

            var crossRefParam = GetState_ParameterByName("CrossRef");
            if (crossRefParam != null)
            {
                crossRefParam.SetState_Text(value);
            }
            else
            {
                // The unit system comes from the owning document when there is one, otherwise from
                // the preference default; it selects which global defaults decide visibility.
                var unit = GetOwnerDocumentExt()?.GetState_UnitSystem()
                           ?? SchDataPreferences.Instance.GetDefaultUnitSystem();
                crossRefParam =
                    AddParameter(TParameterType.eParameter, "CrossRef", value);
                crossRefParam.SetState_ShowName(false);
                // Both name and value are made read-only and the name is not shown, so only the
                // text appears and it is changed through this method.
                crossRefParam.SetState_ReadOnlyState(TParameter_ReadOnlyState.eParameter_ReadOnlyStateName |
                                                     TParameter_ReadOnlyState.eParameter_ReadOnlyStateValue);
                crossRefParam.SetState_IsHidden(GetState_DefaultCrossRefHidden(unit));
                // Only a newly created label is auto-positioned; updating the text of an existing
                // one leaves its placement alone.
                CalculateCrossRefPosition(crossRefParam);
            }
        }

        public string GetState_CrossRef()
        {
            return GetState_ParameterByName("CrossRef")?.GetState_Text() ?? string.Empty;
        }

        public string GetState_CrossRefObjectsInfo()
        {
            return CrossReferenceObjectUtils.GetCrossRefObjectsInfo(this);
        }

        public void DeleteCrossRef()
        {
            var crossRefParam = GetState_ParameterByName("CrossRef");
            if (crossRefParam != null)
                RemoveParameter(crossRefParam);
        }

        public virtual void SetState_DefaultCrossRefHidden(TUnitSystem argUnitSystem, bool value)
        {
            // The setting lives on the shared global object for this object id and unit system; if
            // none exists, the call does nothing.
            if (ObjectsFactory.Instance.GetGlobalObject(GetState_ObjectId(), argUnitSystem) is
                GlobalSchSheetEntry globalEngineObject)
            {
                globalEngineObject.SetState_DefaultCrossRefHidden(argUnitSystem, value);
            }
        }

        public virtual bool GetState_DefaultCrossRefHidden(TUnitSystem argUnitSystem)
        {
            if (ObjectsFactory.Instance.GetGlobalObject(GetState_ObjectId(), argUnitSystem) is
                GlobalSchSheetEntry globalEngineObject)
            {
                return globalEngineObject.GetState_DefaultCrossRefHidden(argUnitSystem);
            }

            // Without a global object the label defaults to visible.
            return false;
        }

        public override int GetState_SymbolWidth()
        {
            // Symbol width is looked up per arrow kind and feeds the cross-reference offset.
            return Rt_Schematic.Consts.cSheetEntrySymbolWidths[GetState_ArrowKind()];
        }

        public ISch_SheetSymbol GetState_OwnerSchSheetSymbol()
        {
            return GetState_OwnerSheetSymbol() as ISch_SheetSymbol;
        }

        public override bool IsVertical()
        {
            // Any side whose enum value is greater than eRight counts as vertical; the placement
            // calculation branches on this.
            return DataObject.GetSide() > TLeftRightSide.eRight;
        }

        public override void SwapSide()
        {
            TLeftRightSide swapped;
            switch (GetState_Side())
            {
                case TLeftRightSide.eLeft:
                    swapped = TLeftRightSide.eRight;
                    break;
                case TLeftRightSide.eRight:
                    swapped = TLeftRightSide.eLeft;
                    break;
                case TLeftRightSide.eTop:
                    swapped = TLeftRightSide.eBottom;
                    break;
                case TLeftRightSide.eBottom:
                    swapped = TLeftRightSide.eTop;
                    break;
                default:
                    // Only the four listed sides can be swapped; any other value throws.
                    throw new ArgumentOutOfRangeException($"Unhandled value for sheet entry side: {GetState_Side()}");
            }

            SetState_Side(swapped);
        }

        public override void ToggleIOType()
        {
            switch (GetState_IOType())
            {
                case TPortIO.eInput:
                    SetState_IOType(TPortIO.eOutput);
                    break;
                case TPortIO.eOutput:
                    SetState_IOType(TPortIO.eInput);
                    break;
                // Unknown (which includes every harness entry) and bidirectional have no opposite,
                // so they are left unchanged.
                case TPortIO.eUnknownIO:
                case TPortIO.eBidirectional:
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"Unhandled value for sheet entry IO type: {GetState_IOType()}");
            }
        }

        private bool IsDefaultCrossRefPosition(ISchParameter crossRefParam)
        {
            if (crossRefParam != null)
            {
                var crossRefLocation = GetState_Location();
                // Returns false when the entry's own location is exactly the origin, without
                // computing or caching anything.
                if (crossRefLocation.X == 0 && crossRefLocation.Y == 0)
                {
                    return false;
                }

                if (!autoCalculatedLocation.HasValue)
                {
                    var (location, _, _) = CalculateCrossRefPositionInternal();
                    autoCalculatedLocation = location;
                }

                // The label is considered default only if it sits exactly at the cached auto
                // position, compared with GeometryUtils.LocationsEqual.
                return GeometryUtils.LocationsEqual(autoCalculatedLocation.Value, crossRefParam.GetState_Location());
            }

            return false;
        }

        private void CalculateCrossRefPosition(ISchParameter crossRefParam)
        {
            if (crossRefParam != null)
            {
                // Applies location, justification and orientation together and refreshes the
                // cache, so later default checks compare against this result.
                var (newLocation, newJustification, newOrientation) = CalculateCrossRefPositionInternal();
                crossRefParam.SetState_Location(newLocation);
                crossRefParam.SetState_Justification(newJustification);
                crossRefParam.SetState_Orientation(newOrientation);
                autoCalculatedLocation = newLocation;
            }
        }

        private (TLocation newLocation, TTextJustification newJustification, TRotationBy90 newOrientation)
            CalculateCrossRefPositionInternal()
        {
            var newLocation = GetState_Location();
            string text = GetState_DisplayString();
            int fontId = GetState_TextFontID();
            var calculator = IoCProvider.Resolve<Melnotro.Sch.Interfaces.Objects.IStringSizeCalculator>();
            // Text size is measured with the entry's display string and font at its location.
            // Absolute differences make the width and height positive whichever way the bounds are
            // ordered.
            var textBounds = calculator.GetStringBounds(newLocation, text, fontId);
            int textLength = Math.Abs(textBounds.Right - textBounds.Left);
            int textHeight = Math.Abs(textBounds.Top - textBounds.Bottom);
            
            // Fixed gap added beyond the symbol and text in both orientations.
            const int charDistance = 1000000;
            int pinLength = GetState_SymbolWidth();
            var side = GetState_Side();
            TTextJustification newJustification;
            TRotationBy90 newOrientation;

            if (IsVertical())
            {
                // Example for a bottom entry at (1000000,2000000) with symbol width 3000000, text
                // length 4000000 and height 600000: distance is 8000000, Y becomes 10000000, X
                // becomes 1300000, the label is left-justified and rotated 90 degrees.
                int distance = pinLength + textLength + charDistance;

                if (side == TLeftRightSide.eTop)
                {
                    newLocation.Y -= distance;
                    newJustification = TTextJustification.eJustify_Right;
                }
                else
                {
                    newLocation.Y += distance;
                    newJustification = TTextJustification.eJustify_Left;
                }

                // Half the text height is added to X to shift the rotated label sideways relative
                // to the entry's line.
                newLocation.X += textHeight / 2;
                newOrientation = TRotationBy90.e90Degrees;
            }
            else
            {
                int distance = pinLength + textLength + charDistance;

                // A left-side entry places its label toward +X, and any other horizontal side
                // places it toward -X; the justification is chosen so the text extends away from
                // the entry. For example, starting at X 1000000 with distance 8000000, a left
                // entry gives X 9000000 and a right entry gives X -7000000.
                if (side == TLeftRightSide.eLeft)
                {
                    newLocation.X += distance;
                    newJustification = TTextJustification.eJustify_Left;
                }
                else
                {
                    newLocation.X -= distance;
                    newJustification = TTextJustification.eJustify_Right;
                }

                // Half the text height is subtracted from Y to shift the horizontal label relative
                // to the entry's line.
                newLocation.Y -= textHeight / 2;
                newOrientation = TRotationBy90.e0Degrees;
            }

            return (newLocation, newJustification, newOrientation);
        }
    }
}
