/*
 * Describes a font by size, rotation and style flags, and turns it into GDI+ fonts and a
 * DirectWrite TextFormat, each built lazily and cached in a field until ClearCache or Dispose
 * releases it. The public constructor resolves the family through GDI+ and derives a size factor
 * and a line-gap ratio from the family's design metrics; if that throws, it falls back to the
 * generic sans-serif family. Transform maps size and rotation through an IDrawTransform. It fills
 * in this instance the first time, returns it unchanged when nothing moved, or returns a new
 * instance, so callers must keep the returned object. ToDirectX reads TransformedSize, which stays
 * 0 until Transform has run.
 */
using System;
using System.Collections.Generic;
using DX = SharpDX.DirectWrite;
using System.Reflection;
using System.Windows;
using SharpDX.DirectWrite;
using SharpDX.Direct2D1;
using WPF = System.Windows.Media;
using GDI = System.Drawing;
using System.Drawing.Text;
using FontStretch = SharpDX.DirectWrite.FontStretch;
using FontStyle = SharpDX.DirectWrite.FontStyle;
using FontWeight = SharpDX.DirectWrite.FontWeight;
using System.Collections.Concurrent;

namespace Melnotro.GeometryMaker
{
    public class FontInfo : IDisposable
    {
        /// <summary>
        /// Disposes and drops all three cached fonts, so the next ToGdiFont, ToGdiMeasureFont or
        /// ToDirectX call rebuilds them from the current values; fonts handed out earlier are
        /// disposed with them.
        /// </summary>
        public void ClearCache()
        {
            dxfont?.Dispose();
            gdifont?.Dispose();
            gdiMeasurefont?.Dispose();
            dxfont = null;
            gdifont = null;
            gdiMeasurefont = null;
        }
        #region IDisposable Support
        public void Dispose()
        {
            ClearCache();
        }
        #endregion
        /// <summary>
        /// Nominal pixel size for ToGdiMeasureFont, which multiplies it by factor before creating
        /// the font.
        /// </summary>
        public const float MeasureSize = 100;
        /// <summary>
        /// Tolerance for treating two rotations or two transformed sizes as equal in GetRotated and
        /// Transform.
        /// </summary>
        const float FontEpsilon = 0.001f;
        /// <summary>
        /// Em size of the probe font in the constructor, and the substitute in Transform when the
        /// zoomed size comes out as exactly 0.
        /// </summary>
        const float DefaultSize = 10;
        public string FontName { get; }
        public bool Underline { get; }
        public bool Italic { get; }
        public bool Bold { get; }
        public bool Strikout { get; }
        public string LocalizedName { get; }
        private DX.TextFormat dxfont = null;
        private GDI.Font gdifont = null;
        private GDI.Font gdiMeasurefont = null;
        /// <summary>
        /// Em height divided by ascent plus descent; it keeps its initial 1 when the constructor
        /// falls back.
        /// </summary>
        private double factor = 1;
        public double Rotation { get; }

        /// <summary>
        /// Returns this when the rotation differs by less than FontEpsilon; otherwise returns a
        /// copy whose transformed size and rotation are reset to 0, so the copy acts as
        /// untransformed until Transform runs on it.
        /// </summary>
        public FontInfo GetRotated(double value)
        {
            if (Math.Abs(value - Rotation) < FontEpsilon)
                return this;
            return new FontInfo(Size, value, Underline, Italic, Bold, Strikout, FontName, factor, 0, 0, LocalizedName);
        }

        public float TransformedRotation { get; private set; }

        /// <summary>
        /// Copies every value without touching GDI+ or WPF, so GetRotated and Transform skip the
        /// family lookup and metric reads.
        /// </summary>
        private FontInfo(double size, double rotation, bool underline, bool italic, bool bold, bool strikout, string fontName, double factor, float transformedSize, float transformedRotation, string localizedName)
        {
            Size = size;
            Rotation = rotation;
            Underline = underline;
            Italic = italic;
            Bold = bold;
            Strikout = strikout;
            FontName = fontName;
            this.factor = factor;
            TransformedSize = transformedSize;
            TransformedRotation = transformedRotation;
            LocalizedName = localizedName;
        }
        public FontInfo(double size, double rotation, bool underline, bool italic, bool bold, bool strikout, string fontName)
        {
            Size = size;
            Rotation = rotation;
            Underline = underline;
            Italic = italic;
            Bold = bold;
            Strikout = strikout;
            var style = GetGdiStyle();
            try
            {
                // The probe font resolves fontName to the family GDI+ actually uses, so FontName
                // holds that resolved name, which can differ from fontName.
                using (var gdiFont = new GDI.Font(fontName, DefaultSize, style))
                {
                    FontName = gdiFont.FontFamily.Name;

                    // LocalizedName is the first value in WPF's family-name map, in the map's
                    // enumeration order; ToDirectX passes it to DirectWrite as the family name. An
                    // empty map falls back to the GDI+ name.
                    var family = new WPF.FontFamily(FontName);
                    if (family.FamilyNames.Count > 0)
                    {
                        var names = new string[family.FamilyNames.Count];
                        family.FamilyNames.Values.CopyTo(names, 0);
                        LocalizedName = names[0];
                    }
                    else
                        LocalizedName = FontName;

                    double emHeight = gdiFont.FontFamily.GetEmHeight(style);
                    var ascent = gdiFont.FontFamily.GetCellAscent(style);
                    var descent = gdiFont.FontFamily.GetCellDescent(style);
                    var total = ascent + descent;

                    // Scales a requested size so ascent plus descent spans it. With emHeight 2048,
                    // ascent 1900 and descent 500, total is 2400 and factor is about 0.853, so
                    // Size 12 becomes an em size of about 10.24.
                    factor = emHeight / total;

                    var lineSpacing = gdiFont.FontFamily.GetLineSpacing(style);
                    var lineGap = lineSpacing - total;
                    // Fraction of the line spacing that lies outside the cell. With lineSpacing
                    // 2600 and total 2400, the gap is 200 and the ratio is about 0.077.
                    LineSpaceRatio = (float)lineGap / (float)lineSpacing;
                }
            }
            catch
            {
                var font = new GDI.FontFamily(GDI.Text.GenericFontFamilies.SansSerif);
                FontName = font.Name;
                LocalizedName = FontName;
            }
        }

        public float LineSpaceRatio { get; private set; }

        private GDI.FontStyle GetGdiStyle()
        {
            GDI.FontStyle style = System.Drawing.FontStyle.Regular;
            if (Underline) style |= System.Drawing.FontStyle.Underline;
            if (Italic) style |= System.Drawing.FontStyle.Italic;
            if (Bold) style |= System.Drawing.FontStyle.Bold;
            if (Strikout) style |= System.Drawing.FontStyle.Strikeout;
            return style;
        }

        public FontInfo Transform(IDrawTransform transform)
        {
            // The zoom is applied to the em size Size * factor, not to Size. If ApplyZoom doubled
            // its input, Size 12 with factor 0.853 would give about 20.5.
            var dpi = transform.ApplyZoom(Size * factor);
            var transformedSize = (float)dpi;
            if (transformedSize == 0)
            {
                transformedSize = DefaultSize;
            }
            var rotation = Rotation;
            transform.ApplyRotation(ref rotation);
            var transformedRotation = (float)rotation;

            // An instance that was never transformed is filled in place and its cache is dropped
            // so the fonts rebuild at the new size. Later differing results create a new instance,
            // which leaves this instance's cached fonts in place.
            if (TransformedSize == 0)
            {
                TransformedSize = transformedSize;
                TransformedRotation = transformedRotation;
                ClearCache();
                return this;
            }

            if (Math.Abs(TransformedRotation - transformedRotation) < FontEpsilon && Math.Abs(TransformedSize - transformedSize) < FontEpsilon)
                return this;
            return new FontInfo(Size, Rotation, Underline, Italic, Bold, Strikout, FontName, factor, transformedSize, transformedRotation, LocalizedName);
        }

        public double Size { get; private set; }
        public float TransformedSize { get; private set; }

        public GDI.Font ToGdiFont()
        {
            if (gdifont == null)
            {
                // Untransformed instances use the raw Size as the pixel em size, without applying
                // factor.
                if (TransformedSize == 0)
                    gdifont = new GDI.Font(FontName, (float)Size, GetGdiStyle(), GDI.GraphicsUnit.Pixel);
                else
                    gdifont = new GDI.Font(FontName, TransformedSize, GetGdiStyle(), GDI.GraphicsUnit.Pixel);
            }
            return gdifont;
        }

        public GDI.Font ToGdiMeasureFont()
        {
            if (gdiMeasurefont == null)
            {
                // Same flag mapping as GetGdiStyle.
                GDI.FontStyle style = System.Drawing.FontStyle.Regular;
                if (Underline) style |= System.Drawing.FontStyle.Underline;
                if (Italic) style |= System.Drawing.FontStyle.Italic;
                if (Bold) style |= System.Drawing.FontStyle.Bold;
                if (Strikout) style |= System.Drawing.FontStyle.Strikeout;

                // With factor 0.853 the em size is about 85.3 px, so ascent plus descent spans
                // MeasureSize.
                var size = (float)(MeasureSize * factor);

                gdiMeasurefont = new GDI.Font(FontName, size, style, GDI.GraphicsUnit.Pixel);
            }
            return gdiMeasurefont;
        }

        private const string CanonicalStretch = "CanonicalStretch";
        private const string CanonicalWeight = "CanonicalWeight";

        private DX.FontStretch GetFontStretch(WPF.Typeface face)
        {
            DX.FontStretch stretch = DX.FontStretch.Normal;
            // Reads the non-public CanonicalStretch property of the WPF Typeface through
            // reflection. If the property is absent or its value is not a FontStretch, Normal is
            // kept.
            var stretchProperty = face.GetType().GetProperty(CanonicalStretch, BindingFlags.Instance | BindingFlags.NonPublic);
            if (stretchProperty != null)
            {
                if (stretchProperty.GetValue(face) is System.Windows.FontStretch wpfStretch)
                {
                    stretch = wpfStretch.ToDirectX();
                }
            }
            return stretch;
        }

        private DX.FontWeight GetFontWeight(WPF.Typeface face)
        {
            DX.FontWeight weight = DX.FontWeight.Normal;
            // Same reflection approach as GetFontStretch, for CanonicalWeight, with Normal as the
            // fallback.
            var weightProptery = face.GetType().GetProperty(CanonicalWeight, BindingFlags.Instance | BindingFlags.NonPublic);
            if(weightProptery != null)
            {
                if(weightProptery.GetValue(face) is System.Windows.FontWeight  wpfWeight)
                {
                    weight = wpfWeight.ToDirectX();
                }
            }
            return weight;
        }

        public TextFormat ToDirectX(DX.Factory factory)
        {
            // Cached on the first call, so a later call with another factory still returns the
            // format built with the first factory.
            if (dxfont == null)
            {
                var wpfFace = new WPF.Typeface(FontName);

                var weight = GetFontWeight(wpfFace);
                
                DX.FontStyle style = DX.FontStyle.Normal;
                if (Italic)
                    style = DX.FontStyle.Italic;
                // Bold replaces whatever weight was read from the typeface; without Italic the
                // style is always Normal.
                if (Bold)
                    weight = DX.FontWeight.Bold;
                // The em size is TransformedSize, which is 0 on an instance Transform has not yet
                // filled in.
                dxfont = new DX.TextFormat(factory, LocalizedName, weight, style, GetFontStretch(wpfFace), (float)TransformedSize);                
            }
            return dxfont;
        }
    }
}
