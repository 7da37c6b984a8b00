using System.Collections.Generic;
using System;
using DXP = Melnotro.SDK.Interfaces.SchDoc;

namespace SDKImporter.SMB
{
    /// <summary>
    /// $LexTextList 
    ///  { 
    ///    230 1048 0 1026 32 0 (flags) 
    ///    $Point 381000 -31750 
    ///    3 
    ///    First text row 
    ///    Second text row 
    ///    Third text row 
    /// } 
    /// (flags) is {0x01} r ax ay alt rot color3. 
    /// </summary>
    class TextSMB : SMBBase
    {
        public DXP.Point Position { get; }

        public int RowCount { get; }

        public List<string> Text { get; }

        public int FontID { get; }

        /// <summary>
        /// Data rows are fixed by position: row 1 holds the flags, row 2 the position, row 3 the
        /// row count, and the text rows follow from row 4.
        /// </summary>
        public TextSMB(SMBNode node)
            : base(node)
        {
            FontID = Convert.ToInt32(Data[1][1]);
            Position = new DXP.Point();
            Position.X = SMBToMelnotro.Convert(Data[2][1]);
            Position.Y = SMBToMelnotro.Convert(Data[2][2]);

            // RowCount comes from the file, so a count larger than the number of rows actually
            // present throws while the rows are being read.
            RowCount = Convert.ToInt32(Data[3][0]);

            Text = new List<string>();

            for (int i = 0; i < RowCount; i++)
            {
                // The space-separated tokens of each text row are joined again with single spaces,
                // because the loader splits every line on spaces.
                Text.Add(string.Join(" ", Data[i + 4]));
            }
        }
    }
}
