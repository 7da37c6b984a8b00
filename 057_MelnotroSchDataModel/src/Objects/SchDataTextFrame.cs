/*
 * Keeps a text frame's display text in two forms, plain and multi-line encoded, along with its
 * font, colour, alignment, wrapping, clipping, border and margin settings. SetText and
 * SetEncodedText both go through SetTextInternal, which updates the plain text and recomputes the
 * hasReferences flag, and then each stores the other form. Reference items are collected
 * separately: AddReferenceItem counts them per workspace object id, and ClearReferenceItems
 * empties both collections. CopyFieldsTo and SetDefault also go through SetText, so the text they
 * set gets its encoded form and reference flag too.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using RT_Workspace;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataTextFrame : SchDataRectangle, ISchDataTextFrame
    {
        private THorizontalAlign alignment;

        private bool clipToRect;

        private string encodedText;

        private int fontID;

        // For quickly checking whether the text has references or not
        private bool hasReferences;

        private bool showBorder;

        private string text;

        private uint textColor = 0u;

        private int textMargin;

        private bool wordWrap;

        // Mapping from a workspace object to the number of times it's referenced in the text
        private Dictionary<TWorkspaceObjectId, int> referencesByObjectId;

        /// <summary>
        /// Holds every added item in insertion order, including repeated items for the same object
        /// id.
        /// </summary>
        private List<ITextReferenceItem> referenceObjects;

        public SchDataTextFrame(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public THorizontalAlign GetAlignment()
        {
            return this.alignment;
        }

        public bool GetClipToRect()
        {
            return this.clipToRect;
        }

        public string GetEncodedText()
        {
            return this.encodedText;
        }

        public int GetFontID()
        {
            return this.fontID;
        }

        public bool GetShowBorder()
        {
            return this.showBorder;
        }

        public string GetText()
        {
            return this.text;
        }

        public uint GetTextColor()
        {
            return this.textColor;
        }

        public int GetTextMargin()
        {
            return this.textMargin;
        }

        public bool GetWordWrap()
        {
            return this.wordWrap;
        }

        public void SetAlignment(THorizontalAlign argValue)
        {
            this.alignment = argValue;
        }

        public void SetClipToRect(bool argValue)
        {
            this.clipToRect = argValue;
        }

        /// <summary>
        /// Decodes the argument for the plain text, but stores the argument itself as encodedText
        /// rather than re-encoding the decoded result.
        /// </summary>
        public void SetEncodedText(string argValue)
        {
            this.SetTextInternal(RtUtilEx.DecodeMultiLine(argValue));
            this.encodedText = argValue;
        }

        public void SetFontID(int argValue)
        {
            this.fontID = argValue;
        }

        public void SetShowBorder(bool argValue)
        {
            this.showBorder = argValue;
        }

        /// <summary>
        /// The encoded form is always rebuilt from the new plain text with EncodeMultiLine.
        /// </summary>
        public void SetText(string argValue)
        {
            this.SetTextInternal(argValue);
            this.encodedText = RtUtilEx.EncodeMultiLine(argValue);
        }

        private void SetTextInternal(string newText)
        {
            // Unchanged text skips the reference scan; both callers still store their encoded form
            // after this returns.
            if (string.Equals(this.text, newText))
            {
                return;
            }

            this.text = newText;
            // Null or empty text cannot contain "@{", so the flag is simply cleared.
            if (string.IsNullOrEmpty(text))
            {
                this.hasReferences = false;
            }
            else
            {
                var index = this.text.IndexOf("@{", StringComparison.Ordinal);
                // Example: in "Value @{Name}" the "@{" is at index 6 and the first "}" is at 12,
                // so the flag is true; "Value @{Name" has no "}" and gives false.
                this.hasReferences = index > -1 && this.text.IndexOf("}", StringComparison.Ordinal) > index;
            }
        }

        /// <summary>
        /// Returns the flag cached by SetTextInternal; it reflects only the "@{...}" pattern in the
        /// text, not whether any reference items were added.
        /// </summary>
        public bool HasReferences()
        {
            return this.hasReferences;
        }

        public void SetTextColor(uint argValue)
        {
            this.textColor = argValue;
        }

        public void SetTextMargin(int argValue)
        {
            this.textMargin = argValue;
        }

        /// <summary>
        /// Returns null until the first AddReferenceItem call creates the dictionary.
        /// </summary>
        public IReadOnlyDictionary<TWorkspaceObjectId, int> GetReferencesByObjectId()
        {
            return this.referencesByObjectId;
        }

        public IReadOnlyList<ITextReferenceItem> TextReferenceItems()
        {
            return this.referenceObjects;
        }

        public void SetWordWrap(bool argValue)
        {
            this.wordWrap = argValue;
        }

        public override void MarkFontEntryInFontTable()
        {
            // Flags this frame's own font id for saving, then lets the base class mark its
            // entries.
            SchDataFontManager.Instance.SetSaveFlag(this.fontID);
            base.MarkFontEntryInFontTable();
        }

        public override void CopyFieldsTo(ISchDataObject argDataObject)
        {
            base.CopyFieldsTo(argDataObject);
            // A target that is not a text frame keeps only the base fields.
            if (!(argDataObject is ISchDataTextFrame textFrame))
            {
                return;
            }

            textFrame.SetFontID(this.fontID);
            textFrame.SetTextColor(this.textColor);
            textFrame.SetAlignment(this.alignment);
            textFrame.SetWordWrap(this.wordWrap);
            textFrame.SetShowBorder(this.showBorder);
            textFrame.SetClipToRect(this.clipToRect);
            textFrame.SetTextMargin(this.textMargin);
            // Text is set last, through SetText, so the target's encoded text and reference flag
            // are derived from it; the reference item collections are not copied.
            textFrame.SetText(this.text);
        }

        public override void SetDefault(TUnitSystem argUnit)
        {
            base.SetDefault(argUnit);
            this.SetText("Text");
            this.showBorder = false;
            this.wordWrap = true;
            this.clipToRect = true;
            this.fontID = SchDataFontManager.Instance.GetDefaultHorizontalSysFontId();
            this.alignment = THorizontalAlign.cHAlignLeft;
            this.textColor = SchDataColorPreferences.Instance.GetLongText();
            // Comes from the virtual GetDefaultTextMargin, so a subclass can change the default;
            // this class returns 5.
            this.textMargin = this.GetDefaultTextMargin();
            this.SetColor(SchDataColorPreferences.Instance.GetBoxBorder());
            this.SetAreaColor(SchDataColorPreferences.Instance.GetBoxFill());
        }

        protected virtual int GetDefaultTextMargin()
        {
            return 5;
        }

        public void AddReferenceItem(ITextReferenceItem item)
        {
            if (this.referencesByObjectId == null)
            {
                this.referencesByObjectId = new Dictionary<TWorkspaceObjectId, int>();
                this.referenceObjects = new List<ITextReferenceItem>();
            }

            // Adding two items with the same object id leaves a count of 2 for that id and two
            // entries in the item list.
            if (this.referencesByObjectId.ContainsKey(item.GetState_ObjectId()))
            {
                this.referencesByObjectId[item.GetState_ObjectId()]++;
            }
            else
            {
                this.referencesByObjectId[item.GetState_ObjectId()] = 1;
            }

            this.referenceObjects.Add(item);
        }

        public void ClearReferenceItems()
        {
            // Does nothing when no item was ever added; otherwise it empties the collections but
            // keeps them, so the getters return empty collections instead of null.
            this.referencesByObjectId?.Clear();
            this.referenceObjects?.Clear();
        }
    }
}
