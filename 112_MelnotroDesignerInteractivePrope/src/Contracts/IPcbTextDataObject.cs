/*
 * Describes PCB text on top of the generic text and text-height contracts: a font name wrapper, a
 * TrueType flag, the text kind, bold and italic, a stroke font style and an int width. FontName
 * and IsTrueTypeFont are get-only, and the rest can be set.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using Melnotro.Designer.InteractiveProperties.DataModel;

using RT_PCB;

using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
using IMeasurementSystemProvider = Melnotro.Designer.InteractiveProperties.Contracts.IMeasurementSystemProvider;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcbTextDataObject : ITextDataObject, IPcbTextHeightDataObject
{
    FontNameWrapper FontName { get; }

    bool IsTrueTypeFont { get; }

    TTextKind TextKind { get; set; }

    bool Bold { get; set; }

    bool Italic { get; set; }

    StrokeFontStyle StrokeFontStyle { get; set; }

    int Width { get; set; }
}
