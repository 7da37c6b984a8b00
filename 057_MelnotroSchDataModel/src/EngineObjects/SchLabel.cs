/*
 * Models a schematic text label on top of a SchDataLabel: text, URL, font, orientation,
 * justification and the mirror flag are read and written through the data object, while the
 * override display string, superscript string and cached text extents live in fields of this
 * class. Setting text evaluates it through an optional parameter evaluator, may derive or clear a
 * hyperlink from the result, and then re-measures the text. The cached xSize and ySize feed the
 * bounding rectangle builders, one per justification, each with a case per orientation. Rotation
 * and mirroring change the data object and remap justification, and legacy file format import and
 * export translate dot-prefixed keywords to and from '=' formulas. Instances are built through
 * Create so that Init applies defaults after construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using RT_Workspace;
using rt_basic;
using SCHInterfaces;
using Enums = Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Label engine object that answers both the Rt_Schematic label/hyperlink interfaces and the
    /// local ILabel/IHyperlink interfaces from the same state. Persistent attributes are delegated
    /// to DataObject; only display-side state is held in the fields below.
    /// </summary>
    public class SchLabel : SchTextObject, Rt_Schematic.ISch_Hyperlink, Rt_Schematic.ISch_Label, IHyperlink, ILabel
    {
        #region -- Variables

        /// <summary>
        /// When true, the display string and the internal calculated string both return
        /// overrideDisplayString instead of evaluating the text. SetState_OverrideDisplayString
        /// sets it from whether the override is non-empty, but SetState_IsDisplayStringOverridden
        /// and SetFromParameters can set it on their own.
        /// </summary>
        private bool isDisplayStringOverridden;
        /// <summary>
        /// Text shown in place of the evaluated label text while isDisplayStringOverridden is true;
        /// kept non-null by the constructor, the setter and SetState_Default.
        /// </summary>
        private string overrideDisplayString;
        /// <summary>
        /// Flag only stored and returned by its getter and setter here; nothing in this class reads
        /// it to change behavior.
        /// </summary>
        private bool formulaIsBeingCalculated;
        /// <summary>
        /// Superscript text used when the label's formula does not name a parameter found up the
        /// container chain; see GetState_SuperscriptString.
        /// </summary>
        private string superscriptString;
        /// <summary>
        /// Hover state, stored and returned only; no drawing or sizing logic in this class reads
        /// it.
        /// </summary>
        private bool isMouseOver;
        /// <summary>
        /// Cached extent of the displayed text along its reading direction, including any
        /// superscript and gap; the bounding rectangle builders treat it as vertical extent at 90
        /// and 270 degrees.
        /// </summary>
        private int xSize;
        /// <summary>
        /// Cached extent of the displayed text across its reading direction; it becomes the
        /// horizontal extent at 90 and 270 degrees.
        /// </summary>
        private int ySize;

        #endregion

        #region -- Properties

        /// <summary>
        /// Typed handle to the label's data object, assigned once in the constructor; every
        /// persistent getter and setter in this class goes through it.
        /// </summary>
        private SchDataLabel DataObject
        {
            get;
        }

        #endregion

        #region -- Constructors

        /// <summary>
        /// Protected so callers go through Create, which runs Init after the object is fully
        /// constructed.
        /// </summary>
        protected SchLabel(SchDataLabel dataObject)
            : base(dataObject)
        {
            overrideDisplayString = string.Empty;
            superscriptString = string.Empty;
            // If no data object is passed, falls back to the base container's data object cast to
            // SchDataLabel; that cast yields null when the base object is of another type.
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataLabel;
        }

        #endregion

        #region -- ISch_ juju

        #region -- Create

        /// <summary>
        /// Factory that constructs and then initializes; Init calls virtual SetState_Default, so it
        /// must run after the constructor has set DataObject and the string fields.
        /// </summary>
        public static SchLabel Create(SchDataLabel dataObject)
        {
            SchLabel schLabel = new SchLabel(dataObject);
            schLabel.Init();
            return schLabel;
        }

        #endregion

        #region -- Init

        /// <summary>
        /// Lets the base class make new instances of the same kind; a data object that is not a
        /// SchDataLabel arrives as null and takes the constructor's fallback path.
        /// </summary>
        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataLabel);
        }

        /// <summary>
        /// Runs base initialization first, then resets label fields to defaults for the preferred
        /// unit system, marking the object as new and passing along whether it was created from a
        /// data object.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem(), isNewObject: true, CreatedByDataObject);
        }

        #endregion

        #region -- SetFromParameters

        /// <summary>
        /// Applies a key/value parameter set. The non-short-circuit | makes every
        /// ParameterUtils.Process call run even after one returns true, so all present keys are
        /// applied and the result is true if any of them was. "S" and "Text" both go through
        /// SetState_Text, so when both are present the later "Text" value wins; "URL" is written
        /// straight to the data object last, bypassing SetState_Url and its font restyle.
        /// </summary>
        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "S", SetState_Text)
                   | ParameterUtils.Process(parameters, "Text", SetState_Text)
                   | ParameterUtils.Process(parameters, "OverrideDisplayString", delegate(string v) { overrideDisplayString = v; })
                   | ParameterUtils.Process(parameters, "Orientation", delegate(int v) { SetState_Orientation((Enums.TRotationBy90)v); })
                   | ParameterUtils.Process(parameters, "FontID",
                                            delegate(string v)
                                            {
                                                // The font description is mapped to an id by the
                                                // font manager; only a positive id is applied, so
                                                // unmatched descriptions leave the current font
                                                // unchanged.
                                                int fontIdFromDescription = SchDataFontManager.Instance.GetFontIdFromDescription(v);
                                                if (fontIdFromDescription > 0) SetState_FontId(fontIdFromDescription);
                                            })
                   | ParameterUtils.Process(parameters, "IsMirrored", SetState_IsMirrored, GetState_IsMirrored)
                   | ParameterUtils.Process(parameters, "IsDisplayStringOverridden", SetState_IsDisplayStringOverridden, GetState_IsDisplayStringOverridden)
                   | ParameterUtils.Process(parameters, "URL", DataObject.SetUrl);
        }

        #endregion

        #region -- Setters

        /// <summary>
        /// Compares the current font id with the new one before storing it, so the text rectangle
        /// is invalidated only when the value actually changes.
        /// </summary>
        public void SetState_FontId(int fontId)
        {
            InvalidateTextRectIfNotEqual(DataObject.GetFontID(), fontId);
            DataObject.SetFontID(fontId);
        }

        /// <summary>
        /// Invalidation compares against the stored orientation, so it must run before
        /// SetOrientation overwrites it.
        /// </summary>
        public void SetState_Orientation(Enums.TRotationBy90 value)
        {
            InvalidateTextRectIfNotEqual(DataObject.GetOrientation(), value);
            DataObject.SetOrientation(value);
        }

        /// <summary>
        /// Stores new text, re-evaluates it, keeps the URL in step with the evaluated text, and
        /// finally re-measures the label. Null text is stored as an empty string.
        /// </summary>
        public override void SetState_Text(string text)
        {
            string oldText = DataObject.GetText();
            string currentUrl = DataObject.GetUrl();
            var isHyperlink = string.Equals(oldText, currentUrl) || string.Equals("http://" + oldText, currentUrl);
            string evaluatedString = text ?? string.Empty;

            DataObject.SetText(evaluatedString);
            var calculatedString = string.Empty;
            try
            {
                // Evaluation may throw; in that case the old text is restored and calculatedString
                // stays empty, so no URL is derived from the failed text. Invalidation is skipped
                // on that path too, since it sits after the call inside the try.
                calculatedString = GetState_CalculatedValueStringInternal();
                InvalidateTextRectIfNotEqual(oldText, evaluatedString);
            }
            catch
            {
                DataObject.SetText(oldText);
            }
            // Subclasses can turn off the hyperlink handling by overriding CanHyperlink; then the
            // URL is left untouched.
            if (CanHyperlink())
            {
                if (RtUtilEx.IsWebsite(calculatedString))
                {
                    if (RtUtilEx.IsUrl(calculatedString))
                    {
                        SetState_Url(calculatedString);
                    }
                    else
                    {
                        SetState_Url("http://" + calculatedString);
                    }
                }
                else if (isHyperlink)
                {
                    SetState_Url(string.Empty);
                }
            }

            // Recomputed last so the cached sizes reflect the final text, which may have been
            // rolled back by the catch above.
            SetState_xSizeySize();
        }

        /// <summary>
        /// Overwrites the cached width directly; the next SetState_xSizeySize call, including the
        /// one CalculateBoundingRectangle makes, replaces it with a measured value.
        /// </summary>
        public void SetState_XSize(int size)
        {
            xSize = size;
        }

        /// <summary>
        /// Same as SetState_XSize: a later measurement replaces this value.
        /// </summary>
        public void SetState_YSize(int size)
        {
            ySize = size;
        }
        /// <summary>
        /// Invalidation happens only when the justification differs from the stored one, and must
        /// precede the store.
        /// </summary>
        public void SetState_Justification(Enums.TTextJustification value)
        {
            InvalidateTextRectIfNotEqual(DataObject.GetJustification(), value);
            DataObject.SetJustification(value);
        }

        /// <summary>
        /// Null becomes empty. Setting any non-empty string also turns the override on, and setting
        /// an empty string turns it off, so this setter alone controls both fields.
        /// </summary>
        public void SetState_OverrideDisplayString(string value)
        {
            string text = value ?? string.Empty;
            InvalidateTextRectIfNotEqual(text, overrideDisplayString);
            overrideDisplayString = text;
            isDisplayStringOverridden = overrideDisplayString.Length != 0;
        }

        public void SetState_IsMirrored(bool value)
        {
            InvalidateTextRectIfNotEqual(DataObject.GetIsMirrored(), value);
            DataObject.SetIsMirrored(value);
        }

        public void SetState_IsMouseOver(bool value)
        {
            isMouseOver = value;
        }
        
        /// <summary>
        /// Changes the override flag without touching the override string; the text rectangle is
        /// invalidated only on an actual change.
        /// </summary>
        public void SetState_IsDisplayStringOverridden(bool value)
        {
            if (isDisplayStringOverridden != value)
            {
                isDisplayStringOverridden = value;
                InvalidateTextRect();
            }
        }

        public void SetState_FormulaIsBeingCalculated(bool value)
        {
            formulaIsBeingCalculated = value;
        }

        public override string GetState_Text()
        {
            return DataObject.GetText();
        }

        public int GetState_FontId()
        {
            return DataObject.GetFontID();
        }

        /// <summary>
        /// Derives the superscript font from the label's own font id through the base-class helper,
        /// so it follows any font change.
        /// </summary>
        public int GetState_SuperscriptFontId()
        {
            return GetSuperscriptFontIdInternal(GetState_FontId());
        }

        /// <summary>
        /// When the text is a formula, a parameter with that name found by walking up the
        /// containers supplies the superscript; otherwise, or when no such parameter exists, the
        /// label's own superscriptString is used.
        /// </summary>
        public string GetState_SuperscriptString()
        {
            string formula = GetState_Formula();
            if (formula.Length != 0)
            {
                ISchParameter constParam = GetState_ParameterByNameInContainer(formula);
                if (constParam != null) return constParam.GetState_SuperscriptString();
            }

            return superscriptString;
        }

        public Enums.TRotationBy90 GetState_Orientation()
        {
            return DataObject.GetOrientation();
        }

        public int GetState_XSize()
        {
            return xSize;
        }

        public int GetState_YSize()
        {
            return ySize;
        }

        public Enums.TTextJustification GetState_Justification()
        {
            return DataObject.GetJustification();
        }

        /// <summary>
        /// Returns the override string when the override flag is on. Otherwise the text is
        /// evaluated, and whether special strings are converted depends on the
        /// ConvertSpecialStrings preference.
        /// </summary>
        public virtual string GetState_DisplayString()
        {
            if (isDisplayStringOverridden)
            {
                return overrideDisplayString;
            }
            else
            {
                bool evaluateFormula = SchDataPreferences.Instance.GetConvertSpecialStrings();

                return GetState_CalculatedValue(evaluateFormula);
            }
        }

       

        /// <summary>
        /// Virtual so subclasses can draw with a different font than the stored one; here it is the
        /// stored font id.
        /// </summary>
        public virtual int GetState_DisplayFontId()
        {
            return GetState_FontId();
        }

        public virtual uint GetState_DisplayColor()
        {
            return GetState_Color();
        }

        
        /// <summary>
        /// Extracts the formula part of the stored raw text; see GetState_FormulaFromText for what
        /// counts as a formula.
        /// </summary>
        public string GetState_Formula()
        {
            return GetState_FormulaFromText(DataObject.GetText());
        }

        public virtual string GetState_CalculatedValueString()
        {
            return GetState_CalculatedValueStringInternal();
        }

        /// <summary>
        /// Picks the superscript preference by object kind: ports and power objects use their own
        /// preferences, and labels use one only when their formula names the sheet number or
        /// document number system parameter, compared case-insensitively. Any other combination
        /// returns false.
        /// </summary>
        public bool CanDisplaySuperScript()
        {
            Enums.TObjectId objectId = GetState_ObjectId();
            if (objectId == Enums.TObjectId.eport)
            {
                return CanDisplaySuperScriptString(SchDataPreferences.Instance.GetSuperscriptDesignator(), GetState_DisplayString(), GetState_SuperScriptDisplayString());
            }

            if (objectId == Enums.TObjectId.ePowerObject)
            {
                return CanDisplaySuperScriptString(SchDataPreferences.Instance.GetSuperscriptNetLabel(), GetState_DisplayString(), GetState_SuperScriptDisplayString());
            }

            string formula = GetState_Formula();
            string sheetNumberParamName = Consts.cSystemParameterNames[TSystemParameterKind.skSheetNumber];
            if (objectId == Enums.TObjectId.eLabel &&
                string.Equals(formula, sheetNumberParamName, StringComparison.OrdinalIgnoreCase))
            {
                return CanDisplaySuperScriptString(SchDataPreferences.Instance.GetSuperscriptSheetNumber(), GetState_DisplayString(), GetState_SuperScriptDisplayString());
            }

            string documentNumberParamName = Consts.cSystemParameterNames[TSystemParameterKind.skDocumentNumber];
            if (objectId == Enums.TObjectId.eLabel &&
                string.Equals(formula, documentNumberParamName, StringComparison.OrdinalIgnoreCase))
            {
                return CanDisplaySuperScriptString(SchDataPreferences.Instance.GetSuperscriptDocumentNumber(), GetState_DisplayString(), GetState_SuperScriptDisplayString());
            }
            
            return false;
        }

        /// <summary>
        /// Always evaluates formulas, unlike GetState_DisplayString, and ignores the override flag.
        /// </summary>
        public virtual string GetState_SimpleCalculatedString()
        {
            return GetState_CalculatedValue(true);
        }

        public string GetState_OverrideDisplayString()
        {
            return overrideDisplayString;
        }

        public bool GetState_IsMirrored()
        {
            return DataObject.GetIsMirrored();
        }

        /// <summary>
        /// Orientation used for drawing, which the data object derives from the stored orientation
        /// and the DisplayStringsAsRotated preference.
        /// </summary>
        public Enums.TRotationBy90 GetState_DrawOrientation()
        {
            bool displayStringsAsRotated = SchDataPreferences.Instance.GetDisplayStringsAsRotated();
            return DataObject.GetDisplayOrientation(displayStringsAsRotated);
        }

        #region SuperScriptDisplayString

        /// <summary>
        /// Shortens a comma-separated superscript to its first item, adding ", ..." when a further
        /// item exists. For "A, B, C": the first ", " is at index 1, firstItem is "A", the
        /// remainder after the comma is " B, C", secondItem becomes " B", and the result is "A,
        /// ...". With no separator the whole string is returned unchanged, and an empty first item
        /// gives an empty result.
        /// </summary>
        public string GetState_SuperScriptDisplayString()
        {
            string superscriptString = GetState_SuperscriptString();
            int separatorIndex = superscriptString.IndexOf(", ", StringComparison.OrdinalIgnoreCase);

            string firstItem;
            string secondItem = null;
            if (separatorIndex < 0)
            {
                firstItem = superscriptString;
                secondItem = string.Empty;
            }
            else
            {
                firstItem = superscriptString.Substring(0, separatorIndex);
                // The cut is one character past the comma, so the remainder keeps the space that
                // followed it; only its emptiness matters for the ", ..." suffix.
                superscriptString = superscriptString.Substring(separatorIndex + 1);

                if (!string.IsNullOrEmpty(superscriptString))
                {
                    separatorIndex = superscriptString.IndexOf(", ", StringComparison.OrdinalIgnoreCase);
                    if (separatorIndex < 0)
                    {
                        secondItem = superscriptString;
                    }
                    else
                    {
                        secondItem = superscriptString.Substring(0, separatorIndex);
                    }
                }
            }

            string displayString = string.Empty;
            if (!string.IsNullOrEmpty(firstItem))
            {
                displayString = firstItem;
                if (!string.IsNullOrEmpty(secondItem) && !string.IsNullOrEmpty(displayString)) displayString += ", ...";
            }

            return displayString;
        }

        #endregion

        #region Url

        public string GetState_Url()
        {
            return DataObject.GetUrl();
        }

        /// <summary>
        /// Null becomes empty. Only a real change stores the URL, restyles the font for the new
        /// hyperlink state and invalidates the text rectangle, so repeating the same URL has no
        /// effect.
        /// </summary>
        public void SetState_Url(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }

            if (!string.Equals(DataObject.GetUrl(), value))
            {
                DataObject.SetUrl(value);
                ChangeFontToHyperlinkStyle();
                InvalidateTextRect();
            }
        }

        /// <summary>
        /// Does nothing when hyperlinks are disabled. Otherwise it takes the id that FontDetails
        /// reports once its underline flag matches whether a URL is present, and applies it through
        /// SetState_FontId so the rectangle is invalidated on change.
        /// </summary>
        public void ChangeFontToHyperlinkStyle()
        {
            if (!CanHyperlink())
            {
                return;
            }

            var fontDetails = new FontDetails(DataObject.GetFontID());
            fontDetails.Underline = IsHyperlink();
            SetState_FontId(fontDetails.Id);
            // The color is set to this fixed value both when a URL is set and when it is cleared.
            SetState_Color(8388608);
        }

        #endregion

        public bool GetState_IsMouseOver()
        {
            return isMouseOver;
        }

        public bool GetState_IsDisplayStringOverridden()
        {
            return isDisplayStringOverridden;
        }

        /// <summary>
        /// The string SetState_Text tests for a website: the override string when the override is
        /// on, else the text evaluated with formulas always converted.
        /// </summary>
        private string GetState_CalculatedValueStringInternal()
        {
            return isDisplayStringOverridden
                       ? overrideDisplayString
                       : GetState_CalculatedValue(true);
        }

        public bool GetState_FormulaIsBeingCalculated()
        {
            return formulaIsBeingCalculated;
        }

        /// <summary>
        /// Lets the data object choose a font id to match the orientation and the
        /// DisplayStringsAsRotated preference; called after rotation, legacy import and property
        /// editing.
        /// </summary>
        public void UpDateFontFromOrientation()
        {
            bool isHorizontal = SchDataPreferences.Instance.GetDisplayStringsAsRotated();
            DataObject.UpdateFontIDFromOrientation(isHorizontal);
        }


        /// <summary>
        /// Copies only font, color, area color and orientation to another label; justification,
        /// mirroring and text are not copied.
        /// </summary>
        public virtual void CopyTo_DisplayAttributes(ILabel l)
        {
            l.SetState_FontId(DataObject.GetFontID());
            l.SetState_Color(GetState_Color());
            l.SetState_AreaColor(GetState_AreaColor());
            l.SetState_Orientation(GetState_Orientation());
        }

        public void SetState_SuperscriptString(string s)
        {
            superscriptString = s ?? string.Empty;
        }

        /// <summary>
        /// Hook for subclasses; in this class every label may carry a hyperlink.
        /// </summary>
        protected virtual bool CanHyperlink()
        {
            return true;
        }

        #endregion

        #endregion

        #region -- Copy

        /// <summary>
        /// After the base copy, copies the fields held on this class rather than in the data
        /// object, so a duplicate keeps its override, superscript and cached sizes; it does nothing
        /// extra when the target is not a SchLabel.
        /// </summary>
        protected override void CopyFieldsTo(SchBasicContainer container)
        {
            base.CopyFieldsTo(container);
            if (container is SchLabel schLabel)
            {
                schLabel.overrideDisplayString = overrideDisplayString;
                schLabel.superscriptString = superscriptString;
                schLabel.xSize = xSize;
                schLabel.ySize = ySize;
                schLabel.isDisplayStringOverridden = isDisplayStringOverridden;
            }
        }
        /// <summary>
        /// Measures the display string at the current location in the display font and stores the
        /// absolute width and height. When a superscript exists and may be shown, the shortened
        /// superscript is measured in the superscript font, and its width plus a fixed 200000 is
        /// added to xSize; ySize stays the main text's height. Example: main width 500000 and
        /// superscript width 300000 give xSize 1000000.
        /// </summary>
        public override void SetState_xSizeySize()
        {
            Basic.TCoordRect stringBounds = IoCProvider.Resolve<IStringSizeCalculator>().GetStringBounds(GetState_Location(), GetState_DisplayString(), GetState_DisplayFontId());
            xSize = MathHelper.AbsSafe(stringBounds.Width());
            ySize = MathHelper.AbsSafe(stringBounds.Height());
            if (
                !string.IsNullOrEmpty(GetState_SuperscriptString()) && CanDisplaySuperScript())
            {
                stringBounds = IoCProvider.Resolve<IStringSizeCalculator>().GetStringBounds(GetState_Location(), GetState_SuperScriptDisplayString(), GetState_SuperscriptFontId());
                xSize = xSize + 200000 + Math.Abs(stringBounds.Width());
            }
        }

        /// <summary>
        /// The label's anchor location also serves as its center location.
        /// </summary>
        public override TLocation GetState_CenterLocation()
        {
            return GetState_Location();
        }

        /// <summary>
        /// Re-measures first so the rectangle matches the current text, then builds it for the
        /// stored justification. An unlisted justification yields a default rectangle.
        /// </summary>
        protected override Basic.TCoordRect CalculateBoundingRectangle()
        {
            SetState_xSizeySize();
            switch (DataObject.GetJustification())
            {
                case Enums.TTextJustification.BottomLeft:
                    return GetStateBoundingRectangle_BottomLeft();
                case Enums.TTextJustification.BottomCenter:
                    return GetStateBoundingRectangle_BottomCenter();
                case Enums.TTextJustification.BottomRight:
                    return GetStateBoundingRectangle_BottomRight();
                case Enums.TTextJustification.CenterLeft:
                    return GetStateBoundingRectangle_CenterLeft();
                case Enums.TTextJustification.Center:
                    return GetStateBoundingRectangle_Center();
                case Enums.TTextJustification.CenterRight:
                    return GetStateBoundingRectangle_CenterRight();
                case Enums.TTextJustification.TopLeft:
                    return GetStateBoundingRectangle_TopLeft();
                case Enums.TTextJustification.TopCenter:
                    return GetStateBoundingRectangle_TopCenter();
                case Enums.TTextJustification.TopRight:
                    return GetStateBoundingRectangle_TopRight();
                default:
                    return default(Basic.TCoordRect);
            }
        }

        public override string GetState_IdentifierString()
        {
            return GetState_DisplayString();
        }

        /// <summary>
        /// Opens the properties panel as a modal dialog and reports success regardless of what the
        /// user does there.
        /// </summary>
        public override bool Import_FromUser()
        {
            IPPUtils.ShowPropertiesPanelModalDialog(this);
            return true;
        }
        /// <summary>
        /// After base defaults, clears the override and superscript strings, turns the override
        /// off, and takes the cached sizes from per-unit-system default tables indexed by the given
        /// unit.
        /// </summary>
        public override void SetState_Default(Enums.TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            overrideDisplayString = string.Empty;
            superscriptString = string.Empty;
            xSize = Rt_Schematic.Consts.cDefaultLabelXSize[unit];
            ySize = Rt_Schematic.Consts.cDefaultLabelYSize[unit];
            isDisplayStringOverridden = false;
        }

        /// <summary>
        /// Writes the rotated orientation straight to the data object, refreshes the font for the
        /// new orientation, then rotates the location about the given center. The direct write
        /// skips SetState_Orientation's change check, so the explicit InvalidateTextRect at the end
        /// is required.
        /// </summary>
        public override void RotateBy90(TLocation centerLocation, Enums.TRotationBy90 rotateBy)
        {
            Enums.TRotationBy90 orientation = DataObject.GetOrientation();
            DataObject.SetOrientation(orientation.RotateLeft(rotateBy));

            UpDateFontFromOrientation();

            TLocation tLocation = GetState_Location();
            tLocation = GeometryUtils.RotateLocation(centerLocation, rotateBy, tLocation);
            SetState_Location(tLocation);
            InvalidateTextRect();
        }

        /// <summary>
        /// Toggles the mirror flag and remaps justification before the base mirror runs; the remap
        /// reads orientation, which mirroring does not change here.
        /// </summary>
        public override void Mirror(TLocation axisLocation)
        {
            DataObject.SetIsMirrored(!DataObject.GetIsMirrored());
            MirrorJustification();
            base.Mirror(axisLocation);
        }
        /// <summary>
        /// Skips labels whose text is a formula, so formulas are never altered. Otherwise it
        /// increments the raw stored text using incStringA and the leading-zero option, then
        /// invalidates the rectangle, because the text is written directly to the data object.
        /// </summary>
        public override void IncrementString(string incStringA, string incStringB, bool removeLeadingZero)
        {
            incStringA = incStringA ?? string.Empty;
            incStringB = incStringB ?? string.Empty;
            if (!string.IsNullOrEmpty(GetState_Formula()))
            {
                return;
            }

            string text = DataObject.GetText();
            RtUtilEx.GeneralStringInc(ref text, incStringA, removeLeadingZero);
            DataObject.SetText(text);
            InvalidateTextRect();
        }

        public override void PostProcess_Import_FromUser()
        {
            UpDateFontFromOrientation();
            base.PostProcess_Import_FromUser();
        }

        #region -- VCS Information

        /// <summary>
        /// Runs the helper lookup synchronously on the main context and returns its result.
        /// </summary>
        protected string GetVcsRevisionString()
        {
            return ContextSwitcher.MainContextSync(() => SchDataModel.Instance.Helper.TLabel_GetVcsRevisionString(this));
        }

        #endregion

        #region -- Owner

        /// <summary>
        /// Walks up the containers, using the original container whenever the current one has none,
        /// and returns the first component it meets. Returns null when the direct container is not
        /// an IBasicContainer or the chain ends without a component.
        /// </summary>
        public ISchComponent GetOwnerComponent()
        {
            if (Container is not IBasicContainer basicContainer)
            {
                return null;
            }

            while (basicContainer != null)
            {
                if (basicContainer is ISchComponent comp)
                {
                    return comp;
                }

                basicContainer = basicContainer.GetState_Container() ?? basicContainer.GetState_OriginalContainer();
            }

            return null;
        }

        #endregion

        #region -- Hashing

        /// <summary>
        /// Falls back to "*" when no owner component is found or it has no description.
        /// </summary>
        public string GetOwnerDescription()
        {
            return GetOwnerComponent()?.GetState_ComponentDescription() ?? "*";
        }

        /// <summary>
        /// Adds the label's data-object attributes under fixed names after the base fields; the
        /// fields held on this class are not part of the hash.
        /// </summary>
        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            this.AddFieldToHash(parameters, "Orientation", DataObject.GetOrientation());
            this.AddFieldToHash(parameters, "Justification", DataObject.GetJustification());
            this.AddFieldToHash(parameters, "IsMirrored", DataObject.GetIsMirrored());
            this.AddFieldToHash(parameters, "Text", DataObject.GetText());
            this.AddFieldToHash(parameters, "Url", DataObject.GetUrl());
            this.AddFieldToHash(parameters, "FontId", DataObject.GetFontID());
        }

        #endregion

        #region -- DataModel/Data Methods

        /// <summary>
        /// In this class the object id is always eLabel, which decides the branch
        /// CanDisplaySuperScript takes.
        /// </summary>
        public override Enums.TObjectId GetState_ObjectId()
        {
            return Enums.TObjectId.eLabel;
        }

        /// <summary>
        /// For v1 files, rewrites the legacy formula text into '=' formula syntax: known dot
        /// keywords map to the matching system parameter names, case-insensitively, and any other
        /// dot-prefixed text has its dot removed and is lowercased, for example ".TITLE" becomes
        /// "=title". Text without a leading dot is kept as-is. The result goes through
        /// SetState_Text, so it is evaluated, may set a URL and is re-measured. Both v1 and v2
        /// files then get their font refreshed from the orientation.
        /// </summary>
        public override void HandleAfterImportEvent(TFileFormatVersion fileFormatVersion)
        {
            base.HandleAfterImportEvent(fileFormatVersion);
            if (fileFormatVersion == TFileFormatVersion.v1)
            {
                string formulaText = DataObject.GetFormulaText();
                string newText;
                if (string.Equals(formulaText, ".DATE", StringComparison.OrdinalIgnoreCase))
                    newText = "=" + Consts.cSystemParameterNames[TSystemParameterKind.skSysCurrentDate];
                else if (string.Equals(formulaText, ".TIME", StringComparison.OrdinalIgnoreCase))
                    newText = "=" + Consts.cSystemParameterNames[TSystemParameterKind.skSysCurrentTime];
                else if (string.Equals(formulaText, ".DOC_FILE_NAME", StringComparison.OrdinalIgnoreCase))
                    newText = "=" + Consts.cSystemParameterNames[TSystemParameterKind.skDocumentFullPathAndName];
                else if (string.Equals(formulaText, ".DOC_FILE_NAME_NO_PATH", StringComparison.OrdinalIgnoreCase))
                    newText = "=" + Consts.cSystemParameterNames[TSystemParameterKind.skDocumentFileName];
                else if (!string.IsNullOrEmpty(formulaText) && formulaText.StartsWith("."))
                    newText = "=" + formulaText.Substring(1).ToLower();
                else
                    newText = formulaText;

                SetState_Text(newText);
            }

            if (fileFormatVersion == TFileFormatVersion.v1 || fileFormatVersion == TFileFormatVersion.v2)
                UpDateFontFromOrientation();
        }

        /// <summary>
        /// For v1 files, writes the legacy formula text: a formula matching a known system
        /// parameter name, compared case-insensitively, becomes its dot keyword. Anything else,
        /// including non-formula text, is written as the stored text unchanged.
        /// </summary>
        public override void HandleBeforeExportEvent(TFileFormatVersion fileFormatVersion)
        {
            base.HandleBeforeExportEvent(fileFormatVersion);
            if (fileFormatVersion == TFileFormatVersion.v1)
            {
                string formula = GetState_Formula();
                if (string.Equals(formula, Consts.cSystemParameterNames[TSystemParameterKind.skSysCurrentDate],
                                  StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".DATE");
                else if (string.Equals(formula, Consts.cSystemParameterNames[TSystemParameterKind.skSysCurrentTime],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".TIME");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skDocumentFullPathAndName],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".DOC_FILE_NAME");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skDocumentFileName],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".DOC_FILE_NAME_NO_PATH");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skOrganization],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".ORGANIZATION");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skAddress1],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".ADDRESS1");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skAddress2],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".ADDRESS2");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skAddress3],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".ADDRESS3");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skAddress4],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".ADDRESS4");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skTitle],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".TITLE");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skDocumentNumber],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".DOCUMENTNUMBER");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skRevision],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".REVISION");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skSheetNumber],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".SHEETNUMBER");
                else if (string.Equals(formula,
                                       Consts.cSystemParameterNames[TSystemParameterKind.skSheetTotal],
                                       StringComparison.OrdinalIgnoreCase))
                    DataObject.SetFormulaText(".SHEETTOTAL");
                else
                    DataObject.SetFormulaText(GetState_Text());
            }
        }
        /// <summary>
        /// A formula is text starting with "=" and containing no "["; the formula is everything
        /// after the "=". Examples: "=SheetNumber" gives "SheetNumber", while "=[x]", "abc", null
        /// and empty give an empty string.
        /// </summary>
        public string GetState_FormulaFromText(string text)
        {
            if (string.IsNullOrEmpty(text) || !text.StartsWith("=") || text.Contains("["))
            {
                return string.Empty;
            }

            return text.Substring(1);
        }
        #endregion

        #region -- Mirror/Rotate

        

        /// <summary>
        /// Remaps justification for a mirror. At 0 and 180 degrees left and right swap; at 90 and
        /// 270 degrees top and bottom swap, because the text then runs vertically. Center has no
        /// mirrored counterpart and stays unchanged.
        /// </summary>
        private void MirrorJustification()
        {
            switch (DataObject.GetJustification())
            {
                case Enums.TTextJustification.BottomLeft:
                    MirrorJustification_BottomLeft();
                    break;
                case Enums.TTextJustification.BottomCenter:
                    MirrorJustification_BottomCenter();
                    break;
                case Enums.TTextJustification.BottomRight:
                    MirrorJustification_BottomRight();
                    break;
                case Enums.TTextJustification.CenterLeft:
                    MirrorJustification_CenterLeft();
                    break;
                case Enums.TTextJustification.Center:
                    MirrorJustification_Center();
                    break;
                case Enums.TTextJustification.CenterRight:
                    MirrorJustification_CenterRight();
                    break;
                case Enums.TTextJustification.TopLeft:
                    MirrorJustification_TopLeft();
                    break;
                case Enums.TTextJustification.TopCenter:
                    MirrorJustification_TopCenter();
                    break;
                case Enums.TTextJustification.TopRight:
                    MirrorJustification_TopRight();
                    break;
            }
        }

        /// <summary>
        /// BottomLeft becomes TopLeft when the text is vertical (90 or 270 degrees) and BottomRight
        /// when it is horizontal; the default case covers 0 degrees.
        /// </summary>
        private void MirrorJustification_BottomLeft()
        {
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    DataObject.SetJustification(Enums.TTextJustification.TopLeft);
                    break;
                case Enums.TRotationBy90.Degrees180:
                    DataObject.SetJustification(Enums.TTextJustification.BottomRight);
                    break;
                case Enums.TRotationBy90.Degrees270:
                    DataObject.SetJustification(Enums.TTextJustification.TopLeft);
                    break;
                default:
                    DataObject.SetJustification(Enums.TTextJustification.BottomRight);
                    break;
            }
        }

        /// <summary>
        /// BottomCenter stays centered along the text when horizontal, and only flips to TopCenter
        /// at 90 and 270 degrees.
        /// </summary>
        private void MirrorJustification_BottomCenter()
        {
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    DataObject.SetJustification(Enums.TTextJustification.TopCenter);
                    break;
                case Enums.TRotationBy90.Degrees180:
                    DataObject.SetJustification(Enums.TTextJustification.BottomCenter);
                    break;
                case Enums.TRotationBy90.Degrees270:
                    DataObject.SetJustification(Enums.TTextJustification.TopCenter);
                    break;
                default:
                    DataObject.SetJustification(Enums.TTextJustification.BottomCenter);
                    break;
            }
        }

        /// <summary>
        /// BottomRight becomes TopRight when vertical and BottomLeft when horizontal.
        /// </summary>
        private void MirrorJustification_BottomRight()
        {
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    DataObject.SetJustification(Enums.TTextJustification.TopRight);
                    break;
                case Enums.TRotationBy90.Degrees180:
                    DataObject.SetJustification(Enums.TTextJustification.BottomLeft);
                    break;
                case Enums.TRotationBy90.Degrees270:
                    DataObject.SetJustification(Enums.TTextJustification.TopRight);
                    break;
                default:
                    DataObject.SetJustification(Enums.TTextJustification.BottomLeft);
                    break;
            }
        }

        /// <summary>
        /// CenterLeft is unchanged when vertical, since the swap there is top/bottom, and becomes
        /// CenterRight when horizontal.
        /// </summary>
        private void MirrorJustification_CenterLeft()
        {
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    DataObject.SetJustification(Enums.TTextJustification.CenterLeft);
                    break;
                case Enums.TRotationBy90.Degrees180:
                    DataObject.SetJustification(Enums.TTextJustification.CenterRight);
                    break;
                case Enums.TRotationBy90.Degrees270:
                    DataObject.SetJustification(Enums.TTextJustification.CenterLeft);
                    break;
                default:
                    DataObject.SetJustification(Enums.TTextJustification.CenterRight);
                    break;
            }
        }

        /// <summary>
        /// Centered text is symmetric both ways, so mirroring leaves it as it is.
        /// </summary>
        private void MirrorJustification_Center()
        {
        }

        /// <summary>
        /// CenterRight is unchanged when vertical and becomes CenterLeft when horizontal.
        /// </summary>
        private void MirrorJustification_CenterRight()
        {
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    DataObject.SetJustification(Enums.TTextJustification.CenterRight);
                    break;
                case Enums.TRotationBy90.Degrees180:
                    DataObject.SetJustification(Enums.TTextJustification.CenterLeft);
                    break;
                case Enums.TRotationBy90.Degrees270:
                    DataObject.SetJustification(Enums.TTextJustification.CenterRight);
                    break;
                default:
                    DataObject.SetJustification(Enums.TTextJustification.CenterLeft);
                    break;
            }
        }

        /// <summary>
        /// TopLeft becomes BottomLeft when vertical and TopRight when horizontal.
        /// </summary>
        private void MirrorJustification_TopLeft()
        {
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    DataObject.SetJustification(Enums.TTextJustification.BottomLeft);
                    break;
                case Enums.TRotationBy90.Degrees180:
                    DataObject.SetJustification(Enums.TTextJustification.TopRight);
                    break;
                case Enums.TRotationBy90.Degrees270:
                    DataObject.SetJustification(Enums.TTextJustification.BottomLeft);
                    break;
                default:
                    DataObject.SetJustification(Enums.TTextJustification.TopRight);
                    break;
            }
        }

        /// <summary>
        /// TopCenter only flips, to BottomCenter, at 90 and 270 degrees.
        /// </summary>
        private void MirrorJustification_TopCenter()
        {
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    DataObject.SetJustification(Enums.TTextJustification.BottomCenter);
                    break;
                case Enums.TRotationBy90.Degrees180:
                    DataObject.SetJustification(Enums.TTextJustification.TopCenter);
                    break;
                case Enums.TRotationBy90.Degrees270:
                    DataObject.SetJustification(Enums.TTextJustification.BottomCenter);
                    break;
                default:
                    DataObject.SetJustification(Enums.TTextJustification.TopCenter);
                    break;
            }
        }

        /// <summary>
        /// TopRight becomes BottomRight when vertical and TopLeft when horizontal.
        /// </summary>
        private void MirrorJustification_TopRight()
        {
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    DataObject.SetJustification(Enums.TTextJustification.BottomRight);
                    break;
                case Enums.TRotationBy90.Degrees180:
                    DataObject.SetJustification(Enums.TTextJustification.TopLeft);
                    break;
                case Enums.TRotationBy90.Degrees270:
                    DataObject.SetJustification(Enums.TTextJustification.BottomRight);
                    break;
                default:
                    DataObject.SetJustification(Enums.TTextJustification.TopLeft);
                    break;
            }
        }

        #endregion

        #region -- Bounding Rectangle

        /// <summary>
        /// Rectangle with the location as the text's bottom-left anchor, rotated with the
        /// orientation; at 90 and 270 degrees xSize runs vertically and ySize horizontally. Example
        /// at 0 degrees: location (100,200), xSize 50, ySize 10 gives Left 100, Bottom 200, Right
        /// 150, Top 210.
        /// </summary>
        private Basic.TCoordRect GetStateBoundingRectangle_BottomLeft()
        {
            var result = new Basic.TCoordRect();
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    result.Left = GetState_Location().X - ySize;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y + xSize;
                    break;
                case Enums.TRotationBy90.Degrees180:
                    result.Left = GetState_Location().X - xSize;
                    result.Bottom = GetState_Location().Y - ySize;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y;
                    break;
                case Enums.TRotationBy90.Degrees270:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y - xSize;
                    result.Right = GetState_Location().X + ySize;
                    result.Top = GetState_Location().Y;
                    break;
                default:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X + xSize;
                    result.Top = GetState_Location().Y + ySize;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Centers the text's length on the anchor. Integer halving truncates, so with xSize 51
        /// each side gets 25 and the rectangle is 50 wide.
        /// </summary>
        private Basic.TCoordRect GetStateBoundingRectangle_BottomCenter()
        {
            var result = new Basic.TCoordRect();
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    result.Left = GetState_Location().X - ySize;
                    result.Bottom = GetState_Location().Y - xSize / 2;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y + xSize / 2;
                    break;
                case Enums.TRotationBy90.Degrees180:
                    result.Left = GetState_Location().X - xSize / 2;
                    result.Bottom = GetState_Location().Y - ySize;
                    result.Right = GetState_Location().X + xSize / 2;
                    result.Top = GetState_Location().Y;
                    break;
                case Enums.TRotationBy90.Degrees270:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y - xSize / 2;
                    result.Right = GetState_Location().X + ySize;
                    result.Top = GetState_Location().Y + xSize / 2;
                    break;
                default:
                    result.Left = GetState_Location().X - xSize / 2;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X + xSize / 2;
                    result.Top = GetState_Location().Y + ySize;
                    break;
            }

            return result;
        }

        /// <summary>
        /// The anchor is the bottom-right of the text; at 0 degrees the rectangle extends xSize to
        /// the left of it.
        /// </summary>
        private Basic.TCoordRect GetStateBoundingRectangle_BottomRight()
        {
            var result = new Basic.TCoordRect();
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    result.Left = GetState_Location().X - ySize;
                    result.Bottom = GetState_Location().Y - xSize;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y;
                    break;
                case Enums.TRotationBy90.Degrees180:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y - ySize;
                    result.Right = GetState_Location().X + xSize;
                    result.Top = GetState_Location().Y;
                    break;
                case Enums.TRotationBy90.Degrees270:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X + ySize;
                    result.Top = GetState_Location().Y + xSize;
                    break;
                default:
                    result.Left = GetState_Location().X - xSize;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y + ySize;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Centers the text's height on the anchor, which sits at the start of the text; the halved
        /// ySize truncates like the other centered cases.
        /// </summary>
        private Basic.TCoordRect GetStateBoundingRectangle_CenterLeft()
        {
            var result = new Basic.TCoordRect();
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    result.Left = GetState_Location().X - ySize / 2;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X + ySize / 2;
                    result.Top = GetState_Location().Y + xSize;
                    break;
                case Enums.TRotationBy90.Degrees180:
                    result.Left = GetState_Location().X - xSize;
                    result.Bottom = GetState_Location().Y - ySize / 2;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y + ySize / 2;
                    break;
                case Enums.TRotationBy90.Degrees270:
                    result.Left = GetState_Location().X - ySize / 2;
                    result.Bottom = GetState_Location().Y - xSize;
                    result.Right = GetState_Location().X + ySize / 2;
                    result.Top = GetState_Location().Y;
                    break;
                default:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y - ySize / 2;
                    result.Right = GetState_Location().X + xSize;
                    result.Top = GetState_Location().Y + ySize / 2;
                    break;
            }

            return result;
        }

        /// <summary>
        /// The 90 and 270 degree cases are identical, as are 0 and 180, since a box centered on the
        /// anchor is symmetric under a half turn.
        /// </summary>
        private Basic.TCoordRect GetStateBoundingRectangle_Center()
        {
            var result = new Basic.TCoordRect();
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    result.Left = GetState_Location().X - ySize / 2;
                    result.Bottom = GetState_Location().Y - xSize / 2;
                    result.Right = GetState_Location().X + ySize / 2;
                    result.Top = GetState_Location().Y + xSize / 2;
                    break;
                case Enums.TRotationBy90.Degrees180:
                    result.Left = GetState_Location().X - xSize / 2;
                    result.Bottom = GetState_Location().Y - ySize / 2;
                    result.Right = GetState_Location().X + xSize / 2;
                    result.Top = GetState_Location().Y + ySize / 2;
                    break;
                case Enums.TRotationBy90.Degrees270:
                    result.Left = GetState_Location().X - ySize / 2;
                    result.Bottom = GetState_Location().Y - xSize / 2;
                    result.Right = GetState_Location().X + ySize / 2;
                    result.Top = GetState_Location().Y + xSize / 2;
                    break;
                default:
                    result.Left = GetState_Location().X - xSize / 2;
                    result.Bottom = GetState_Location().Y - ySize / 2;
                    result.Right = GetState_Location().X + xSize / 2;
                    result.Top = GetState_Location().Y + ySize / 2;
                    break;
            }

            return result;
        }

        /// <summary>
        /// The anchor is at the end of the text, with the height centered on it; at 0 degrees the
        /// rectangle spans from X minus xSize to X.
        /// </summary>
        private Basic.TCoordRect GetStateBoundingRectangle_CenterRight()
        {
            var result = new Basic.TCoordRect();
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    result.Left = GetState_Location().X - ySize / 2;
                    result.Bottom = GetState_Location().Y - xSize;
                    result.Right = GetState_Location().X + ySize / 2;
                    result.Top = GetState_Location().Y;
                    break;
                case Enums.TRotationBy90.Degrees180:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y - ySize / 2;
                    result.Right = GetState_Location().X + xSize;
                    result.Top = GetState_Location().Y + ySize / 2;
                    break;
                case Enums.TRotationBy90.Degrees270:
                    result.Left = GetState_Location().X - ySize / 2;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X + ySize / 2;
                    result.Top = GetState_Location().Y + xSize;
                    break;
                default:
                    result.Left = GetState_Location().X - xSize;
                    result.Bottom = GetState_Location().Y - ySize / 2;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y + ySize / 2;
                    break;
            }

            return result;
        }

        /// <summary>
        /// The anchor is the text's top-left; at 0 degrees the rectangle hangs ySize below it.
        /// </summary>
        private Basic.TCoordRect GetStateBoundingRectangle_TopLeft()
        {
            var result = new Basic.TCoordRect();
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X + ySize;
                    result.Top = GetState_Location().Y + xSize;
                    break;
                case Enums.TRotationBy90.Degrees180:
                    result.Left = GetState_Location().X - xSize;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y + ySize;
                    break;
                case Enums.TRotationBy90.Degrees270:
                    result.Left = GetState_Location().X - ySize;
                    result.Bottom = GetState_Location().Y - xSize;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y;
                    break;
                default:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y - ySize;
                    result.Right = GetState_Location().X + xSize;
                    result.Top = GetState_Location().Y;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Centers the text's length on the anchor with the text hanging from it; the halved xSize
        /// truncates toward zero.
        /// </summary>
        private Basic.TCoordRect GetStateBoundingRectangle_TopCenter()
        {
            var result = new Basic.TCoordRect();
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y - xSize / 2;
                    result.Right = GetState_Location().X + ySize;
                    result.Top = GetState_Location().Y + xSize / 2;
                    break;
                case Enums.TRotationBy90.Degrees180:
                    result.Left = GetState_Location().X - xSize / 2;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X + xSize / 2;
                    result.Top = GetState_Location().Y + ySize;
                    break;
                case Enums.TRotationBy90.Degrees270:
                    result.Left = GetState_Location().X - ySize;
                    result.Bottom = GetState_Location().Y - xSize / 2;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y + xSize / 2;
                    break;
                default:
                    result.Left = GetState_Location().X - xSize / 2;
                    result.Bottom = GetState_Location().Y - ySize;
                    result.Right = GetState_Location().X + xSize / 2;
                    result.Top = GetState_Location().Y;
                    break;
            }

            return result;
        }

        /// <summary>
        /// The anchor is the text's top-right; at 0 degrees the rectangle extends xSize left and
        /// ySize down from it.
        /// </summary>
        private Basic.TCoordRect GetStateBoundingRectangle_TopRight()
        {
            var result = new Basic.TCoordRect();
            switch (DataObject.GetOrientation())
            {
                case Enums.TRotationBy90.Degrees90:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y - xSize;
                    result.Right = GetState_Location().X + ySize;
                    result.Top = GetState_Location().Y;
                    break;
                case Enums.TRotationBy90.Degrees180:
                    result.Left = GetState_Location().X;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X + xSize;
                    result.Top = GetState_Location().Y + ySize;
                    break;
                case Enums.TRotationBy90.Degrees270:
                    result.Left = GetState_Location().X - ySize;
                    result.Bottom = GetState_Location().Y;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y + xSize;
                    break;
                default:
                    result.Left = GetState_Location().X - xSize;
                    result.Bottom = GetState_Location().Y - ySize;
                    result.Right = GetState_Location().X;
                    result.Top = GetState_Location().Y;
                    break;
            }

            return result;
        }

        #endregion

        #region -- Footprint
        /// <summary>
        /// Checks only the immediate container, or the original container when the immediate one is
        /// not an IBasicContainer, without walking further up as GetOwnerComponent does. Returns
        /// the model name of that component's current PCBLIB implementation, or the fixed fallback
        /// text when there is no component or no such implementation.
        /// </summary>
        public string GetOwnerComponentCurrentFootprint()
        {
            var currentFootprint = "No Footprint Defined";
            if (((Container as IBasicContainer) ?? GetState_OriginalContainer()) is ISchComponent comp)
            {
                IImplementation current = comp.GetState_ImplementationCurrentByModelType("PCBLIB");
                if (current != null)
                {
                    currentFootprint = current.GetState_ModelName();
                }
            }
            return currentFootprint;
        }
        #endregion

        #endregion

        #region -- Helper Methods

        /// <summary>
        /// A label counts as a hyperlink whenever its stored URL is non-empty, regardless of the
        /// text.
        /// </summary>
        private bool IsHyperlink()
        {
            return !string.IsNullOrEmpty(DataObject.GetUrl());
        }
        
        /// <summary>
        /// Uses the registered parameter evaluator when one exists, passing the owner component's
        /// description, which may be null; a null result becomes empty. Without an evaluator the
        /// raw stored text is returned. An empty result is replaced by the raw text when the
        /// ReplaceEmptyValueWithName preference is on.
        /// </summary>
        private string GetState_CalculatedValue(bool evaluateFormula)
        {
            IParameterEvaluator evaluator = IoCProvider.ResolveOptional<IParameterEvaluator>();
            string text = ((evaluator != null)? (evaluator.Evaluate(this, evaluateFormula, GetOwnerComponent()?.GetState_ComponentDescription()) ?? string.Empty) : DataObject.GetText());

            if (string.IsNullOrEmpty(text) && SchDataPreferences.Instance.GetReplaceEmptyValueWithName())
            {
                text = DataObject.GetText();
            }

            return text;
        }
                
        /// <summary>
        /// Starts at the parent, never at this label, and climbs the containers, falling back to
        /// the original container where one has no container. Returns the first parameter with the
        /// given name that is not this object, or null once the chain runs out.
        /// </summary>
        private ISchParameter GetState_ParameterByNameInContainer(string paramName)
        {
            SchBasicContainer schBasicContainer = this;
            while (schBasicContainer != null)
            {
                SchBasicContainer schBasicContainer2 = (SchBasicContainer)schBasicContainer.Container;
                if (schBasicContainer2 == null)
                {
                    schBasicContainer = (SchBasicContainer)schBasicContainer.GetState_OriginalContainer();
                }
                else
                {
                    schBasicContainer = schBasicContainer2;
                }

                ISchParameter schParameter = schBasicContainer?.GetState_ParameterByName(paramName);
                if (schParameter != null && schParameter != this) return schParameter;
            }

            return null;
        }

        /// <summary>
        /// Maps the superscript preference to a yes/no: never, always, or only when the display
        /// string and the superscript display string differ, ignoring case. An unknown mode asserts
        /// in debug builds and returns false.
        /// </summary>
        private bool CanDisplaySuperScriptString(Enums.TSuperscriptMode superscriptMode, string objectDisplayString,
                                                                                                                                                                                 string superScriptString)
        {
            switch (superscriptMode)
            {
                case Enums.TSuperscriptMode.sNoSuperscript:
                    return false;
                case Enums.TSuperscriptMode.sAlwaysSuperscript:
                    return true;
                case Enums.TSuperscriptMode.sIfNotAlreadySuperscript:
                    return !string.Equals(objectDisplayString, superScriptString, StringComparison.OrdinalIgnoreCase);
                default:
                    Debug.Assert(false, "CanDisplaySuperScriptString: Unknown system preference for superscript mode!");
                    break;
            }

            return false;
        }

        #endregion
    }
}
