/*
 * Backs a property panel for schematic text frames. Each public property reads and writes its
 * value by name through the base class's data-object helpers, and each setter raises a change
 * notification under that same name. Alongside this, the class supplies IntelliSense entries built
 * from the focused project's reference objects, and its lookup and navigation methods rebuild that
 * list on every call and match entries by their JSON parse pattern. A command inserts a special
 * string from the first data object into Text at the caret, then moves the caret and closes the
 * list through bound view-state properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.AutoComplete.Model;
using Melnotro.Controls.Wpf.AutoComplete.SampleImplementation;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects;
using DXP;
using Rt_Schematic;
using RT_Workspace;
using InteractiveProperties.Providers.SCH.Views.Extensions;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchTextFrameViewModel : SchGraphicalObjectViewModel, IIntelliSenseSourceProvider
    {
        /// <summary>
        /// Created on first read of AddSpecialStringCommand and reused afterwards, so every binding
        /// shares one command instance.
        /// </summary>
        private ICommand addSpecialStringCommand;
        /// <summary>
        /// Caret state for the Text box; OnAddSpecialString reads and writes it to place inserted
        /// strings and to move the caret past them.
        /// </summary>
        private int textSelectionStart;
        private int textSelectionLength;
        private bool textIsFocused;
        private bool isOpenSpecialStrings;
        /// <summary>
        /// One reentrancy flag per settable property. While a setter runs, its flag is true, so a
        /// nested assignment to the same property, such as one caused by its own change
        /// notification, is ignored rather than written again.
        /// </summary>
        private bool supressX;
        private bool supressY;
        private bool supressWidth;
        private bool supressHeight;
        private bool supressShowBorder;
        private bool supressLineWidth;
        private bool supressColor;
        private bool supressAreaColor;
        private bool supressIsSolid;
        private bool supressAlignment;
        private bool supressTextMargin;
        private bool supressText;
        private bool supressWordWrap;
        private bool supressClipToRect;
        private bool supressLocked;

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // A new list is built on each call, so callers may change it without touching any
            // shared state.
            return new List<Type> { typeof(SchLocationBehavior) };
        }

        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            // Only Text is post-processed with SpecialSymbolConverter.Default; every other
            // property name gets null, meaning no converter.
            if (propertyName == nameof(Text))
            {
                return SpecialSymbolConverter.Default;
            }

            return null;
        }

        public void Register(IIntelliSenseSourceObject intelliSenseSourceObject)
        {
        }

        /// <summary>
        /// Returns an empty sequence when there is no focused project or no reference-object
        /// manager. Otherwise it returns one item for each reference object that resolves to a DM
        /// object; objects that do not resolve are skipped.
        /// </summary>
        private IEnumerable<IIntelliSenseSourceObject> GetRefObjects()
        {
            var items = new List<IntelliSenseItem>();

            IProject project = DXP.GlobalVars.Client.GetDXPWorkspace().DM_FocusedProject() as IProject;
            if (project == null) return items;

            var manager = SchHelper.GetRefObjectManager(project);
            if (manager == null) return items;

            // Walks every available object type and every reference object of that type, so the
            // cost grows with the project's reference objects on each call.
            foreach (var type in manager.AvailableObjectTypes)
            {
                foreach (var referenceObject in manager.GetReferenceObject(type))
                {
                    var dmObj = referenceObject.DmObject(project);
                    if (dmObj != null)
                    {
                        items.Add(new IntelliSenseItem
                        {
                            ImageVisualName = EnumExtensions.IconName(type),
                            Description = dmObj.DM_LongDescriptorString(),
                            Text = dmObj.DM_ShortDescriptorString(),
                            ParsePattern = manager.GetJsonByReferenceObject(referenceObject),
                            ActionCommand = new SimpleCommand(() =>
                            {
                                // The JSON is looked up again when the command runs, not when the
                                // item is built; the closure captures the manager and the
                                // reference object.
                                manager.JumpToObject(manager.GetJsonByReferenceObject(referenceObject));
                            }),
                            Tag = type
                        });
                    }
                }
            }
            // Items are grouped by Tag, which holds the object type, and sorted by their short
            // descriptor text within each group. Ordering is deferred until the result is
            // enumerated.
            return items.OrderBy(item => item.Tag).ThenBy(item => item.Text);
        }

        public IEnumerable<IIntelliSenseSourceObject> GetSourceObjects()
        {
            // Delegates to GetRefObjects, so each call queries the workspace again and builds a
            // fresh list.
            return GetRefObjects();
        }

        public string GetComponentText(string contentID)
        {
            // Returns the short descriptor text of the first entry whose parse pattern matches
            // contentID, or null when nothing matches, including when there is no focused project.
            var suggestion = GetRefObjects().FirstOrDefault(o => CompareParsePatternWithContent(o.ParsePattern, contentID));
            return suggestion?.Text;
        }

        /// <summary>
        /// Accepts either an exact match or a match after the parse pattern is cut at its
        /// ObjectType key. For example, the pattern {"Id":"A1","ObjectType":3} becomes {"Id":"A1"},
        /// which then equals that content string. If ObjectType is the first key, it has no comma
        /// before it, so only an exact match can succeed.
        /// </summary>
        private bool CompareParsePatternWithContent(string parsePattern, string contentId)
        {
            // If exact match, return true
            if (parsePattern == contentId)
                return true;

            // Locate ",\"ObjectType\":" (the first symbol is the coma)
            int index = parsePattern.IndexOf(",\"ObjectType\":", System.StringComparison.OrdinalIgnoreCase);
            // No ObjectType found
            if (index == -1)
                return false;

            // Cutting from the beginning of the match to the end of the string
            parsePattern = parsePattern.Remove(index) + "}";

            // The ObjectType key is located case-insensitively, but this final comparison is
            // ordinal and case-sensitive.
            return parsePattern == contentId;
        }

        public void Navigate(string content)
        {
            // The focused project is checked here before the source list is built, because
            // GetRefObjects fetches the project itself and would only return nothing.
            IProject project = DXP.GlobalVars.Client.GetDXPWorkspace().DM_FocusedProject() as IProject;
            if (project == null) return;
            var sourceObject = GetSourceObjects().FirstOrDefault(s => CompareParsePatternWithContent(s.ParsePattern, content));
            if (sourceObject == null) return;
            var manager = SchHelper.GetRefObjectManager(project);
            // Jumps using the stored full parse pattern, ObjectType included, not the possibly
            // shortened content string that was matched.
            manager?.JumpToObject(sourceObject.ParsePattern);
        }

        public IEnumerable<string> SpecialStrings
        {
            get
            {
                // Only the first data object's special strings are offered. The property returns
                // null when there are no data objects, and returns the list unsorted when it is
                // null or empty.
                if (DataObjects == null) return null;
                var dataObject = DataObjects.FirstOrDefault();
                if(dataObject == null) return null;
                var strings = dataObject.SpecialStrings;

                if (strings != null && strings.Any())
                {
                    // Sorting uses AlphanumericComparator on each read, so the order is recomputed
                    // every time the view asks for the list.
                    return strings.OrderBy(x => x, new AlphanumericComparator(true));
                }

                return strings;
            }
        }
        
        public ICommand AddSpecialStringCommand
        {
            get { return addSpecialStringCommand ?? (addSpecialStringCommand = new RelayCommand<string>(OnAddSpecialString)); }
        }

        private void OnAddSpecialString(string specialString)
        {
            // Null or empty selections from the list are ignored, leaving Text and the caret
            // unchanged.
            if (string.IsNullOrEmpty(specialString))
                return;

            // The string is padded with one space on each side, so it stays separate from the
            // surrounding text.
            specialString = FormatSpecialString(specialString);

            // The selection length is collapsed before Text changes, so the insert does not appear
            // to replace any selected text.
            TextSelectionLength = 0;

            // This local shadows the field and keeps the caret position from before Text is set,
            // in case the notification raised by the Text update moves the bound caret.
            int textSelectionStart = TextSelectionStart;

            // When Text is null or empty, it becomes just the padded string. Otherwise Insert runs
            // at TextSelectionStart, which must lie between 0 and Text.Length, or Insert throws.
            // For example, Text "ab", caret 1 and the string =X give "a =X b".
            Text = string.IsNullOrEmpty(Text) ? specialString : Text.Insert(TextSelectionStart, specialString);

            TextIsFocused = true;
            // The caret moves to just after the inserted text: in the example above, 1 + 4 = 5.
            // Focus is set first so the caret lands in the text box.
            TextSelectionStart = textSelectionStart + specialString.Length;
            IsOpenSpecialStrings = false;
        }

        private string FormatSpecialString(string specialString)
        {
            return " " + specialString + " ";
        }

        public int TextSelectionStart
        {
            get { return textSelectionStart; }
            set
            {
                // A notification is raised only on a real change, so the view is not re-applied
                // for the same caret position.
                if (textSelectionStart != value)
                {
                    textSelectionStart = value;
                    OnPropertyChanged(nameof(TextSelectionStart));
                }
            }
        }

        public int TextSelectionLength
        {
            get { return textSelectionLength; }
            set
            {
                if (textSelectionLength != value)
                {
                    textSelectionLength = value;
                    OnPropertyChanged(nameof(TextSelectionLength));
                }
            }
        }

        public bool TextIsFocused
        {
            get { return textIsFocused; }
            set
            {
                if (value != textIsFocused)
                {
                    textIsFocused = value;
                    OnPropertyChanged(nameof(TextIsFocused));
                }
            }
        }

        public bool IsOpenSpecialStrings
        {
            get { return isOpenSpecialStrings; }
            set
            {
                if (value != isOpenSpecialStrings)
                {
                    isOpenSpecialStrings = value;
                    OnPropertyChanged(nameof(IsOpenSpecialStrings));
                }
            }
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(SchTextFrameDataObject); }
        }

        [ViewGeneratorIgnore]
        public IEnumerable<SchTextFrameDataObject> DataObjects
        {
            // Cast is lazy, so an element that is not a SchTextFrameDataObject throws only when
            // the sequence is enumerated. The getter returns null when no data objects are set.
            get { return DataObjectsInternal?.Cast<SchTextFrameDataObject>(); }
            set
            {
                // Assigning the same collection instance again is a no-op and raises no
                // notification.
                if (ReferenceEquals(DataObjectsInternal, value))
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "Text Frame"; }
        }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            // Text is the property the panel reports as the one to focus by default.
            get { return nameof(Text); }
        }

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
            set
            {
                // When this setter is reentered during its own SetX call, the nested value is
                // dropped. The finally block clears the flag even if SetX throws, so later edits
                // are not blocked.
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

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
            set
            {
                // Same reentrancy guard as X, applied to Y.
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
        
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Width
        {
            get { return GetWidth(); }
            set
            {
                // Same reentrancy guard as X, applied to Width.
                if (!supressWidth)
                {
                    try
                    {
                        supressWidth = true;
                        SetWidth(value);
                    }
                    finally
                    {
                        supressWidth = false;
                    }
                }
            }
        }
        
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Height
        {
            get { return GetHeight(); }
            set
            {
                // Same reentrancy guard as X, applied to Height.
                if (!supressHeight)
                {
                    try
                    {
                        supressHeight = true;
                        SetHeight(value);
                    }
                    finally
                    {
                        supressHeight = false;
                    }
                }
            }
        }

        [DisplayName("Show Border")]
        public bool ShowBorder
        {
            get { return GetShowBorder(); }
            set
            {
                // Guarded the same way; the value goes to the data objects under the name
                // ShowBorder.
                if (!supressShowBorder)
                {
                    try
                    {
                        supressShowBorder = true;
                        SetShowBorder(value);
                    }
                    finally
                    {
                        supressShowBorder = false;
                    }
                }
            }
        }

        [DisplayName("Border Width")]
        public Rt_Schematic.TSize LineWidth
        {
            get { return GetLineWidth(); }
            set
            {
                // Guarded the same way; the border width is stored under the name LineWidth.
                if (!supressLineWidth)
                {
                    try
                    {
                        supressLineWidth = true;
                        SetLineWidth(value);
                    }
                    finally
                    {
                        supressLineWidth = false;
                    }
                }
            }
        }

        [DisplayName("Border Color")]
        public uint Color
        {
            get { return GetColor(); }
            set
            {
                // Guarded the same way; the border colour is stored as an unsigned integer under
                // the name Color.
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

        [DisplayName("Fill Color")]
        public uint AreaColor
        {
            get { return GetAreaColor(); }
            set
            {
                // Guarded the same way; the fill colour is stored under the name AreaColor.
                if (!supressAreaColor)
                {
                    try
                    {
                        supressAreaColor = true;
                        SetAreaColor(value);
                    }
                    finally
                    {
                        supressAreaColor = false;
                    }
                }
            }
        }

        [DisplayName("Draw Solid")]
        public bool IsSolid
        {
            get { return GetIsSolid(); }
            set
            {
                if (!supressIsSolid)
                {
                    try
                    {
                        supressIsSolid = true;
                        SetIsSolid(value);
                    }
                    finally
                    {
                        supressIsSolid = false;
                    }
                }
            }
        }

        public THorizontalAlign Alignment
        {
            get { return GetAlignment(); }
            set
            {
                // Guarded the same way; the value is stored as a THorizontalAlign under the name
                // Alignment.
                if (!supressAlignment)
                {
                    try
                    {
                        supressAlignment = true;
                        SetAlignment(value);
                    }
                    finally
                    {
                        supressAlignment = false;
                    }
                }
            }
        }

        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> TextMargin
        {
            get { return GetTextMargin(); }
            set
            {
                // Guarded the same way and converted like the location fields; the margin is
                // stored under the name TextMargin.
                if (!supressTextMargin)
                {
                    try
                    {
                        supressTextMargin = true;
                        SetTextMargin(value);
                    }
                    finally
                    {
                        supressTextMargin = false;
                    }
                }
            }
        }

        public string Text
        {
            get { return GetText(); }
            set
            {
                // OnAddSpecialString also writes here, so inserted special strings take this
                // guarded path and raise the same Text notification.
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

        /// <summary>
        /// Read-only: there is no setter and no reentrancy flag, so the font is only ever returned
        /// from the data objects.
        /// </summary>
        public SchFontWrapper Font
        {
            get { return GetFont(); }
        }

        [DisplayName("Word Wrap")]
        public bool WordWrap
        {
            get { return GetWordWrap(); }
            set
            {
                // Guarded the same way; the value is stored under the name WordWrap.
                if (!supressWordWrap)
                {
                    try
                    {
                        supressWordWrap = true;
                        SetWordWrap(value);
                    }
                    finally
                    {
                        supressWordWrap = false;
                    }
                }
            }
        }

        [DisplayName("Clip to Area")]
        public bool ClipToRect
        {
            get { return GetClipToRect(); }
            set
            {
                // Guarded the same way; the value is stored under the name ClipToRect.
                if (!supressClipToRect)
                {
                    try
                    {
                        supressClipToRect = true;
                        SetClipToRect(value);
                    }
                    finally
                    {
                        supressClipToRect = false;
                    }
                }
            }
        }

        public bool Locked
        {
            get { return GetLocked(); }
            set
            {
                // Guarded the same way; the value is stored under the name Locked.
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

        private SmartNumericValue<int> GetX()
        {
            // With no data objects, the property shows null. Otherwise the stored value is unboxed
            // as int and implicitly converted to SmartNumericValue<int>, so a stored value of any
            // other type throws here.
            if (DataObjectsInternal == null)
                return null;

            return (int)GetDataObjectPropertyValue("X");
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // The property-name strings in these setters and getters must match the public
            // property names, because the same string is both the data-object key and the
            // change-notification name.
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;

            return (int)GetDataObjectPropertyValue("Y");
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }

        private SmartNumericValue<int> GetWidth()
        {
            if (DataObjectsInternal == null)
                return null;

            return (int)GetDataObjectPropertyValue("Width");
        }

        private void SetWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Width", newValue);
            OnPropertyChanged("Width");
        }

        private SmartNumericValue<int> GetHeight()
        {
            // Returns null with no data objects, like GetX; the unboxing rule is the same.
            if (DataObjectsInternal == null)
                return null;

            return (int)GetDataObjectPropertyValue("Height");
        }

        private void SetHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Height", newValue);
            OnPropertyChanged("Height");
        }

        private bool GetShowBorder()
        {
            // Boolean getters return false when there are no data objects, so an empty panel shows
            // unchecked boxes.
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("ShowBorder");
        }

        private void SetShowBorder(bool newValue)
        {
            SetDataObjectPropertyValue("ShowBorder", newValue);
            OnPropertyChanged("ShowBorder");
        }

        private Rt_Schematic.TSize GetLineWidth()
        {
            // Returns zero with no data objects; otherwise the stored value is cast directly to
            // TSize.
            if (DataObjectsInternal == null)
                return 0;

            return (Rt_Schematic.TSize)GetDataObjectPropertyValue("LineWidth");
        }

        private void SetLineWidth(Rt_Schematic.TSize newValue)
        {
            SetDataObjectPropertyValue("LineWidth", newValue);
            OnPropertyChanged("LineWidth");
        }

        private uint GetColor()
        {
            // Both colour getters return 0 when there are no data objects.
            if (DataObjectsInternal == null)
                return 0;

            return (uint)GetDataObjectPropertyValue("Color");
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }

        private uint GetAreaColor()
        {
            if (DataObjectsInternal == null)
                return 0;

            return (uint)GetDataObjectPropertyValue("AreaColor");
        }

        private void SetAreaColor(uint newValue)
        {
            SetDataObjectPropertyValue("AreaColor", newValue);
            OnPropertyChanged("AreaColor");
        }

        private bool GetIsSolid()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("IsSolid");
        }

        private void SetIsSolid(bool newValue)
        {
            SetDataObjectPropertyValue("IsSolid", newValue);
            OnPropertyChanged("IsSolid");
        }

        private THorizontalAlign GetAlignment()
        {
            // Returns the enum's default value when there are no data objects.
            if (DataObjectsInternal == null)
                return default(THorizontalAlign);

            return (THorizontalAlign)GetDataObjectPropertyValue("Alignment");
        }

        private void SetAlignment(THorizontalAlign newValue)
        {
            SetDataObjectPropertyValue("Alignment", newValue);
            OnPropertyChanged("Alignment");
        }

        private SmartNumericValue<int> GetTextMargin()
        {
            // Returns null with no data objects, like GetX; the unboxing rule is the same.
            if (DataObjectsInternal == null)
                return null;

            return (int)GetDataObjectPropertyValue("TextMargin");
        }

        private void SetTextMargin(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("TextMargin", newValue);
            OnPropertyChanged("TextMargin");
        }

        private string GetText()
        {
            // Returns null with no data objects, which OnAddSpecialString treats as empty text.
            if (DataObjectsInternal == null)
                return null;

            return (string)GetDataObjectPropertyValue("Text");
        }

        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue("Text", newValue);
            OnPropertyChanged("Text");
        }

        private SchFontWrapper GetFont()
        {
            // Returns null with no data objects; otherwise the stored object is cast to
            // SchFontWrapper.
            if (DataObjectsInternal == null)
                return null;

            return (SchFontWrapper)GetDataObjectPropertyValue("Font");
        }

        private bool GetWordWrap()
        {
            // Returns false with no data objects; otherwise the stored value is unboxed as bool.
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("WordWrap");
        }

        private void SetWordWrap(bool newValue)
        {
            SetDataObjectPropertyValue("WordWrap", newValue);
            OnPropertyChanged("WordWrap");
        }

        private bool GetClipToRect()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("ClipToRect");
        }

        private void SetClipToRect(bool newValue)
        {
            SetDataObjectPropertyValue("ClipToRect", newValue);
            OnPropertyChanged("ClipToRect");
        }

        private bool GetLocked()
        {
            // Locked follows the same rule as the other boolean getters: false when nothing is
            // loaded.
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            // Writes through the base helper and then raises the notification for Locked, matching
            // every other setter's order.
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }
    }
}
