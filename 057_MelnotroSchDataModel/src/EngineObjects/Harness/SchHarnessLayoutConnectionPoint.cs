/*
 * A label-based point on a harness layout drawing that wires can be dragged from, with a style
 * kept on its data object. SetFromParameters extends the base label parsing with a "Style" value
 * and a "Repeat" check. The bounding rectangle is a fixed square centred on the location rather
 * than one measured from text.
 */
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
    internal class SchHarnessLayoutConnectionPoint : SchLabel, ISchHarnessLayoutConnectionPoint
    {
        /// <summary>
        /// Casts the shared data object, giving null if it is of another type.
        /// </summary>
        public SchDataHarnessLayoutConnectionPoint DataObject =>
            GetDataObject() as SchDataHarnessLayoutConnectionPoint;

        protected SchHarnessLayoutConnectionPoint( SchDataHarnessLayoutConnectionPoint dataObject )
            : base( dataObject )
        { }

        public static SchHarnessLayoutConnectionPoint Create( SchDataHarnessLayoutConnectionPoint dataObject )
        {
            var label = new SchHarnessLayoutConnectionPoint( dataObject );
            label.Init();

            return label;
        }

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataHarnessLayoutConnectionPoint );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eHarnessLayoutConnectionPoint;

        protected override bool SetFromParameters( Dictionary<string, string> parameters )
        {
            var result = base.SetFromParameters( parameters );

            // The integer "Style" value is cast straight to the style enum; the result is true if
            // either the base step or this step reports true.
            result |= ParameterUtils.Process( parameters, "Style", ( int v ) => { DataObject.SetStyle( ( THarnessLayoutConnectionPointStyle ) v ); } );
            // When Process reports true for "Repeat", the result is forced to false, whatever the
            // base and Style steps returned.
            if ( ParameterUtils.Process( parameters, "Repeat" ) )
            {
                result = false;
            }

            return result;
        }

        public void SetState_Style( THarnessLayoutConnectionPointStyle style )
        {
            DataObject.SetStyle( style );
        }

        public THarnessLayoutConnectionPointStyle GetState_Style()
        {
            return DataObject.GetStyle();
        }

        protected override TCoordRect CalculateBoundingRectangle()
        {
            TLocation location = GetState_Location();

            // A square of side 600000 centred on the location; location (1000000, 0) gives Left
            // 700000, Right 1300000, Bottom -300000 and Top 300000.
            return new TCoordRect
            {
                Left = location.X - 300000,
                Bottom = location.Y - 300000,
                Right = location.X + 300000,
                Top = location.Y + 300000,
            };
        }

        public override bool CanDragWires()
        {
            return true;
        }
    }
}
