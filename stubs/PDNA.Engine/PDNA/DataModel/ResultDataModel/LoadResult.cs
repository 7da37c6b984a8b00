// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.LoadResult: what a load, or a regulator's input,
// draws and gets.
namespace PDNA.DataModel.ResultDataModel
{
    public class LoadResult : CompPinResult
    {
        public double MinVoltageCriteria { get; set; }

        public double MaxVoltageCriteria { get; set; }

        public double ActualVoltage { get; set; }

        public double ActualCurrent { get; set; }

        public string MinPwrPin { get; set; }

        public double ActualMinPowerPinVoltage { get; set; }

        public string MaxGndPin { get; set; }

        public double ActualMaxGroundPinVoltage { get; set; }

        /// <summary>The load's parameter: its current or its resistance.</summary>
        public double Value { get; set; }

        public double GetValue() => Value;

        public double GetMinVoltage() => MinVoltageCriteria;

        public double GetMaxVoltage() => MaxVoltageCriteria;

        /// <summary>The smaller distance to a set limit; with no limit set, the voltage itself.</summary>
        public double MarginVoltage
        {
            get
            {
                double margin = double.MaxValue;
                if (MinVoltageCriteria != 0)
                {
                    margin = ActualVoltage - MinVoltageCriteria;
                }
                if (MaxVoltageCriteria != 0)
                {
                    margin = System.Math.Min(margin, MaxVoltageCriteria - ActualVoltage);
                }
                return margin == double.MaxValue ? ActualVoltage : margin;
            }
        }

        public double MarginVolatageInPercent => Percent(MarginVoltage, MinVoltageCriteria != 0 ? MinVoltageCriteria : MaxVoltageCriteria);

        public override bool IsPassCritieria()
        {
            return (MinVoltageCriteria == 0 || ActualVoltage >= MinVoltageCriteria)
                && (MaxVoltageCriteria == 0 || ActualVoltage <= MaxVoltageCriteria);
        }
    }
}
