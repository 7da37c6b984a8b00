/*
 * A parameter set that picks the differential pair parameter and its net class parameters out of
 * the list it is given, comparing names without regard to case.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    public class DifferentialPair : ParameterSetBase
    {
        private readonly Parameter differentialPairParameter;
        private readonly List<Parameter> differentialPairNetClasses = new List<Parameter>();

        public DifferentialPair(Layer2Id id, Point location, List<Parameter> parameters)
            : base(id, location, parameters)
        {
            // With several parameters named DifferentialPair the last one wins, while every
            // DifferentialPairClassName entry is kept in list order. With no match,
            // differentialPairParameter stays null.
            foreach (Parameter parameter in parameters)
            {
                if ("DifferentialPair".Equals(parameter.Name, StringComparison.OrdinalIgnoreCase))
                {
                    differentialPairParameter = parameter;
                }
                else if ("DifferentialPairClassName".Equals(parameter.Name, StringComparison.OrdinalIgnoreCase))
                {
                    differentialPairNetClasses.Add(parameter);
                }
            }
        }

        public DifferentialPair(DifferentialPair differentialPair)
            : base(differentialPair)
        {
            differentialPairParameter = differentialPair.differentialPairParameter;
            differentialPairNetClasses.AddRange(differentialPair.differentialPairNetClasses);
        }

        public Parameter GetDifferentialPairParameter()
        {
            return differentialPairParameter;
        }

        public IReadOnlyList<Parameter> GetDifferentialPairNetClasses()
        {
            return differentialPairNetClasses;
        }

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
