// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager.ConnectionAddressModel: a row of the connection manager grid.
namespace Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager
{
    public class ConnectionAddressModel
    {
        public int Id { get; set; }
        public string ConnectionName { get; set; }
        public bool IsConnectionSwapSupported { get; set; }
        public int PhysicalConnectionId { get; set; }
        public string WireId { get; set; }
        public string OldWireNetName { get; set; }
        public string WireNetName { get; set; }
        public ModuleNetModel FromModuleNet { get; set; }
        public ModuleNetModel ToModuleNet { get; set; }
        public bool CanEditWireNetName { get; set; }
    }
}
