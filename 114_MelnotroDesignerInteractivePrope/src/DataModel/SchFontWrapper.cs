/*
 * Holds a schematic text font as a color, face name, size, rotation and four style flags, read
 * from and written to the SCH server's font manager through a font id. GetFont reads the id
 * through a delegate, fills the fields with FillFontInfo and keeps both getter delegates so that
 * NotifyPropertiesChanged can re-read them later. SetWrapperFont copies one named field from an
 * edited wrapper into an object's wrapper, then asks the font manager for the id of the combined
 * spec. Per-field defined flags mark fields that differ across several wrappers; SetDefinedValue
 * computes them, and Preview falls back to a generic label when one is undefined.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melnotro.Edp.Classes.Utils;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchFontWrapper : BaseWrapper, IWrapperDefinedValue
    {
        /// <summary>
        /// Set only by GetFont, so NotifyPropertiesChanged, which calls both through
        /// RefreshFontValue, needs a wrapper created by GetFont.
        /// </summary>
        private Func<int> functionGetFontId;
        private Func<uint> functionGetTextColor;

        private uint color;
        private string fontName;
        private int size;
        private int rotation;
        private bool bold;
        private bool italic;
        private bool strikeOut;
        private bool underline;

        /// <summary>
        /// Each flag starts true; false means the wrappers in a set disagree on that field, so an
        /// equal value passes the setter and, for every field except rotation, IsDefinedValue
        /// becomes false.
        /// </summary>
        private bool isDefinedValueColor = true;
        private bool isDefinedValueFontName = true;
        private bool isDefinedValueSize = true;
		private bool isDefinedValueRotation = true;
		private bool isDefinedValueBold = true;
        private bool isDefinedValueItalic = true;
        private bool isDefinedValueStrikeOut = true;
        private bool isDefinedValueUnderline = true;
        public SchFontWrapper(uint color, string fontName, int size, int rotation, bool bold, bool italic, bool strikeOut, bool underline)
            : base(null)
        {
            this.color = color;
            this.fontName = fontName;
            this.size = size;
            this.bold = bold;
            this.italic = italic;
            this.strikeOut = strikeOut;
            this.underline = underline;
			this.rotation = rotation;
        }

        public static SchFontWrapper GetFont(ISchFont schFont)
        {
            return GetFont(schFont.GetFontId, schFont.GetTextColor);
        }
        
        /// <summary>
        /// The zero, false and empty locals only serve as by-ref slots for the font manager to fill
        /// with the spec for the id. The text color is read separately through getTextColor, and
        /// both delegates are kept for later refreshes.
        /// </summary>
        public static SchFontWrapper GetFont(Func<int> getFontId, Func<uint> getTextColor)
        {
            int size = 0;
            int rotation = 0;
            bool underline = false;
            bool italic = false;
            bool bold = false;
            bool strikeOut = false;
            string fontName = string.Empty;
            FillFontInfo(getFontId, ref size, ref rotation, ref underline, ref italic, ref bold, ref strikeOut, ref fontName);
            return new SchFontWrapper(getTextColor(), fontName, size, rotation, bold, italic, strikeOut, underline)
            {
                functionGetFontId = getFontId,
                functionGetTextColor = getTextColor
            };
        }

        /// <summary>
        /// Calls getFontId, gets the SCH server module and its font manager, and reads the spec for
        /// the id into the ref arguments. Both objects are wrapped in ComObjectReleaser using
        /// blocks, so the font manager's releaser is disposed before the server's.
        /// </summary>
        public static void FillFontInfo(Func<int> getFontId, ref int size, ref int rotation, ref bool underline, ref bool italic, ref bool bold, ref bool strikeOut, ref string fontName)
        {
            int fontId = getFontId();
            var schServer = DXP.GlobalVars.Client.GetServerModuleByName("SCH") as ISch_ServerInterface;
            using (var schServerReleaser = new ComObjectReleaser(schServer))
            {
                var fontManager = schServer.GetState_FontManager();
                using (var schFontManagerReleaser = new ComObjectReleaser(fontManager))
                {
                    fontManager.GetFontSpec(fontId, ref size, ref rotation, ref underline, ref italic, ref bold, ref strikeOut, ref fontName);
                }
            }
        }

        public static void SetTextColor(ISchFont schFont, SchFontWrapper wrapper)
        {
            SetTextColor(schFont.SetTextColor, wrapper);
        }

        public static void SetTextColor(Action<uint> setTextColor, SchFontWrapper wrapper)
        {
            setTextColor(wrapper.Color);
        }

        /// <summary>
        /// Overload for an ISchFont target that writes the color or font id through the object's
        /// setters and then asks the object's Font to refresh its value.
        /// </summary>
        public static void SetWrapperFont(string wrapperPropertyName, ISchFont schFont, SchFontWrapper newWrapper, SchFontWrapper dataObjectFontWrapper)
        {
            SetWrapperFont(wrapperPropertyName, newWrapper, dataObjectFontWrapper, schFont.SetTextColor, schFont.SetFontId);
            schFont.Font.RefreshFontValue();
        }

        /// <summary>
        /// Copies only the field named by wrapperPropertyName from newWrapper into
        /// dataObjectFontWrapper, then computes a font id from the combined fields and passes it to
        /// setFont. For example, setting Bold across objects with different faces changes only each
        /// object's bold flag and keeps its own face and size. Color is not part of the font spec,
        /// so it is written with setTextColor and returns before any id is computed. An unknown
        /// name copies nothing but, with a non-null target, still recomputes and sets the id.
        /// </summary>
        public static void SetWrapperFont(string wrapperPropertyName, SchFontWrapper newWrapper, SchFontWrapper dataObjectFontWrapper, Action<uint> setTextColor, Action<int> setFont)
        {
            switch (wrapperPropertyName)
            {
                case "Color":
                    SetTextColor(setTextColor, newWrapper);
                    // The color reaches the object even when there is no wrapper to update.
                    if (dataObjectFontWrapper != null)
                    {
                        dataObjectFontWrapper.color = newWrapper.color;
                    }
                    return;
                case "FontName":
                    if (dataObjectFontWrapper != null)
                    {
                        dataObjectFontWrapper.fontName = newWrapper.fontName;
                    }
                    break;
                case "Size":
                    if (dataObjectFontWrapper != null)
                    {
                        dataObjectFontWrapper.size = newWrapper.size;
                    }
                    break;
				case "Rotation":
					if (dataObjectFontWrapper != null)
					{
						dataObjectFontWrapper.rotation = newWrapper.rotation;
					}
					break;
				case "Bold":
                    if (dataObjectFontWrapper != null)
                    {
                        dataObjectFontWrapper.bold = newWrapper.bold;
                    }
                    break; 
                case "Italic":
                    if (dataObjectFontWrapper != null)
                    {
                        dataObjectFontWrapper.italic = newWrapper.italic;
                    }
                    break;
                case "StrikeOut":
                    if (dataObjectFontWrapper != null)
                    {
                        dataObjectFontWrapper.strikeOut = newWrapper.strikeOut;
                    }
                    break;
                case "Underline":
                    if (dataObjectFontWrapper != null)
                    {
                        dataObjectFontWrapper.underline = newWrapper.underline;
                    }
                    break;
            }

            // With no per-object wrapper there are no fields to combine, so non-color edits write
            // no font id.
            if (dataObjectFontWrapper != null)
            {
                SetFont(setFont, dataObjectFontWrapper);
            }
        }

        /// <summary>
        /// Asks the font manager for the id that matches the wrapper's full spec (size, rotation,
        /// style flags and face name) and hands that id to setFontId inside the same using scope.
        /// </summary>
        public static void SetFont(Action<int> setFontId, SchFontWrapper wrapper)
        {
            var schServer = DXP.GlobalVars.Client.GetServerModuleByName("SCH") as ISch_ServerInterface;
            using (var schServerReleaser = new ComObjectReleaser(schServer))
            {
                var fontManager = schServer.GetState_FontManager();
                using (var schFontManagerReleaser = new ComObjectReleaser(fontManager))
                {
                    int fontId = fontManager.GetFontID(wrapper.Size, wrapper.Rotation, wrapper.Underline, wrapper.Italic, wrapper.Bold, wrapper.StrikeOut, wrapper.fontName);
                    setFontId(fontId);
                }
            }
        }

        public uint Color
        {
            get { return color; }
            set
            {
                if (color == value && IsDefinedValueColor)
                {
                    return;
                }

                color = value;
                // Color raises no Preview change because Preview never shows the color.
                NotifyPropertyChanged("Color", true);
            }
        }

        public string FontName 
        {
            get
            {
                return fontName;
            }
            set
            {
                if(fontName == value && IsDefinedValueFontName)
                {
                    return;
                }

                fontName = value;
                NotifyPropertyChanged("FontName", true);
                NotifyPropertyChanged("Preview");
            }
        }

        public int Size
        {
            get
            {
                return size;
            }
            set
            {
                if (size == value && IsDefinedValueSize)
                {
                    return;
                }

                size = value;
                NotifyPropertyChanged("Size", true);
                NotifyPropertyChanged("Preview");
            }
        }

		public int Rotation
		{
			get
			{
				return rotation;
			}
			set
			{
				if (rotation == value && IsDefinedValueRotation)
				{
					return;
				}

				rotation = value;
				NotifyPropertyChanged("Rotation", true);
				NotifyPropertyChanged("Preview");
			}
		}

		public bool Bold 
        {
            get
            {
                return bold;
            }
            set
            {
                // The style flags, like the non-flag setters above, let an equal value through
                // when the field is undefined.
                if (bold == value && IsDefinedValueBold)
                {
                    return;
                }

                bold = value;
                NotifyPropertyChanged("Bold", true);
                NotifyPropertyChanged("Preview");
            }
        }

        public bool Italic
        {
            get
            {
                return italic;
            }
            set
            {
                if (italic == value && IsDefinedValueItalic)
                {
                    return;
                }

                italic = value;
                NotifyPropertyChanged("Italic", true);
                NotifyPropertyChanged("Preview");
            }
        }

        public bool StrikeOut
        {
            get
            {
                return strikeOut;
            }
            set
            {
                if (strikeOut == value && IsDefinedValueStrikeOut)
                {
                    return;
                }

                strikeOut = value;
                NotifyPropertyChanged("StrikeOut", true);
                NotifyPropertyChanged("Preview");
            }
        }

        public bool Underline
        {
            get
            {
                return underline;
            }
            set
            {
                if (underline == value && IsDefinedValueUnderline)
                {
                    return;
                }

                underline = value;
                NotifyPropertyChanged("Underline", true);
                NotifyPropertyChanged("Preview");
            }
        }


        /// <summary>
        /// Also raises IsDefinedValue, because that aggregate is computed from the per-field flags;
        /// assigning the flag's current value raises nothing.
        /// </summary>
        public bool IsDefinedValueColor
        {
            get
            {
                return isDefinedValueColor;
            }
            set
            {
                if (value != isDefinedValueColor)
                {
                    isDefinedValueColor = value;
                    NotifyPropertyChanged("IsDefinedValueColor");
                    NotifyPropertyChanged("IsDefinedValue");
                }
            }
        }

        public bool IsDefinedValueFontName
        {
            get
            {
                return isDefinedValueFontName;
            }
            set
            {
                if (value != isDefinedValueFontName)
                {
                    isDefinedValueFontName = value;
                    NotifyPropertyChanged("IsDefinedValueFontName");
                    NotifyPropertyChanged("IsDefinedValue");
                }
            }
        }

        public bool IsDefinedValueSize
        {
            get
            {
                return isDefinedValueSize;
            }
            set
            {
                if (value != isDefinedValueSize)
                {
                    isDefinedValueSize = value;
                    NotifyPropertyChanged("IsDefinedValueSize");
                    NotifyPropertyChanged("IsDefinedValue");
                }
            }
        }

		public bool IsDefinedValueRotation
		{
			get
			{
				return isDefinedValueRotation;
			}
			set
			{
				if (value != isDefinedValueRotation)
				{
					isDefinedValueRotation = value;
					NotifyPropertyChanged("IsDefinedValueRotation");
					NotifyPropertyChanged("IsDefinedValue");
				}
			}
		}

		public bool IsDefinedValueBold
        {
            get
            {
                return isDefinedValueBold;
            }
            set
            {
                if (value != isDefinedValueBold)
                {
                    isDefinedValueBold = value;
                    NotifyPropertyChanged("IsDefinedValueBold");
                    NotifyPropertyChanged("IsDefinedValue");
                }
            }
        }

        public bool IsDefinedValueItalic
        {
            get
            {
                return isDefinedValueItalic;
            }
            set
            {
                if (value != isDefinedValueItalic)
                {
                    isDefinedValueItalic = value;
                    NotifyPropertyChanged("IsDefinedValueItalic");
                    NotifyPropertyChanged("IsDefinedValue");
                }
            }
        }

        public bool IsDefinedValueStrikeOut
        {
            get
            {
                return isDefinedValueStrikeOut;
            }
            set
            {
                if (value != isDefinedValueStrikeOut)
                {
                    isDefinedValueStrikeOut = value;
                    NotifyPropertyChanged("IsDefinedValueStrikeOut");
                    NotifyPropertyChanged("IsDefinedValue");
                }
            }
        }

        public bool IsDefinedValueUnderline
        {
            get
            {
                return isDefinedValueUnderline;
            }
            set
            {
                if (value != isDefinedValueUnderline)
                {
                    isDefinedValueUnderline = value;
                    NotifyPropertyChanged("IsDefinedValueUnderline");
                    NotifyPropertyChanged("IsDefinedValue");
                }
            }
        }

        /// <summary>
        /// Hashes the face name, color, size and the four style flags; rotation is left out, so
        /// wrappers that differ only in rotation hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return new System.Tuple<string, uint, int, bool, bool, bool, bool>(fontName, color, size, bold, italic, strikeOut, underline).GetHashCode();
        }

        /// <summary>
        /// With a non-null definedValue, every font wrapper in the set gets that value for all
        /// eight flags. With null, each flag is computed from the set and is true only where all
        /// wrappers agree; for example, sizes 10, 10 and 12 give IsDefinedValueSize false, while
        /// one shared face name gives IsDefinedValueFontName true. Items that are not font wrappers
        /// are ignored. The returned aggregate is this instance's own, so it reflects the new flags
        /// only when this wrapper is in the set.
        /// </summary>
        public bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers)
        {
            var fontWrappers = wrappers.OfType<SchFontWrapper>().ToList();
            var isDefinedValueColor = definedValue ?? GetDefinedValue(fontWrappers, p => p.Color);
            var isDefinedValueFontName = definedValue ?? GetDefinedValue(fontWrappers, p => p.FontName);
            var isDefinedValueSize = definedValue ?? GetDefinedValue(fontWrappers, p => p.Size);
            var isDefinedValueRotation = definedValue ?? GetDefinedValue(fontWrappers, p => p.Rotation);
            var isDefinedValueBold = definedValue ?? GetDefinedValue(fontWrappers, p => p.Bold);
            var isDefinedValueItalic = definedValue ?? GetDefinedValue(fontWrappers, p => p.Italic);
            var isDefinedValueStrikeOut = definedValue ?? GetDefinedValue(fontWrappers, p => p.StrikeOut);
            var isDefinedValueUnderline = definedValue ?? GetDefinedValue(fontWrappers, p => p.Underline);

            foreach (var wrapper in fontWrappers)
            {

                wrapper.IsDefinedValueColor = isDefinedValueColor;
                wrapper.IsDefinedValueFontName = isDefinedValueFontName;
                wrapper.IsDefinedValueSize = isDefinedValueSize;
                wrapper.IsDefinedValueRotation = isDefinedValueRotation;
                wrapper.IsDefinedValueBold = isDefinedValueBold;
                wrapper.IsDefinedValueItalic = isDefinedValueItalic;
                wrapper.IsDefinedValueStrikeOut = isDefinedValueStrikeOut;
                wrapper.IsDefinedValueUnderline = isDefinedValueUnderline;
            }

            NotifyPropertyChanged("IsDefinedValue");
            NotifyPropertyChanged("Preview");

            return IsDefinedValue;
        }

        /// <summary>
        /// Counts distinct values, and exactly one group means agreement. An empty list gives zero
        /// groups, so every flag comes out false.
        /// </summary>
        private bool GetDefinedValue<T>(IEnumerable<SchFontWrapper> wrappers, Func<SchFontWrapper, T> property)
        {
            return wrappers.Select(property).GroupBy(x => x).Count() == 1;
        }

        /// <summary>
        /// Re-reads the color and font spec through the stored delegates before raising the change
        /// notifications, so that bindings see the object's current font.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            RefreshFontValue();
            NotifyPropertyChanged("FontName");
            NotifyPropertyChanged("Size");
            NotifyPropertyChanged("Rotation");
            NotifyPropertyChanged("Bold");
            NotifyPropertyChanged("Italic");
            NotifyPropertyChanged("StrikeOut");
            NotifyPropertyChanged("Underline");
            NotifyPropertyChanged("Color");
            NotifyPropertyChanged("IsDefinedValue");
            NotifyPropertyChanged("Preview");

        }

        /// <summary>
        /// Writes the fields directly and skips the setters, so no per-field check or notification
        /// runs here; NotifyPropertiesChanged raises those afterwards.
        /// </summary>
        private void RefreshFontValue()
        {
            color = functionGetTextColor();
            FillFontInfo(functionGetFontId, ref size, ref rotation, ref underline, ref italic, ref bold, ref strikeOut, ref fontName);
        }

        /// <summary>
        /// Gives the face name, a comma and the size, for example a size of 10 gives "&lt;name&gt;,
        /// 10".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1}", fontName, size);
        }
        
        public override bool Equals(object obj)
        {
            var otherWrapper = obj as SchFontWrapper;
            if (otherWrapper == null)
            {
                return false;
            }

            // Rejects any object that is not a font wrapper; any other comparison is left to the
            // base class.
            return base.Equals(obj);
        }

        /// <summary>
        /// Combines every per-field flag except rotation, so a rotation mismatch alone leaves this
        /// true.
        /// </summary>
        public bool IsDefinedValue
        {
            get 
            {
                return this.isDefinedValueFontName
                    && this.isDefinedValueSize
                    && this.isDefinedValueBold
                    && this.isDefinedValueItalic
                    && this.isDefinedValueStrikeOut
                    && this.isDefinedValueUnderline
                    && this.isDefinedValueColor;
            }
        }
        /// <summary>
        /// Returns the fixed label "Font Settings" while IsDefinedValue is false. Otherwise it
        /// shows the name and size, then each set style in the order Bold, Italic, Underline,
        /// StrikeOut, for example "&lt;name&gt;, 10, Bold, Underline". Color and rotation are never
        /// shown.
        /// </summary>
        public string Preview
        {
            get
            {
                var preview = new StringBuilder();
                if (!IsDefinedValue)
                {
                    return "Font Settings";
                }
                preview.Append(this.fontName);
                preview.Append($", {this.size}");

                if (this.bold) 
                {
                    preview.Append(", Bold");
                }
                if (this.italic)
                {
                    preview.Append(", Italic");
                }
                if (this.underline)
                {
                    preview.Append(", Underline");
                }
                if (this.strikeOut)
                {
                    preview.Append(", StrikeOut");
                }

                return preview.ToString();
            }
        }
    }
}
