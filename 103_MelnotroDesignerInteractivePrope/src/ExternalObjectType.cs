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
        Process // Process may be find or replace. Each process may include action on each primitive in matching process
    }
}
