/*
 * Contract for a notifying functional block whose designator, source and title are editable
 * strings. Only source and title are labelled, in order 1 and 2.
 */
namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.Display;

    public interface ISdFunctionalBlock : INotifyObject
    {
        string Designator { get; set; }

        [Label("Source", Order = 1)]
        string Source { get; set; }

        [Label("Title", Order = 2)]
        string Title { get; set; }
    }
}
