using System.Collections.Generic;
using DXP;
using System.Linq;


namespace JTAGMaps.Source_Code
{
    public class ImsgColors
    {
        private Dictionary<int, ImsgColor> colorDict;

        /// <summary>
        /// The defaults are loaded at construction, so every listed layer has a colour before any
        /// saved ones are read.
        /// </summary>
        public ImsgColors()
        {
            // initialize the dictionary, followed by calling the functions to load the default colors
            colorDict = new Dictionary<int, ImsgColor>();
            LoadImsgColorsDefault();

        }

        /// <summary>
        /// The setter swaps the whole dictionary, and a later LoadImsgColors reads only that
        /// dictionary's keys.
        /// </summary>
        public Dictionary<int, ImsgColor> ColorDict
        {
            get { return colorDict; }
            set { colorDict = value; }

        }


        /// <summary>
        /// Writes by index, so calling it again resets these layers to the defaults but keeps any
        /// extra keys.
        /// </summary>
        public void LoadImsgColorsDefault()
        {

            // Default JTAG Maps Colors

            // default input colors. When the user tries to read/write the colors to this server process, 
            // colors that differ from default for a given layer imsg_color will result in
            // a modified color for that layer.

            colorDict[11] = new ImsgColor(128, 128, 128);
            colorDict[12] = new ImsgColor(255, 0, 128);
            colorDict[13] = new ImsgColor(255, 0, 0);
            colorDict[14] = new ImsgColor(255, 128, 0);
            colorDict[15] = new ImsgColor(255, 255, 0);
            colorDict[16] = new ImsgColor(0, 255, 0);
            colorDict[17] = new ImsgColor(0, 150, 0);
            colorDict[18] = new ImsgColor(128, 128, 128);
            colorDict[19] = new ImsgColor(0, 255, 0);
            colorDict[20] = new ImsgColor(255, 0, 0);
            colorDict[21] = new ImsgColor(1, 1, 1);
            colorDict[22] = new ImsgColor(255, 255, 0);
            colorDict[23] = new ImsgColor(0, 255, 0);
            colorDict[24] = new ImsgColor(0, 0, 255);
            colorDict[25] = new ImsgColor(255, 128, 0);
            colorDict[26] = new ImsgColor(128, 128, 128);
            colorDict[27] = new ImsgColor(255, 0, 0);
            colorDict[28] = new ImsgColor(255, 100, 50);
            colorDict[29] = new ImsgColor(255, 255, 0);
            colorDict[30] = new ImsgColor(1, 1, 1);
            colorDict[31] = new ImsgColor(0, 255, 0);
            colorDict[32] = new ImsgColor(1, 1, 1);
            colorDict[33] = new ImsgColor(128, 128, 128);
            colorDict[34] = new ImsgColor(160, 32, 240);
            colorDict[35] = new ImsgColor(0, 150, 0);
            colorDict[99] = new ImsgColor(255, 255, 255);
   
            
        }

        /// <summary>
        /// Only keys already present from the defaults are looked up, so a saved colour for any
        /// other layer number is ignored.
        /// </summary>
        public void LoadImsgColors()
        {
            // Colors stored in the server options replace the defaults for the matching layer.

            var optionsReader = Utils.ServerOptionsReader("JTAGMaps");
            const string sectionName = "ColorInformation";

  

            // With no reader or no section, the current colours stay untouched.
            if (optionsReader != null)
            {
                // If section does not exist, don't read.
                if (optionsReader.SectionExists(sectionName))
                {

                    // we will write all these values 
                    int intColor;
                    // Keys are copied with ToArray because the loop assigns colorDict[c], and
                    // changing a dictionary while enumerating its live key collection throws.
                    foreach (var c in colorDict.Keys.ToArray())
                    {
                        // -1 indicates that nothing was read
                        intColor = optionsReader.ReadInteger(sectionName, $"Color.{c}", -1);

                        // we only write values that were actually read. This is for robustness
                        // in case the user decides to delete a color entry.
                        if (intColor > -1)
                        {
                            // FromArgb reads the stored integer as 0xAARRGGBB, so a value saved by
                            // ToIntBGR comes back with R and B swapped as named; they are swapped
                            // back here. Example: 0x0080FF gives red=255, green=128, blue=0.
                            var bgr = System.Drawing.Color.FromArgb(intColor);
                            colorDict[c] = new ImsgColor(bgr.B, bgr.G, bgr.R);

                        }
                    }
                }
            }
        }

    }


    public class ImsgColor
    {
        private int red;
        private int green;
        private int blue;

        public ImsgColor(int r, int g, int b)
        {
            red = r;
            green = g;
            blue = b;
        }
        public int Red
        {
            get { return red; }
            set { red = value; }
        }
        public int Green
        {
            get { return green; }
            set { green = value; }
        }
        public int Blue
        {
            get { return blue; }
            set { blue = value; }
        }

        /// <summary>
        /// Packs the channels as 0xRRGGBB. Example: (255, 0, 128) gives "FF0080", which is
        /// 16711808. Each channel must stay within 0..255: a larger value prints more than two hex
        /// digits and shifts the others, and a negative one prints as eight digits and overflows
        /// int.Parse.
        /// </summary>
        public int ToIntRGB()
        {
            // convert RGB as ints to hex
            string hex = string.Format("{0:X2}{1:X2}{2:X2}", red, green, blue);

            // convert the hex string to int
            return int.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier);
        }

        /// <summary>
        /// Packs the channels as 0xBBGGRR. Example: (255, 0, 128) gives "8000FF", which is 8388863.
        /// </summary>
        public int ToIntBGR()
        {
            // convert BGR as ints to hex
            string hex = string.Format("{0:X2}{1:X2}{2:X2}", blue, green, red);


            // convert the hex string to int
            return int.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier);
        }

    }
}
