// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager.ModuleNetModel: one end of a connection manager row.
namespace Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager
{
    public class ModuleNetModel
    {
        public string ModuleName { get; set; }
        public string PartName { get; set; }
        public string NetName { get; set; }
    }
}
