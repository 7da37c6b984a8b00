/*
 * Contract for a notifying dash pattern with a read-only id and system flag. Name and Pattern are
 * editable and labelled, in order 1 and 2.
 */
namespace InteractiveProperties.Providers.SD.DataModel.Wrappers
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.Display;

    public interface ISdDashPattern : INotifyObject
    {
        int Id { get; }

        bool IsSystem { get; }

        [Label("Name", Order = 1)]
        string Name { get; set; }

        [Label("Pattern", Order = 2)]
        double[] Pattern { get; set; }
    }
}
