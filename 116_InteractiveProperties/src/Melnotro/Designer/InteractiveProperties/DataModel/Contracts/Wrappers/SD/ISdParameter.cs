/*
 * Contract for a notifying parameter with a labelled name and value. It also carries visibility,
 * font style, an X and Y position with an autoposition flag, and flags for showing the property
 * name and locking its value.
 */
namespace Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.Display;
    using Rt_SystemDesign;

    public interface ISdParameter : INotifyObject
    {
        [Label("ParamName", Order = 1)]
        string Name { get; set; }

        [Label("ParamValue", Order = 2)]
        string Value { get; set; }

        bool Visible { get; set; }

        FontStyle FontStyle { get; set; }

        double PositionX { get; set; }
        double PositionY { get; set; }
        bool Autoposition { get; set; }

        bool ShowPropertyName { get; set; }

        bool LockPropertyValue { get; set; }
    }
}
