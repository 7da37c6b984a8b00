namespace Melnotro.Designer.InteractiveProperties.Providers.SCH
{
    /// <summary>
    /// Implements all contract names for the components. Please check the custom
    /// attributes on the components to see which interface they implement.
    /// </summary>
    public static class ContractNames
    {
        #region IDataObjectFactory

        /// <summary>
        /// Implements: IDataObjectFactory
        /// </summary>
        public const string DataObjectFactoryName = "SchDataObjectFactory";

        #endregion
    }
}
