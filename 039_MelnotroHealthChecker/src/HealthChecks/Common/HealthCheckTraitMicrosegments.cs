/*
 * Trait for microsegment checks that highlights the record's primitive and then zooms to the start
 * of one segment. It also marks these checks as fixable.
 */
using RT_PCB;
using DXP;
using Melnotro.HealthChecker.Converters;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    public class HealthCheckTraitMicrosegments : HealthCheckTraitPrimitivePoint
    {
        public HealthCheckTraitMicrosegments(RT_ProductFeatureInterfaces.IProductFeatures argProductFeatures, RT_PCB.IPCB_Board argBoard)
            : base(argProductFeatures, argBoard)
        {
        }

        public override void NavigateTo(RT_PCB.IPCB_HealthCheckRecord argRecord, int argPos)
        {
            var record = argRecord as RT_PCB.IPCB_HealthCheckMicrosegmentsRecord;

            // Returns quietly when the board or the record's primitive is no longer alive, before
            // any highlight or zoom happens.
            if (!IsBoardAlive() || !RecordToIssuesConverterUtils.IsPrimitiveInBoardAlive(record.GetPrimitive()))
            {
                return;
            }

            base.NavigateTo(argRecord, argPos);

            // Takes the first point of the segment at argPos, shifts it by the board origin and
            // converts it to mils for the zoom command.
            var coordPoint = RecordToIssuesConverterUtils.GetPointInMills(RecordToIssuesConverterUtils.GetCoordWithOriginOffset(record.GetSegment(argPos).FirstPoint, Board));
            ZoomToPoint(coordPoint);
        }

        public override bool IsFixable()
        {
            return true;
        }
    }
}
