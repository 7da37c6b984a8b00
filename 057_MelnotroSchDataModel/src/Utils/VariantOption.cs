/*
 * Holds the display options for a design variant, one set for schematic text, parameters and
 * graphics and one for PCB text and graphics, behind the IVariantOption interface. The constructor
 * fills every field through LoadDefaults, and Load then overwrites every field from another
 * IVariantOption, so an instance holds either the defaults or a copy. Colors are kept as unsigned
 * integers with red in the low byte, green in the next and blue in the third, which ToDelphiColor
 * builds from System.Drawing colors. The DM_ getters return the stored fields unchanged.
 */
using System.Drawing;
using Basic;
using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.DataModel.Utils
{
    public class VariantOption : RT_Workspace.IVariantOption
    {
        /// <summary>
        /// Font name used by default for schematic text, schematic parameters and PCB TrueType
        /// text.
        /// </summary>
        private const string TNR = "Times New Roman";
        private bool schUseGraphics;
        private RT_Workspace.TVariantGraphics schGraphics;
        private bool schUseText;
        private string schText;
        private string schTextFontName;
        private int schTextSize;
        private bool schTextItalic;
        private bool schTextBold;
        private bool schTextUnderline;
        private bool schTextStrikeOut;
        /// <summary>
        /// Packed color value, red in the low byte; see ToDelphiColor.
        /// </summary>
        private uint schTextColor;
        
        private bool schParamModifyText;
        private string schParamSuffix;
        private string schParamFontName;
        private int schParamSize;
        private bool schParamItalic;
        private bool schParamBold;
        private bool schParamUnderline;
        private bool schParamStrikeOut;
        /// <summary>
        /// Packed color value for parameters, in the same layout as schTextColor.
        /// </summary>
        private uint schParamColor;
        
        private bool pcbShowComponent;
        private bool pcbStrikeThroughDesignator;
        private bool pcbUseGraphics;
        private RT_Workspace.TVariantGraphics pcbGraphics;
        /// <summary>
        /// Packed color value for PCB graphics, in the same layout as the schematic colors.
        /// </summary>
        private uint pcbGraphicsColor;
        private bool pcbUseText;
        private string pcbText;
        private uint pcbTextColor;
        /// <summary>
        /// Stored in the coordinate units returned by EDP.Utils.MilsToRealCoord, not in mils.
        /// </summary>
        private int pcbTextHeight;
        private bool pcbTextUseTTFont;
        private string pcbTextStrokeFontName;
        private int pcbTextStrokeWidth;
        private string pcbTextTTFontName;
        private bool pcbTextTTBold;
        private bool pcbTextTTItalic;
        private bool pcbTextTTInverted;
        private int pcbTextTTInvertedBorder;

        /// <summary>
        /// Starts from the built-in defaults so every getter has a value before any Load.
        /// </summary>
        public VariantOption()
        {
            LoadDefaults();
        }

        /// <summary>
        /// Public, so it can also reset an instance that was filled by Load. Every field is set
        /// here, and the order does not matter since no value depends on another.
        /// </summary>
        public void LoadDefaults()
        {
            schUseGraphics = true;
            schGraphics = RT_Workspace.TVariantGraphics.vgX;
            schUseText = false;
            schText = string.Empty;
            schParamModifyText = true;
            schParamSuffix = string.Empty;
            schTextFontName = TNR;
            schTextSize = 10;
            schTextItalic = false;
            schTextBold = false;
            schTextUnderline = false;
            schTextStrikeOut = false;
            schTextColor = ToDelphiColor(Color.Red);
            schParamFontName = TNR;
            schParamSize = 10;
            schParamUnderline = false;
            schParamStrikeOut = false;
            // Parameter text defaults to bold and italic, unlike schematic text, which defaults to
            // neither.
            schParamBold = true;
            schParamItalic = true;
            // Color.Green is (0, 128, 0), so this stores 128*256 = 32768.
            schParamColor = ToDelphiColor(Color.Green);
            
            pcbShowComponent = false;
            pcbStrikeThroughDesignator = true;
            pcbUseGraphics = true;
            pcbGraphics = RT_Workspace.TVariantGraphics.vgX;
            // Color.Lime is (0, 255, 0), giving 255*256 = 65280.
            pcbGraphicsColor = ToDelphiColor(Color.Lime);
            pcbUseText = false;
            pcbText = string.Empty;
            pcbTextColor = ToDelphiColor(Color.Lime);
            // Converts 60 mils to internal coordinates and rounds to a whole number before the int
            // cast.
            pcbTextHeight = (int)EDP.Utils.MilsToRealCoord(60.0).RoundStd();
            pcbTextUseTTFont = false;
            pcbTextStrokeFontName = "Default";
            // Same conversion as the text height, applied to 10 mils.
            pcbTextStrokeWidth = (int)EDP.Utils.MilsToRealCoord(10.0).RoundStd();
            pcbTextTTFontName = TNR;
            pcbTextTTBold = false;
            pcbTextTTItalic = false;
            pcbTextTTInverted = false;
            pcbTextTTInvertedBorder = 0;
        }

        /// <summary>
        /// Packs R + G*256 + B*65536, so red sits in the low byte; Color.Red (255, 0, 0) gives 255.
        /// Alpha is dropped. The first term is 0u, so the sum is done in uint.
        /// </summary>
        private uint ToDelphiColor(Color c)
        {
            return (uint)0 + c.R + (uint) c.G*256 + (uint) c.B*256*256;
        }

        /// <summary>
        /// Copies every option from the given source, replacing defaults or an earlier load.
        /// </summary>
        public void Load(RT_Workspace.IVariantOption variantOption)
        {
            // The null check runs before any field is written, so a null argument leaves the
            // current values untouched.
            if (variantOption == null ) { throw new System.ArgumentNullException(nameof(variantOption)); }
            // Values are stored as the source returns them, with no checking; if a source getter
            // throws, the fields assigned before it keep their new values.
            schUseGraphics = variantOption.DM_SCHUseGraphics();
            schGraphics = variantOption.DM_SCHGraphics();
            schUseText = variantOption.DM_SCHUseText();
            schText = variantOption.DM_SCHText();
            schTextFontName = variantOption.DM_SCHTextFontName();
            schTextSize = variantOption.DM_SCHTextSize();
            schTextItalic = variantOption.DM_SCHTextItalic();
            schTextBold = variantOption.DM_SCHTextBold();
            schTextUnderline = variantOption.DM_SCHTextUnderline();
            schTextStrikeOut = variantOption.DM_SCHTextStrikeOut();
            // The source's color is stored as given, with no conversion through ToDelphiColor.
            schTextColor = variantOption.DM_SCHTextColor();
            schParamModifyText = variantOption.DM_SCHParamModifyText();
            schParamSuffix = variantOption.DM_SCHParamSuffix();
            schParamFontName = variantOption.DM_SCHParamFontName();
            schParamSize = variantOption.DM_SCHParamSize();
            schParamItalic = variantOption.DM_SCHParamItalic();
            schParamBold = variantOption.DM_SCHParamBold();
            schParamUnderline = variantOption.DM_SCHParamUnderline();
            schParamStrikeOut = variantOption.DM_SCHParamStrikeOut();
            schParamColor = variantOption.DM_SCHParamColor();
            
            pcbShowComponent = variantOption.DM_PCBShowComponent();
            pcbStrikeThroughDesignator = variantOption.DM_PCBStrikeThroughDesignator();
            pcbUseGraphics = variantOption.DM_PCBUseGraphics();
            pcbGraphics = variantOption.DM_PCBGraphics();
            pcbGraphicsColor = variantOption.DM_PCBGraphicsColor();
            pcbUseText = variantOption.DM_PCBUseText();
            pcbText = variantOption.DM_PCBText();
            pcbTextColor = variantOption.DM_PCBTextColor();
            // Taken in the source's units, with no conversion from mils, unlike the default set in
            // LoadDefaults.
            pcbTextHeight = variantOption.DM_PCBTextHeight();
            pcbTextUseTTFont = variantOption.DM_PCBTextUseTTFont();
            pcbTextStrokeFontName = variantOption.DM_PCBTextStrokeFontName();
            pcbTextStrokeWidth = variantOption.DM_PCBTextStrokeWidth();
            pcbTextTTFontName = variantOption.DM_PCBTextTTFontName();
            pcbTextTTBold = variantOption.DM_PCBTextTTBold();
            pcbTextTTItalic = variantOption.DM_PCBTextTTItalic();
            pcbTextTTInverted = variantOption.DM_PCBTextTTInverted();
            pcbTextTTInvertedBorder = variantOption.DM_PCBTextTTInvertedBorder();
        }

        /// <summary>
        /// Getters return the stored fields directly, so values reflect the last call to
        /// LoadDefaults or Load.
        /// </summary>
        public bool DM_SCHUseGraphics()
        {
            return schUseGraphics;
        }

        public RT_Workspace.TVariantGraphics DM_SCHGraphics()
        {
            return schGraphics;
        }

        public bool DM_SCHUseText()
        {
            return schUseText;
        }

        public string DM_SCHText()
        {
            return schText;
        }

        public string DM_SCHTextFontName()
        {
            return schTextFontName;
        }

        public int DM_SCHTextSize()
        {
            return schTextSize;
        }

        public bool DM_SCHTextItalic()
        {
            return schTextItalic;
        }

        public bool DM_SCHTextBold()
        {
            return schTextBold;
        }

        public bool DM_SCHTextUnderline()
        {
            return schTextUnderline;
        }

        public bool DM_SCHTextStrikeOut()
        {
            return schTextStrikeOut;
        }

        public uint DM_SCHTextColor()
        {
            // Packed as red in the low byte; the default is 255 for Color.Red.
            return schTextColor;
        }

        public bool DM_PCBShowComponent()
        {
            return pcbShowComponent;
        }

        public bool DM_PCBStrikeThroughDesignator()
        {
            return pcbStrikeThroughDesignator;
        }

        public bool DM_PCBUseGraphics()
        {
            return pcbUseGraphics;
        }

        public RT_Workspace.TVariantGraphics DM_PCBGraphics()
        {
            return pcbGraphics;
        }

        public uint DM_PCBGraphicsColor()
        {
            return pcbGraphicsColor;
        }

        public bool DM_PCBUseText()
        {
            return pcbUseText;
        }

        public string DM_PCBText()
        {
            return pcbText;
        }

        public uint DM_PCBTextColor()
        {
            return pcbTextColor;
        }

        public int DM_PCBTextHeight()
        {
            // Returns a value in internal coordinates; the default comes from 60 mils.
            return pcbTextHeight;
        }

        public bool DM_PCBTextUseTTFont()
        {
            return pcbTextUseTTFont;
        }

        public string DM_PCBTextStrokeFontName()
        {
            return pcbTextStrokeFontName;
        }

        public int DM_PCBTextStrokeWidth()
        {
            // Internal coordinates as well; the default comes from 10 mils.
            return pcbTextStrokeWidth;
        }

        public string DM_PCBTextTTFontName()
        {
            return pcbTextTTFontName;
        }

        public bool DM_PCBTextTTBold()
        {
            return pcbTextTTBold;
        }

        public bool DM_PCBTextTTItalic()
        {
            return pcbTextTTItalic;
        }

        public bool DM_PCBTextTTInverted()
        {
            return pcbTextTTInverted;
        }

        public int DM_PCBTextTTInvertedBorder()
        {
            return pcbTextTTInvertedBorder;
        }

        public bool DM_SCHParamModifyText()
        {
            return schParamModifyText;
        }

        public string DM_SCHParamSuffix()
        {
            return schParamSuffix;
        }

        public string DM_SCHParamFontName()
        {
            return schParamFontName;
        }

        public int DM_SCHParamSize()
        {
            return schParamSize;
        }

        public bool DM_SCHParamItalic()
        {
            return schParamItalic;
        }

        public bool DM_SCHParamBold()
        {
            return schParamBold;
        }

        public bool DM_SCHParamUnderline()
        {
            return schParamUnderline;
        }

        public bool DM_SCHParamStrikeOut()
        {
            return schParamStrikeOut;
        }

        public uint DM_SCHParamColor()
        {
            // Packed like the other colors; the default is 32768 for Color.Green.
            return schParamColor;
        }

        public void DM_SaveOptions()
        {
            
        }
    }
}
