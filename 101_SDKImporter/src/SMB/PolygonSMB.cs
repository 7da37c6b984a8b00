using DXP= Melnotro.SDK.Interfaces.SchDoc;
using System.Collections.Generic;

namespace SDKImporter.SMB
{
    /// <summary>
    /// $LexPolygonList 
    ///  { 
    ///    230 1048 -1 4 1000 100 100 (flags) 
    ///    $Point 15875 -353040 
    ///    $Point 15875 -714375 
    ///    $Point 14923 -716756 
    ///    $Point 14034 -719931 
    /// } 
    /// (flags) is {-1 {0x40} x y r ax ay alt rot color bkhl bkvl title title_rot title_loc title_att 3}. 
    /// </summary>
    class PolygonSMB : SMBBase
    {
        /// <summary>
        /// Flags[2] is -1 for filled polygons in the sample header, so any negative value in that
        /// slot counts as filled; this constant is not read here.
        /// </summary>
        const int PolygonFilledID = 3;

        public PolygonSMB(SMBNode node)
            : base(node)
        {
            Points = new List<DXP.Point>();
            Arcs = new List<ArcSMB>();

            // Only lines of the polygon node and its children starting with $Point or $Arc are kept;
            // anything else inside the polygon node is skipped.
            List<SMBNode> pointSources = new List<SMBNode>(node.Childs);
            pointSources.Insert(0, node);
            foreach (SMBNode child in pointSources)
            {
                foreach (string[] childData in child.Data)
                {
                    if (childData[0].Equals("$Point", System.StringComparison.OrdinalIgnoreCase))
                    {
                        DXP.Point point = new DXP.Point();
                        point.X = SMBToMelnotro.Convert(childData[1]);
                        point.Y = SMBToMelnotro.Convert(childData[2]);
                        Points.Add(point);
                    }
                    else if (childData[0].Equals("$Arc", System.StringComparison.OrdinalIgnoreCase))
                    {
                        ArcSMB arc = new ArcSMB(childData);
                        Arcs.Add(arc);
                    }
                }
            }

            // Data[1] is taken as the flag row; a node with fewer than two data rows throws here,
            // after the points have been read.
            Flags = new int[Data[1].Length];

            for (int i = 0; i < Data[1].Length; i++)
            {
                Flags[i] = System.Convert.ToInt32(Data[1][i]);
            }

            // Needs at least three flags, otherwise this throws IndexOutOfRangeException.
            Filled = Flags[2] < 0;
        }

        public int[] Flags { get; }

        public List<DXP.Point> Points { get; }

        public List<ArcSMB> Arcs { get; }

        public bool Filled { get; }
    }
}
