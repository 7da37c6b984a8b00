// Stand-in for the host's schematic component extensions in Melnotro.Edp.Classes.
using Rt_Schematic;

namespace Melnotro.Edp.Classes
{
    public static class SchComponentExtensions
    {
        /// <summary>A component of a library document has no owning sheet designator.</summary>
        public static bool InLibrary(this ISch_Component component) => component.GetState_SchDesignator() == null;

        /// <summary>A component placed on a schematic sheet, not in a library.</summary>
        public static bool InSheet(this ISch_Component component) => component.GetState_OwnerSchDocument() is ISch_Sheet;

        /// <summary>The library reference and the description, as words to search parts by.</summary>
        public static string SuggestedSearchKeywords(this ISch_Component component) =>
            (component.GetState_LibReference() + " " + component.GetState_ComponentDescription()).Trim();
    }
}
