/*
 * Extends PCB text with a get-only IsParameter flag and settable options for advanced snapping,
 * inversion and multiline mode. It also holds the justification used to place multiline text
 * automatically.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;

using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
using IMeasurementSystemProvider = Melnotro.Designer.InteractiveProperties.Contracts.IMeasurementSystemProvider;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcbTextDataObjectEx : IPcbTextDataObject
{
    bool IsParameter { get; }

    bool AdvanceSnapping { get; set; }

    bool Inverted { get; set; }

    bool IsMultiline { get; set; }

    TextJustification MultilineTextAutoPosition { get; set; }
}
