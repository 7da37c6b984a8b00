// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.LinearVRMSourceResult: a linear regulator's output
// with the power it burns.
namespace PDNA.DataModel.ResultDataModel
{
    public class LinearVRMSourceResult : SourceResult
    {
        public double MaxPowerDissipationCriteria { get; set; }

        public double ActualPowerDissipation { get; set; }

        public double PowerMargin => MaxPowerDissipationCriteria - ActualPowerDissipation;

        public double PowerMarginInPercent => Percent(PowerMargin, MaxPowerDissipationCriteria);

        public bool IsPassPowerDissipationCriteria() => Within(ActualPowerDissipation, MaxPowerDissipationCriteria);

        public override bool IsPassCritieria()
        {
            return base.IsPassCritieria() && IsPassPowerDissipationCriteria();
        }
    }
}
