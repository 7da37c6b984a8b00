namespace HyperLynxConnector
{
    /// <summary>A net of the board; a net with a voltage is written to the .bud file as a supply.</summary>
    public class PowerNetRow
    {
        public string Name { get; set; }

        public string Voltage { get; set; }

        public bool Enable { get; set; }

        public double Lenght { get; set; }

        public int Pins { get; set; }
    }
}
