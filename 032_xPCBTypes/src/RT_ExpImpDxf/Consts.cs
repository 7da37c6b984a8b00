/*
 * Collects DXF/DWG constants: entity subclass marker strings, integer codes for file format
 * releases, basic color numbers, attachment point positions, and the paper or model space flag.
 * Every member is a compile-time constant.
 */
using System;

namespace RT_ExpImpDxf
{
    public class Consts
    {
        #region const
        /// <summary>
        /// Each string equals its field name with the first letter capitalised. The exceptions are
        /// acDb and dimension, whose values are all upper case.
        /// </summary>
        public const string acDbLine = "AcDbLine";
        public const string acDbArc = "AcDbArc";
        public const string acDbCircle = "AcDbCircle";
        public const string acDbSpline = "AcDbSpline";
        public const string acDbPolyline = "AcDbPolyline";
        public const string acDbText = "AcDbText";
        public const string acDbPoint = "AcDbPoint";
        public const string acDbMText = "AcDbMText";
        public const string acDbEllipse = "AcDbEllipse";
        public const string acDbHatch = "AcDbHatch";
        public const string acDbTrace = "AcDbTrace";
        public const string acDbSolid = "AcDbSolid";
        public const string acDbRegion = "AcDbRegion";
        public const string acDbLeader = "AcDbLeader";
        public const string acDbMline = "AcDbMline";
        public const string acDb2dPolyline = "AcDb2dPolyline";
        public const string acDbWipeout = "AcDbWipeout";
        public const string acDbBlockReference = "AcDbBlockReference";
        public const string acDbMLeader = "AcDbMLeader";
        public const string acDbAttribute = "AcDbAttribute";
        public const string acDb = "ACDB";
        public const string dimension = "DIMENSION";


        /// <summary>
        /// From R13 onward, each dxf code is the matching dwg code plus one. The R12 pair does not
        /// follow that pattern.
        /// </summary>
        public const Int32 acR12_dwg = 16777213;
        public const Int32 acR12_dxf = 1;
        public const Int32 acR13_dwg = 4;
        public const Int32 acR13_dxf = 5;
        public const Int32 acR14_dwg = 8;
        public const Int32 acR14_dxf = 9;
        public const Int32 acR15_dwg = 12;
        public const Int32 acR15_dxf = 13;
        public const Int32 acR18_dwg = 24;
        public const Int32 acR18_dxf = 25;
        /// <summary>
        /// ac2000_* repeat the acR15_* values, and ac2004_* repeat acR18_*. So a switch cannot use
        /// both names of such a pair as separate case labels, and mapping a code back to a name is
        /// ambiguous.
        /// </summary>
        public const Int32 ac2000_dwg = 12;
        public const Int32 ac2000_dxf = 13;
        public const Int32 ac2004_dwg = 24;
        public const Int32 ac2004_dxf = 25;
        public const Int32 ac2007_dwg = 36;
        public const Int32 ac2007_dxf = 37;
        public const Int32 ac2010_dwg = 48;
        public const Int32 ac2010_dxf = 49;
        public const Int32 ac2013_dwg = 60;
        public const Int32 ac2013_dxf = 61;
        public const Int32 ac1032_dwg = 316;
        public const Int32 ac1032_dxf = 317;

        /// <summary>
        /// Color numbers run 0 to 7 with no gaps, and acByBlock takes 0.
        /// </summary>
        public const Int32 acByBlock = 0;
        public const Int32 acRed = 1;
        public const Int32 acYellow = 2;
        public const Int32 acGreen = 3;
        public const Int32 acCyan = 4;
        public const Int32 acBlue = 5;
        public const Int32 acMagenta = 6;
        public const Int32 acWhite = 7;

        /// <summary>
        /// Positions count 1 to 9 row by row: top 1–3, middle 4–6, bottom 7–9, each row going left,
        /// center, right. For example, MiddleRight 6 gives (6-1)/3 = 1, the middle row, and (6-1)%3
        /// = 2, the right column.
        /// </summary>
        public const Int32 acAttachmentPointTopLeft = 1;
        public const Int32 acAttachmentPointTopCenter = 2;
        public const Int32 acAttachmentPointTopRight = 3;
        public const Int32 acAttachmentPointMiddleLeft = 4;
        public const Int32 acAttachmentPointMiddleCenter = 5;
        public const Int32 acAttachmentPointMiddleRight = 6;
        public const Int32 acAttachmentPointBottomLeft = 7;
        public const Int32 acAttachmentPointBottomCenter = 8;
        public const Int32 acAttachmentPointBottomRight = 9;

        public const Int32 acPaperSpace = 0;
        public const Int32 acModelSpace = 1;
        #endregion
    }
}
