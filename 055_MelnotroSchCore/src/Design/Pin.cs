/*
 * Pin of a placed symbol that adds its pin data object, name and parameters to the connection
 * state kept in its base. SchData, Name and Parameters stay null until SetSchData receives a pin
 * data object. SetSchData then copies the location, designator, side, name and collected
 * parameters from that object. The parameters also serve as the pin's field objects.
 */
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Extensions;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Utils;

namespace Melnotro.Sch.Core.Design
{
    // pin of the symbol
    public class Pin : PinBase, IHasSchData, IParameterContainer, IFieldObjectsContainer
    {
        public ISchDataPin SchData { get; private set; }

        public string Name { get; private set; }

        public IReadOnlyList<Parameter> Parameters { get; private set; }
        
        public new Part OwnerObject
        {
            get { return base.OwnerObject as Part; }
        }

        public Pin(Layer2Id id)
            : base(id)
        {
        }

        /// <summary>
        /// The copy takes the source's data object and the same parameter list instance rather than
        /// building a new list.
        /// </summary>
        public Pin(Pin pin)
            : base(pin)
        {
            SchData = pin.SchData;
            Name = pin.Name;
            Parameters = pin.Parameters;
        }

        public virtual bool IsHidden()
        {
            return false;
        }

        public virtual bool IsInferred()
        {
            return false;
        }

        public override ISchDataGraphicalObject GetSchData()
        {
            return SchData;
        }

        /// <summary>
        /// Any input that is not a pin data object is ignored, and all state stays as it was. A
        /// null designator or name becomes an empty string.
        /// </summary>
        public void SetSchData(ISchDataGraphicalObject schData)
        {
            if (schData is ISchDataPin pin)
            {
                SchData = pin;
                Location = pin.GetEndLocation();
                Designator = pin.GetDesignator() ?? string.Empty;
                Orientation = Melnotro.Sch.DataModel.EngineObjects.Utils.GeometryUtils.Convert(pin.GetOrientation());
                Name = pin.GetName() ?? string.Empty;
                Parameters = DataModelUtils.CollectParameters(pin).ToList();
            }
        }

        public IEnumerable<ICanvasObject> GetFieldObjects()
        {
            return Parameters;
        }

        public ICanvasObject GetFieldObject(Layer2Id id)
        {
            // Returns null when no parameter has the id, and also while Parameters has not been
            // set yet.
            return Parameters?.FirstOrDefault(p => p.Id == id);
        }
    }
}
