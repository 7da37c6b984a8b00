/*
 * Draws a grid cell that shows a chip image with the device's name, manufacturer and type written
 * over it. SetValue must run before Paint so the image is set and the DPI scale used for text
 * widths and offsets is known. Paint first lets the base class draw the image, then writes the
 * text on top, but only in MODE_CHIP and only when DeviceInfo is set. Abbreviate trims each string
 * so it fits the width allowed for it.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace JTAGMaps.Source_Code
{
    [ComVisible(false)]
    public class ChainDataGridViewImageCell : DataGridViewImageCell
    {
        /// <summary>
        /// Chooses in Paint whether any text is drawn; only MODE_CHIP draws text.
        /// </summary>
        private Definitions.ChainCellMode mode;
        /// <summary>
        /// Source of the three strings Paint draws; while null, the cell shows only its image.
        /// </summary>
        private DeviceInformation deviceInfo;
        /// <summary>
        /// Ratio from HighDpiHelper, set only in SetValue; until then it is 0, so the name width
        /// limit and the manufacturer and type offsets in Paint are all 0.
        /// </summary>
        private float dpiScale;

        public ChainDataGridViewImageCell()
            : base()
        {
            // Starts with a 1x1 bitmap so the cell has an image before SetValue supplies the real
            // one.
            this.Value = new Bitmap(1, 1);
        }

        public Definitions.ChainCellMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public DeviceInformation DeviceInfo
        {
            get { return deviceInfo; }
            set { deviceInfo = value; }
        }

        public void SetValue(Bitmap bitMap)
        {
            // DPI scaling
            this.Value = bitMap;
            // Reads the scale from the owning grid, so the cell must already belong to a
            // DataGridView when this runs.
            dpiScale = HighDpiHelper.GetDpiScale(this.DataGridView).Value;
            HighDpiHelper.AdjustDataGridViewImageCellDpiScale(this);
        }

        // Produces an abbreviation of the string that will fit in
        // the pwidth passed. The ending characters of the string are replaced
        // with an ellipsis.
        protected string Abbreviate(string s, int cwidth, 
            int pwidth, Graphics graphics, Font drawFont)
        {
            string ellipsis = "...";
            int ewidth, slen;
            ewidth = TextRenderer.MeasureText(graphics, ellipsis, drawFont, 
                    new Size(int.MaxValue, int.MaxValue), 
                    TextFormatFlags.NoClipping).Width;
            // An empty string skips the loop and is returned unchanged.
            slen = s.Length;
            if (slen > 0)
            {
                int swidth = TextRenderer.MeasureText(graphics, s, 
                        drawFont, 
                        new Size(int.MaxValue, int.MaxValue),
                        TextFormatFlags.NoClipping).Width;
                // Text that already fits is returned whole; otherwise characters are dropped from
                // the end one at a time.
                if (swidth > pwidth)
                {
                    slen--;
                    while (slen > 0)
                    {
                        if (TextRenderer.MeasureText(graphics, 
                            s.Substring(0, slen), drawFont, 
                            new Size(int.MaxValue, int.MaxValue), 
                            TextFormatFlags.NoClipping).Width + ewidth < pwidth)
                        {
                            break;
                        }
                        slen--;
                    }
                    return s.Substring(0, slen) + ellipsis;
                }
            }
            return s;
        }

        // Custom painting of the image cell
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, 
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText, 
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, 
            DataGridViewPaintParts paintParts)
        {
            // The base class draws the image first, so the text below is painted on top of it.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, 
            errorText, cellStyle, advancedBorderStyle, paintParts);

            //paint text
            if (mode == Definitions.ChainCellMode.MODE_CHIP)
            {
                // Make text is antialiased. 
                graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                StringFormat lFormat = new StringFormat(StringFormatFlags.NoClip);
                lFormat.Alignment = StringAlignment.Center;

                if (DeviceInfo != null)
                {
                    Font cellFont = cellStyle.Font;
                    SolidBrush manufBrush = new SolidBrush(ThemeHelper.GetThemeColor("PanelFont"));
                    SolidBrush nameBrush = new SolidBrush(Color.FromArgb(240, 240, 240));

                    //device name
                    string dName = DeviceInfo.DeviceName;
                    // Limits the name to 50 pixels times the scale. For example, a scale of 1.5
                    // gives Convert.ToInt32(75.0) = 75.
                    dName = Abbreviate(dName, 7, Convert.ToInt32(dpiScale * 50), graphics, cellFont);

                    Rectangle nameRect = new Rectangle(cellBounds.Location, cellBounds.Size);
                    Size formatSize = TextRenderer.MeasureText(graphics, dName, cellFont, 
                        new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoClipping);
                    // Centres the name vertically. A 100-pixel cell with 16-pixel text gives (100
                    // - 16) / 2 = 42.
                    int offset = (nameRect.Height - formatSize.Height) / 2;
                    nameRect.Offset(0, offset);
                    graphics.DrawString(dName, cellFont, nameBrush, nameRect, lFormat);

                    string manuf = DeviceInfo.Manufacturer;
                    string dType = DeviceInfo.DeviceType;
                    
                    if (!string.IsNullOrWhiteSpace(manuf) && manuf != "<unknown>")
                    {
                        // Only the rectangle's position was moved, so its width is still the full
                        // cell width.
                        manuf = Abbreviate(DeviceInfo.Manufacturer, 12, nameRect.Width, graphics, cellFont);

                        // When the type is "<unknown>", it will not be drawn, so the manufacturer
                        // uses the DTYPE3 position. Otherwise it uses DTYPE1, including when the
                        // type is empty.
                        offset = (dType == "<unknown>") ? Convert.ToInt32(dpiScale * Constants.CGT_TXT_Y_DTYPE3) : Convert.ToInt32(dpiScale * Constants.CGT_TXT_Y_DTYPE1);
                        nameRect = new Rectangle(cellBounds.Location, cellBounds.Size);
                        nameRect.Offset(0, offset);
                        graphics.DrawString(manuf, cellFont, manufBrush, nameRect, lFormat);
                    }

                    // Skips the device type line for blank text and for the "<unknown>" marker.
                    if (!string.IsNullOrWhiteSpace(dType) && dType != "<unknown>")
                    {
                        dType = Abbreviate(DeviceInfo.DeviceType, 12, nameRect.Width, graphics, cellFont);
                     
                        offset = Convert.ToInt32(dpiScale * Constants.CGT_TXT_Y_DTYPE2);
                        nameRect = new Rectangle(cellBounds.Location, cellBounds.Size);
                        nameRect.Offset(0, offset);
                        graphics.DrawString(dType, cellFont, manufBrush, nameRect, lFormat);
                    }
                }
            }
        }
    }
}
