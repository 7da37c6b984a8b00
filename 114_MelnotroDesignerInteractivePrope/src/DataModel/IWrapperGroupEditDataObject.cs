namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
	/// <summary>
	/// Represents the complex object, which supports group edit of itself and it's children.
	/// </summary>
	public interface IWrapperGroupEditDataObject<in T> : Melnotro.Designer.InteractiveProperties.Contracts.IDataObject where T : Melnotro.Designer.InteractiveProperties.Contracts.IBaseWrapper
    {
        /// <summary>
        /// Removes a wrapper.
        /// </summary>
        /// <param name="wrapper">Wrapper to remove.</param>
        void RemoveWrapper(T wrapper);

        /// <summary>
        /// Runs an edit of a child inside the object's transaction.
        /// </summary>
        void InvokeDomainMethod(System.Action method);
    }
}
