using System.Collections.Generic;
using System.Windows.Media;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    /// <summary>
    /// One partial wire of a compound harness wire as the choose-base-wire dialog lists it: its comment,
    /// part id, colours and the parameters whose values differ among the partial wires.
    /// </summary>
    public class HarnessPartialWireInfo
    {
        public HarnessPartialWireInfo(object owner, string comment, string partId, bool hasPartId, bool hasDifferingValues, Color primaryColor, Color? secondaryColor, Color? tertiaryColor, Color? borderColor, IDictionary<string, string> parameters)
        {
            Owner = owner;
            Comment = comment;
            PartId = partId;
            HasPartId = hasPartId;
            HasDifferingValues = hasDifferingValues;
            PrimaryColor = primaryColor;
            SecondaryColor = secondaryColor;
            TertiaryColor = tertiaryColor;
            BorderColor = borderColor;
            Parameters = parameters;
        }

        /// <summary>The partial wire this row stands for.</summary>
        public object Owner { get; }
        public string Comment { get; }
        public string PartId { get; }
        public bool HasPartId { get; }
        public bool HasDifferingValues { get; }
        public Color PrimaryColor { get; }
        public Color? SecondaryColor { get; }
        public Color? TertiaryColor { get; }
        public Color? BorderColor { get; }
        public IDictionary<string, string> Parameters { get; }
    }
}
