using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;

/// <summary>
/// What the document units rows (<see cref="IDocumentUnitsViewModel"/>) share: the words a search
/// finds them by, their caption and the two units they switch between.
/// </summary>
public static class DocumentUnitsViewModelHelper
{
    public static IEnumerable<string> GetSearchableStrings()
    {
        yield return Properties.Resources.Units;
        yield return Properties.Resources.Mils;
        yield return Properties.Resources.MillimetersShort;
    }
}
