/*
 * A parameter set directive that keeps the parameters named CompClassName, in addition to the
 * rules and net classes gathered by its base.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    public class ParameterSet : ParameterSetBase
    {
        private readonly List<Parameter> componentClasses = new List<Parameter>();

        public ParameterSet(Layer2Id id, Point location, IReadOnlyList<Parameter> parameters)
            : base(id, location, parameters)
        {
            foreach (var parameter in parameters)
            {
                // The match ignores case, so "compclassname" counts. "ClassName" does not match
                // here; the base puts it among the net classes instead.
                if ("CompClassName".Equals(parameter.Name, StringComparison.OrdinalIgnoreCase))
                {
                    componentClasses.Add(parameter);
                }
            }
        }

        public ParameterSet(ParameterSet parameterSet)
            : base(parameterSet)
        {
            // Copies the gathered list. SetSchData in the base replaces Parameters but never
            // rebuilds this list.
            this.componentClasses.AddRange(parameterSet.componentClasses);
        }

        public IReadOnlyList<Parameter> GetComponentClasses() => componentClasses;

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
