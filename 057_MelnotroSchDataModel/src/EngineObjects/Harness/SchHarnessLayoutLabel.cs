/*
 * A text label for harness layout drawings, built through Create (which runs Init), that reports
 * its own object id.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;

using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Harness
{
    public class SchHarnessLayoutLabel : SchLabel, ISchHarnessLayoutLabel
    {
        protected SchHarnessLayoutLabel( SchDataHarnessLayoutLabel dataObject )
            : base( dataObject )
        { }

        public static SchHarnessLayoutLabel Create( SchDataHarnessLayoutLabel dataObject )
        {
            var label = new SchHarnessLayoutLabel( dataObject );
            label.Init();

            return label;
        }

        protected override SchBasicContainer CreateInstance( object dataObject )
            => Create( dataObject as SchDataHarnessLayoutLabel );

        public override TObjectId GetState_ObjectId()
            => TObjectId.eHarnessLayoutLabel;

        public override void SetState_Default( TUnitSystem unit, bool isNewObject, bool byDataObject )
        {
            base.SetState_Default( unit, isNewObject, byDataObject );

            // Only defaults that are not driven by the data object get the label's default text;
            // when byDataObject is true the text is left as the base call set it.
            if ( !byDataObject )
            {
                SetState_Text( SchDataHarnessLayoutLabel.DefaultText );
            }
        }
    }
}
