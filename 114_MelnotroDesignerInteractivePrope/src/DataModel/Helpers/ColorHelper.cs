/*
 * Converts between colors and display strings. A color whose ARGB value matches a named known
 * color gives that name, and any other color gives a "#RRGGBB" hex string. In reverse, a "#RRGGBB"
 * string or a known color name is parsed into a uint packed as R, G, B, 0 bytes. Two static
 * dictionaries are built lazily on first use and shared by all calls.
 */
using System.Globalization;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers
{
    public static class ColorHelper
    {
        private static Dictionary<int, string> colorValues;
        private static Dictionary<string, uint> colorNames;

        private static void InitializeColorDictionary()
        {
            colorValues = new Dictionary<int, string>();
            colorNames = new Dictionary<string, uint>(StringComparer.InvariantCultureIgnoreCase);
            var knownColors = ((System.Drawing.KnownColor[])Enum.GetValues(typeof(System.Drawing.KnownColor))).ToArray();
            // Only enum entries from index 27 up to, but not including, Length - 7 are read, and
            // the bound i is fixed once when the loop starts.
            for (int i = knownColors.Length - 7, j = 27; j < i; j++) // only known colors [27, knownColors.Length-7]       
            {
                var enumName = knownColors[j].ToString();
                var color = System.Drawing.Color.FromName(enumName);                
                // Bytes are packed in R, G, B, 0 order. On a little-endian machine, R=0x12,
                // G=0x34, B=0x56 gives 0x00563412.
                colorNames.Add(enumName, BitConverter.ToUInt32(new[] {color.R, color.G, color.B, (byte)0}, 0));
                var colorValue = color.ToArgb();
                // Several names can share one ARGB value, and only the first name met in enum
                // order is kept, so ColorName returns that one.
                if (!colorValues.ContainsKey(colorValue))
                {
                    colorValues.Add(colorValue, enumName);
                }
            }
        }

        public static string ColorName(System.Drawing.Color color)
        {
            if (colorValues == null)
            {
                InitializeColorDictionary();                
            }

            if (!colorValues.TryGetValue(color.ToArgb(), out string colorName))
            {
                // The lookup key includes alpha, so a color with alpha other than that of the
                // known colors falls here. For example, R=255, G=0, B=16 gives "#FF0010".
                return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
            }
            else
            {
                return colorName;
            }
        }

        public static string ColorName(uint color)
        {
            // The low three bytes are read as R, G, B and the top byte is ignored; FromArgb(r, g,
            // b) sets alpha to 255, so known names can match.
            var colorArr = BitConverter.GetBytes(color);
            return ColorName(System.Drawing.Color.FromArgb(colorArr[0], colorArr[1], colorArr[2]));
        }

        public static bool ColorValue(string colorName, out uint color)
        {      
            color = 0;

            // Only the exact "#RRGGBB" form is parsed as hex. A "#" string of any other length
            // falls through to the name lookup.
            if (colorName.StartsWith("#") && colorName.Length == 7)
            {
                byte red, green, blue;
                if (byte.TryParse(colorName.Substring(1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out red)
                  && byte.TryParse(colorName.Substring(3, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out green)
                  && byte.TryParse(colorName.Substring(5, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out blue))
                {
                    color = BitConverter.ToUInt32(new[] { red, green, blue, (byte)0 }, 0);
                    return true;
                }

                return false;
            }

            // Initialization is checked here too, because this path can run before any ColorName
            // call has built the dictionaries.
            if (colorNames == null)
            {
                InitializeColorDictionary();
            }
            return colorNames.TryGetValue(colorName, out color);
        }
    }
}
