// Stand-in for the host BOM engine's Melnotro.BOM.Schema.IBomSchema: the rows, totals and parameter definitions of a BOM.
using System;
using System.Collections.Generic;

namespace Melnotro.BOM.Schema
{
    public interface IBomSchema
    {
        IBomManager Manager { get; }

        IList<IBomComponent> Components { get; }

        BomParameterList Totals { get; }

        IEnumerable<IBomParameterDefinition> ParameterDefinitions { get; }

        string DocumentFileName { get; }

        DateTime CreatedAt { get; }
    }
}
