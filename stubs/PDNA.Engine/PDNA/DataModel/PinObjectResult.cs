// Stand-in for the analyzer engine's PDNA.DataModel.PinObjectResult: the DC voltage and current the solve gives a pin.
namespace PDNA.DataModel
{
    public class PinObjectResult
    {
        public PinObject Pin { get; set; }

        public double Voltage { get; set; }

        public double Current { get; set; }
    }
}
