/*
 * A splice marker on harness drawings, built on SchLabel, whose style is stored on its data object
 * and sets its bounding rectangle. The small style uses a square centred on the location. Any
 * other style uses a rectangle that reaches 1,500,000 units from the location in the direction
 * given by the orientation and 1,000,000 units to each side. Parameters are read on top of the
 * base label parsing, and wires can be dragged from the splice.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;

using Basic;

using rt_basic;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{
    public class SchSpliceObject : SchLabel, ISchSplice, ISch_Splice
    {
        public SchDataSplice DataObject =>
            GetDataObject() as SchDataSplice;

        protected SchSpliceObject( SchDataSplice dataObject )
            : base( dataObject )
        { }

        public static SchSpliceObject Create( SchDataSplice dataObject )
        {
            var label = new SchSpliceObject( dataObject );
            label.Init();

            return label;
        }

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataSplice );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eSplice;

        protected override bool SetFromParameters( Dictionary<string, string> parameters )
        {
            var result = base.SetFromParameters( parameters );

            // The integer "Style" value is cast to the splice style enum; the result is true if
            // the base step or this step reports true.
            result |= ParameterUtils.Process( parameters, "Style", ( int v ) => { DataObject.SetStyle( ( TSpliceObjectStyle ) v ); } );
            // A true report for "Repeat" forces the result to false, whatever came before.
            if ( ParameterUtils.Process( parameters, "Repeat" ) )
            {
                result = false;
            }

            return result;
        }

        public void SetState_Style( TSpliceObjectStyle style )
        {
            DataObject.SetStyle( style );
        }

        public TSpliceObjectStyle GetState_Style()
        {
            return DataObject.GetStyle();
        }

        protected override TCoordRect CalculateBoundingRectangle()
        {
            TCoordRect bBox;

            TLocation location = GetState_Location();

            // The small style gives a 600000-unit square centred on the location.
            if ( GetState_Style() == TSpliceObjectStyle.eSpliceObjectSmall )
            {
                bBox = new TCoordRect
                {
                    Left = location.X - 300000,
                    Bottom = location.Y - 300000,
                    Right = location.X + 300000,
                    Top = location.Y + 300000,
                };
            }
            else
            {
                TRotationBy90 orientation = GetState_Orientation();
                int h = 1000000;
                int halfH = h / 2;

                // Here h is 1,000,000, halfH is 500,000 and length is 1,500,000.
                var length = ( int ) Math.Round( h * 1.5 );

                // Each Math.Min or Math.Max picks the location itself, so the box starts at the
                // location and extends length units outward; the default case at (0,0) gives Left
                // 0, Right 1500000, Bottom -1000000 and Top 1000000.
                switch ( orientation )
                {
                    case TRotationBy90.eRotate180_deg:
                    bBox = new TCoordRect
                    {
                        Left = location.X - length,
                        Bottom = location.Y - h,
                        Right = Math.Max( location.X - halfH, location.X ),
                        Top = location.Y + h,
                    };
                    break;
                    case TRotationBy90.eRotate270_deg:
                    bBox = new TCoordRect
                    {
                        Left = location.X - h,
                        Bottom = location.Y - length,
                        Right = location.X + h,
                        Top = Math.Max( location.Y - halfH, location.Y ),
                    };
                    break;
                    case TRotationBy90.eRotate90_deg:
                    bBox = new TCoordRect
                    {
                        Left = location.X - h,
                        Bottom = Math.Min( location.Y + halfH, location.Y ),
                        Right = location.X + h,
                        Top = location.Y + length,
                    };
                    break;
                    // Every orientation other than 90, 180 and 270 degrees, 0 included, uses the
                    // box that extends to the right.
                    default:
                    bBox = new TCoordRect
                    {
                        Left = Math.Min( location.X + halfH, location.X ),
                        Bottom = location.Y - h,
                        Right = location.X + length,
                        Top = location.Y + h,
                    };
                    break;
                }
            }

            return bBox;
        }

        public override bool CanDragWires()
        {
            return true;
        }
    }
}
