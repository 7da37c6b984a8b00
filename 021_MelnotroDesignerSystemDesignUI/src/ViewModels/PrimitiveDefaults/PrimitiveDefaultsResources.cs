/*
 * Holds the display names used for grouping and labelling primitive default properties, as
 * readonly string fields on two instances reachable through static fields.
 */
namespace Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults
{
    public static class PrimitiveDefaultsResources
    {
        /// <summary>
        /// Both objects are created once with the class. Their fields are instance members, so
        /// callers go through these two shared objects.
        /// </summary>
        public static readonly PrimitiveDefaultsGroupsNames Groups = new PrimitiveDefaultsGroupsNames();
        public static readonly PrimitiveDefaultsPropertiesNames Properties = new PrimitiveDefaultsPropertiesNames();
    }

    public class PrimitiveDefaultsGroupsNames
    {
        public readonly string Designator = "Designator";
        public readonly string Visualization = "Visualization";

    }

    public class PrimitiveDefaultsPropertiesNames
    {
        public readonly string Border = "Border";
        public readonly string Fill = "Fill";
        public readonly string Font = "Font";
        public readonly string LineStyle = "Line Style";
        public readonly string Pattern = "Pattern";
    }
}
