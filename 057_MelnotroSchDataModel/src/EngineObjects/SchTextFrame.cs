/*
 * Rectangle object whose text and formatting live on a SchDataTextFrame, reached through typed
 * getters and setters. Setting the text is the hub: it stores the text, drops the old reference
 * items, resets the mouse-over index and then hands the frame to TextObjectParser.
 * SetFromParameters reads a key/value dictionary into these setters, and AddFieldsToHash writes
 * the same fields back out to a list. The mouse-over index is the only state kept here rather than
 * on the data object, and both SetState_Default and SetState_Text reset it.
 */
using System.Collections.Generic;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils.TextReference;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using RT_Workspace;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Rectangle holding multi-line text: font, colour, alignment, margin, word wrap and clipping
    /// are stored on a SchDataTextFrame, as are the reference items laid out for "@{...}" links.
    /// The item under the mouse is held on this object only.
    /// </summary>
    public class SchTextFrame : SchRectangle, Rt_Schematic.ISch_TextFrame, SCHInterfaces.ITextFrame
    {
        #region -- Variables

        /// <summary>
        /// Index of the reference item under the mouse; -1 when there is none.
        /// </summary>
        private int lastMouseOverRect = -1;

        #endregion

        #region -- Properties

        private SchDataTextFrame DataObject
        {
            get;
        }

        #endregion

        #region -- Constructors

        /// <summary>
        /// A null dataObject falls back to the data object the base container already holds.
        /// </summary>
        protected SchTextFrame(SchDataTextFrame dataObject)
            : base(dataObject)
        {
            DataObject = dataObject ?? ((SchContainer)this).DataObject as SchDataTextFrame;
        }

        public static SchTextFrame Create(SchDataTextFrame dataObject)
        {
            var schTextFrame = new SchTextFrame(dataObject);
            // The constructor is protected, so this is the path that pairs construction with Init.
            schTextFrame.Init();
            return schTextFrame;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataTextFrame);
        }

        #endregion

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eTextFrame;
        }

        public override void SetState_Default(TUnitSystem unit, bool isNewObject, bool byDataObject)
        {
            base.SetState_Default(unit, isNewObject, byDataObject);
            // Cleared only after the base has applied its defaults, so that no item counts as
            // under the mouse.
            lastMouseOverRect = -1;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // The non-short-circuit | makes every parameter get processed even after an earlier
            // one reports a change. "Text" runs after "S", so it wins when both are given.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "S", SetState_Text)
                   | ParameterUtils.Process(parameters, "Text", SetState_Text)
                   | ParameterUtils.Process(parameters, "FontID",
                                            delegate(string v)
                                            {
                                                // A description that resolves to no font keeps the
                                                // current one.
                                                int fontId = SchDataFontManager.Instance.GetFontIdFromDescription(v);
                                                if (fontId > 0) SetState_FontId(fontId);
                                            })
                   | ParameterUtils.Process(parameters, "TextColor", SetState_TextColor)
                   | ParameterUtils.Process(parameters, "Alignment", (int v) => SetState_Alignment((THorizontalAlign)v))
                   | ParameterUtils.Process(parameters, "TextMargin", SetState_TextMargin)
                   | ParameterUtils.Process(parameters, "ShowBorder", SetState_ShowBorder, GetState_ShowBorder)
                   | ParameterUtils.Process(parameters, "WordWrap", SetState_WordWrap, GetState_WordWrap)
                   | ParameterUtils.Process(parameters, "ClipToRect", SetState_ClipToRect, GetState_ClipToRect);
        }

        /// <summary>
        /// Appends each field under its key after the base's own fields; Alignment goes out as its
        /// integer value.
        /// </summary>
        public override void AddFieldsToHash(IList<string> parameters)
        {
            base.AddFieldsToHash(parameters);
            // Reads the stored text directly, so unlike GetState_Text there is no substitution of
            // an empty string for null.
            this.AddFieldToHash(parameters, "Text", DataObject.GetText());
            this.AddFieldToHash(parameters, "FontId", DataObject.GetFontID());
            this.AddFieldToHash(parameters, "TextColor", DataObject.GetTextColor());
            this.AddFieldToHash(parameters, "Alignment", (int)DataObject.GetAlignment());
            this.AddFieldToHash(parameters, "TextMargin", DataObject.GetTextMargin());
            this.AddFieldToHash(parameters, "ShowBorder", DataObject.GetShowBorder());
            this.AddFieldToHash(parameters, "WordWrap", DataObject.GetWordWrap());
            this.AddFieldToHash(parameters, "ClipToRect", DataObject.GetClipToRect());
        }

        #region -- Text

        public override string GetState_Text()
        {
            return DataObject.GetText() ?? string.Empty;
        }

        /// <summary>
        /// New text drops the reference items laid out for the old text; the parser lays out the
        /// "@{...}" links of the new text, if it has any.
        /// </summary>
        public override void SetState_Text(string text)
        {
            // Null is stored as empty, so text set through here always reads back as a string.
            DataObject.SetText(text ?? string.Empty);
            // The items belong to the old text, so they are cleared before parsing, and the index
            // goes back to -1 because it pointed into that list.
            DataObject.ClearReferenceItems();
            lastMouseOverRect = -1;
            // Runs last, after the new text is stored and the item list is empty, so the parser
            // starts from the new text alone.
            TextObjectParser.Process(this);
        }

        public string GetState_DisplayString()
        {
            return GetState_Text();
        }

        /// <summary>
        /// The identifier is the frame's full text, which is empty when there is none.
        /// </summary>
        public override string GetState_IdentifierString()
        {
            return GetState_Text();
        }

        public IProject GetProject()
        {
            return RtSchematicExt.Sch_GetOwnerProject(this);
        }

        #endregion

        #region -- Getters and setters

        public int GetState_FontId()
        {
            return DataObject.GetFontID();
        }

        public void SetState_FontId(int value)
        {
            DataObject.SetFontID(value);
        }

        public uint GetState_TextColor()
        {
            return DataObject.GetTextColor();
        }

        public void SetState_TextColor(uint value)
        {
            DataObject.SetTextColor(value);
        }

        public THorizontalAlign GetState_Alignment()
        {
            return DataObject.GetAlignment();
        }

        public void SetState_Alignment(THorizontalAlign value)
        {
            DataObject.SetAlignment(value);
        }

        public int GetState_TextMargin()
        {
            return DataObject.GetTextMargin();
        }

        public void SetState_TextMargin(int value)
        {
            DataObject.SetTextMargin(value);
        }

        public bool GetState_ShowBorder()
        {
            return DataObject.GetShowBorder();
        }

        public void SetState_ShowBorder(bool value)
        {
            DataObject.SetShowBorder(value);
        }

        public bool GetState_WordWrap()
        {
            return DataObject.GetWordWrap();
        }

        public void SetState_WordWrap(bool value)
        {
            DataObject.SetWordWrap(value);
        }

        public bool GetState_ClipToRect()
        {
            return DataObject.GetClipToRect();
        }

        public void SetState_ClipToRect(bool value)
        {
            DataObject.SetClipToRect(value);
        }

        #endregion

        #region -- Reference items

        public bool HasAnyReferenceItems()
        {
            return GetState_TextReferenceItemCount() > 0;
        }

        public int GetState_TextReferenceItemCount()
        {
            // A data object with no list yet counts as zero items rather than failing.
            return DataObject.TextReferenceItems()?.Count ?? 0;
        }

        public ITextReferenceItem GetState_TextReferenceItem(int index)
        {
            // There is no bounds check here: index must run from 0 to count - 1, and a missing
            // list throws a NullReferenceException.
            return DataObject.TextReferenceItems()[index];
        }

        public void AddTextReferenceItem(TextReferenceItem item)
        {
            DataObject.AddReferenceItem(item);
        }

        public int GetState_LastMouseOverRect()
        {
            return lastMouseOverRect;
        }

        public void SetState_LastMouseOverRect(int value)
        {
            // Stored without a range check; -1 means no item, as set by the resets above.
            lastMouseOverRect = value;
        }

        #endregion
    }
}
