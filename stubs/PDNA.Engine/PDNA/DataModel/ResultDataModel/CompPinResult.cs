// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.CompPinResult: the result of one device.
using System.Collections.Generic;
using System.Linq;

namespace PDNA.DataModel.ResultDataModel
{
    public abstract class CompPinResult
    {
        /// <summary>The device's number in the run, e.g. "S1" for the first source.</summary>
        public string ID { get; set; }

        public string ModelType { get; set; }

        public CompPinModel PinModel { get; set; }

        public List<PinDetailResult> PinDetailResults { get; } = new List<PinDetailResult>();

        /// <summary>The designators of the components the device's pins belong to.</summary>
        public string GetRefDes()
        {
            return string.Join(", ", PinDetailResults.Select(x => x.PinResult.Pin.Component.Designator).Distinct());
        }

        public abstract bool IsPassCritieria();

        /// <summary>A limit of 0 is no limit.</summary>
        protected static bool Within(double value, double limit)
        {
            return limit == 0 || System.Math.Abs(value) <= limit;
        }

        protected static double Percent(double margin, double limit)
        {
            return limit == 0 ? 0 : margin / limit * 100;
        }
    }
}
