/*
 * Describes the nets, components and pins that power networks point at. Each component lists its
 * pins and each pin points back at its component, so the two reference each other. A pin names its
 * net by string rather than by a NetObject.
 */
using System.Collections.Generic;

namespace PDNA.DataModel
{
    /// <summary>
    /// An object of the board that a network refers to, known by the unique ID the board gives it.
    /// </summary>
    public abstract class PdnaObjectBase
    {
        public string UniqueID { get; set; }
    }

    public class NetObject : PdnaObjectBase
    {
        public NetObject(string uniqueId, string name)
        {
            UniqueID = uniqueId;
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>
        /// BoardInfo fills this with the net's pin count.
        /// </summary>
        public int Connections { get; set; }

        public bool ConnectWithPolyAndPlanes { get; set; }
    }

    public class ComponentObject : PdnaObjectBase
    {
        public ComponentObject(string uniqueId, string designator, string description, string value)
        {
            UniqueID = uniqueId;
            Designator = designator;
            Description = description;
            Value = value;
        }

        public string Designator { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }

        public double Resistance { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public List<PinObject> Pins { get; set; } = new List<PinObject>();
    }

    public class PinObject : PdnaObjectBase
    {
        /// <summary>
        /// Name is not set here; callers assign it separately, as BoardInfo does with the pad name.
        /// </summary>
        public PinObject(ComponentObject component, string designator, string net, string descriptor, string uniqueId, int x, int y)
        {
            Component = component;
            Designator = designator;
            Net = net;
            Descriptor = descriptor;
            UniqueID = uniqueId;
            X = x;
            Y = y;
        }

        public ComponentObject Component { get; set; }

        public string Designator { get; set; }

        /// <summary>
        /// The net's name, which BoardInfo leaves null for a pad with no net.
        /// </summary>
        public string Net { get; set; }

        public string Descriptor { get; set; }

        public string Name { get; set; }

        public int X { get; set; }

        public int Y { get; set; }
    }
}
