using System;
using Melnotro.Sch.DataModel.Objects.Harness;

using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{
    /// <summary>
    /// Harness bundle: a wire carrying several harness wires. Its length is the drawn length
    /// until the user sets one by hand.
    /// </summary>
    internal class SchHarnessBundle : SchWire, ISch_HarnessBundle, SCHInterfaces.ISchHarnessBundle
    {
        private long length;
        private bool isLengthSetManually;
        private bool showBreakSymbol;

        protected SchHarnessBundle( SchDataHarnessBundle dataObject )
            : base( dataObject )
        { }

        /// <summary>
        /// Init runs before the new bundle is returned.
        /// </summary>
        public static SchHarnessBundle Create( SchDataHarnessBundle dataObject )
        {
            var schHarnessBundle = new SchHarnessBundle( dataObject );
            schHarnessBundle.Init();

            return schHarnessBundle;
        }

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataHarnessBundle );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eHarnessBundle;

        public SCHInterfaces.ISchParameter GetState_Designator()
            => GetState_ParameterByName( "Designator" );

        public bool Add_Parameter( string name, string value, out ISch_Parameter parameter )
        {
            parameter = AddParameter( TParameterType.eParameterType_String, name, value ) as ISch_Parameter;
            return parameter != null;
        }

        public void Remove_Parameter( ISch_Parameter parameter )
            => RemoveParameter( parameter as SCHInterfaces.ISchParameter );

        protected override void CopyFieldsTo( SchBasicContainer container )
        {
            base.CopyFieldsTo( container );
            if ( container is SchHarnessBundle bundle )
            {
                bundle.length = length;
                bundle.isLengthSetManually = isLengthSetManually;
                bundle.showBreakSymbol = showBreakSymbol;
            }
        }

        /// <summary>
        /// A length set by hand wins; otherwise the bundle is as long as it is drawn.
        /// </summary>
        public long GetState_Length()
            => isLengthSetManually ? length : GetState_DrawnLength();

        /// <summary>
        /// Setting a length marks it as set by hand.
        /// </summary>
        public void SetState_Length( long value )
        {
            length = value;
            isLengthSetManually = true;
        }

        /// <summary>
        /// Sum of the segment lengths, rounded to whole coordinate units.
        /// </summary>
        public long GetState_DrawnLength()
        {
            double drawnLength = 0;
            int count = GetState_VerticesCount();
            for ( int i = 1; i < count; i++ )
            {
                rt_basic.TLocation v1 = GetState_Vertex( i );
                rt_basic.TLocation v2 = GetState_Vertex( i + 1 );
                double dx = ( double ) v2.X - v1.X;
                double dy = ( double ) v2.Y - v1.Y;
                drawnLength += Math.Sqrt( dx * dx + dy * dy );
            }

            return ( long ) Math.Round( drawnLength );
        }

        public bool GetState_IsLengthSetManually()
            => isLengthSetManually;

        public void SetState_IsLengthSetManually( bool value )
            => isLengthSetManually = value;

        public bool GetState_ShowBreakSymbol()
            => showBreakSymbol;

        public void SetState_ShowBreakSymbol( bool value )
            => showBreakSymbol = value;
    }
}
