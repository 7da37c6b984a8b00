namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Decribes whether Documents object or interface will be processing
    /// </summary>
    public enum ExternalObjectType
    {
        /// <summary>
        /// Primitive is first, so it is the enum's default value.
        /// </summary>
        Primitive, // It's same with PCB IPCB_Primitive interface
        Process, // Process may be find or replace. Each process may include action on each primitive in matching process
        DataObject = Primitive, // The schematic factory's name for a primitive's data object
        Trace = Process, // The board's name for an interactive routing or tuning process
        DatabaseObject = Primitive // An entity of a document's own data model, such as a layer stack's
    }
}
