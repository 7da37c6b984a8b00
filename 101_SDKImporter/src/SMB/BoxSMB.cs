using SCH= Melnotro.SDK.Interfaces.SchHardware; 
using DXP= Melnotro.SDK.Interfaces.SchDoc; 
using CT= Melnotro.SDK.Interfaces.CurveTypes; 
using WSO= Melnotro.SDK.Interfaces.WorkspaceObjects; 
using MPS = Melnotro.SDK.Interfaces.Manual;
using System;

namespace SDKImporter.SMB
{
    /// <summary>
    /// $PropBox 
    ///  { 
    ///    0 1048 1 2 3 0 224 { 1000 100 100 1 0 } 
    ///    30480 G277500 90 
    ///    PartReference 
    /// } 
    /// 2 or 3 params for designators 
    /// (params) is {0x08 rot {0xA0} font, something special 2 lines, in-position, color} 
    /// {? ? ? 1 0 for designator and part in one pin} 
    /// (flags) is {0x08 rot {0xA0} font} 
    /// {x y r} 
    /// </summary>
    class BoxSMB : SMBBase
    {
        /// <summary>
        /// Data[2] must hold x, y and an angle, and Data[3] must hold the property name; a shorter
        /// node throws.
        /// </summary>
        public BoxSMB(SMBNode node)
            :base(node)
        {
            PropertyName = string.Join("", Data[3]);

            Point = new DXP.Point();
            Point.X = SMBToMelnotro.Convert(Data[2][0]);
            Point.Y = SMBToMelnotro.Convert(Data[2][1]);

            // The angle may be written as a decimal, so it is parsed as a double first;
            // Convert.ToInt32 then rounds it (89.6 becomes 90) before it is mapped to a 90-degree
            // step.
            Rot = ImporterUtils.AngleToRot(Convert.ToInt32(Convert.ToDouble(Data[2][2])));

            // DataParameters are available for pin designators only.
            if (Data[1].Length>5)
            {
                DisplayParameter = Convert.ToInt32(Data[1][2]);
                VisibleParameterName = Convert.ToInt32(Data[1][3]);
                FontIdx = Convert.ToInt32(Data[1][5]);
                if (Data[1].Length > 6)
                {
                    ColorIdx = Convert.ToInt32(Data[1][6]);
                }
            }
        }

        public string PropertyName { get; set; }

        public DXP.Point Point { get; set; }

        public SCH.TRotationBy90 Rot { get; }

        public int DisplayParameter { get; }

        public int VisibleParameterName { get; }

        public int FontIdx { get; }

        public int ColorIdx { get; }

    }
}
