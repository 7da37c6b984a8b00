/*
 * Base for parameter set directives. It holds a parameter list and, when constructed, sorts
 * parameters named Rule and ClassName (matched without regard to case) into two lists. When
 * parameter set data is assigned, orientation and the full parameter list are reloaded from that
 * data. The parameters are what the canvas sees as field objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    public abstract class ParameterSetBase : DirectiveObject, IParameterContainer, IFieldObjectsContainer
    {
        /// <summary>
        /// Built once from the constructor's parameters; SetSchData replaces Parameters but not
        /// these lists.
        /// </summary>
        private readonly List<Parameter> rules = new List<Parameter>();
        private readonly List<Parameter> netClasses = new List<Parameter>();

        public ISchDataParameterSet SchData => base.SchData as ISchDataParameterSet;

        public IReadOnlyList<Parameter> Parameters { get; private set; }

        protected ParameterSetBase(Layer2Id id, Point location, IReadOnlyList<Parameter> parameters)
            : base(id, location)
        {
            this.Parameters = parameters;
            foreach (var parameter in parameters)
            {
                // Each parameter lands in at most one list. A name like "RULE" goes to rules, and
                // any name other than Rule or ClassName goes to neither.
                if ("Rule".Equals(parameter.Name, StringComparison.OrdinalIgnoreCase))
                {
                    rules.Add(parameter);
                }
                else if ("ClassName".Equals(parameter.Name, StringComparison.OrdinalIgnoreCase))
                {
                    netClasses.Add(parameter);
                }
            }
        }

        protected ParameterSetBase(ParameterSetBase parameterSetBase)
            : base(parameterSetBase)
        {
            // The copy gets its own list holding the source's parameters.
            this.Parameters = new List<Parameter>(parameterSetBase.Parameters);
            this.rules.AddRange(parameterSetBase.rules);
            this.netClasses.AddRange(parameterSetBase.netClasses);
        }

        public IReadOnlyList<Parameter> GetRules() => rules;

        public IReadOnlyList<Parameter> GetNetClasses() => netClasses;

        public override TObjectId GetDirectiveType() => TObjectId.eParameterSetObject;

        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);
            if (SchData != null)
            {
                Orientation = SchData.GetOrientation();
                // Reloaded from the data, replacing what the constructor received.
                this.Parameters = new List<Parameter>(DataModelUtils.CollectParameters(schData));
            }
        }

        #region Dependant object visibility facade

        public IEnumerable<ICanvasObject> GetFieldObjects()
        {
            return Parameters;
        }

        public ICanvasObject GetFieldObject(Layer2Id id)
        {
            // Returns null when no parameter has the id or when Parameters is null.
            return Parameters?.FirstOrDefault(p => p.Id == id);
        }

        #endregion
    }
}
