/*
 * Holds one point of a voltage graph as an argument and value pair, both fixed once constructed.
 */
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
	public class SchVoltageGraphicPoint
	{
		public SchVoltageGraphicPoint(double argument, double value)
		{
			Argument = argument;
			Value = value;
		}

		public double Argument { get; private set; }

		public double Value { get; private set; }
	}
}
