namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Factory which creates data object from external object or even from a copy of it.
    /// </summary>
    public interface IDataObjectFactory
    {
        /// <summary>
        ///  Returns data object that wraps external object.
        /// </summary>
        /// <param name="externalObject"></param>
        IDataObject CreateDataObjectFromExternalObject( object externalObject );

        /// <summary>
        /// Creates a data object from external process.
        /// </summary>
        /// <param name="externalProcess"></param>
        /// <returns></returns>
        IDataObject CreateDataObjectFromExternalProcess( object externalProcess );
    }
}
