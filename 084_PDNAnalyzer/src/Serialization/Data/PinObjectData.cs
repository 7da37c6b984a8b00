/*
 * Data contract for saving a pin. FromObject copies the id, designator, descriptor, net, name and
 * coordinates into the contract. ToObject rebuilds a PinObject under a given component and then
 * hands it to the update service.
 */
using PDNA.DataModel;
using System;
using System.Runtime.Serialization;

namespace PDNAnalyzer.Serialization.Data
{
	[DataContract(Name = "PinObject")]
	class PinObjectData : PdnaObjectBaseData
	{
		[DataMember]
		public String Designator { get; set; }
		[DataMember]
		public String Descriptor { get; set; }
		[DataMember]
		public String Net { get; set; }
		[DataMember]
		public String Name { get; set; }
		[DataMember]
		public int X { get; set; }
		[DataMember]
		public int Y { get; set; }


		internal static PinObjectData FromObject(PinObject pinObject)
		{
			return new PinObjectData
			{
				UniqueID = pinObject.UniqueID,

				Designator = pinObject.Designator,
				Descriptor = pinObject.Descriptor,
				Net = pinObject.Net,
				Name = pinObject.Name,
				X = pinObject.X,
				Y = pinObject.Y,
			};

		}

		internal PinObject ToObject(ComponentObject component,
			IPdnaObjectUpdateService service)
		{
			// The constructor takes no name, so Name is set in the initializer.
			var po = new PinObject(component, Designator, Net, Descriptor,
				UniqueID, X, Y)
			{
				Name = Name
			};

			// The pin is passed by ref, so the service may replace it, and the returned pin is
			// whatever the service leaves in po.
			service.UpdatePinObject(ref po);

			return po;
		}
	}
}
