// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.HitTestResolver.HitTestedItem: an item found under the cursor, as listed.
namespace Melnotro.Designer.SystemDesign.UI.Models.HitTestResolver
{
    public class HitTestedItem
    {
        public object SourceObject { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
