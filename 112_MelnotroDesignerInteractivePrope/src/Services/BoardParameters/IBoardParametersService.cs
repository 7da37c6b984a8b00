using System ;
using System.Collections.Generic ;
using System.Linq ;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents ;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services.BoardParameters
{
    /// <summary>
    /// Interface for a service providing access to Board Parameters within Interactive Properties.
    /// </summary>
    public interface IBoardParametersService
    {
        /// <summary>
        /// Get all the Board Parameters associated with a PCB or PCB library
        /// </summary>
        IEnumerable<BoardParameterDataObject> GetParameters () ;

        /// <summary>
        /// Add a Board Parameter to the supplied source
        /// </summary>
        /// <param name="source">The source of the Board Parameter</param>
        /// <param name="name">The name of the parameter</param>
        /// <param name="value">The value of the parameter</param>
        void AddParameter ( IBoardParametersSource source, string name, string value ) ;

        /// <summary>
        /// Remove a Board Parameter from the source
        /// </summary>
        /// <param name="source">The source of the Board Parameter</param>
        /// <param name="removedParameter">The parameter to remove</param>
        void RemoveParameter ( IBoardParametersSource source, BoardParameterDataObject removedParameter ) ;

        /// <summary>
        /// Edit a Board Parameter's name
        /// </summary>
        /// <param name="boardParameter">The parameter to edit</param>
        /// <param name="name">The new name of the parameter</param>
        void EditParameterName ( BoardParameterDataObject boardParameter, string name ) ;

        /// <summary>
        /// Edit a Board Parameter's value
        /// </summary>
        /// <param name="boardParameter">The parameter to edit</param>
        /// <param name="value">The new value of the parameter</param>
        void EditParameterValue ( BoardParameterDataObject boardParameter, string value ) ;

        /// <summary>
        /// Figure out what changes (if any) have been made on Board Parameters
        /// and trigger subsequent events as required
        /// </summary>
        /// <param name="parametersSource">The board or workspace (for libs) object that Board Parameters belong to</param>
        void UpdateParameters ( IBoardParametersSource parametersSource ) ;

        /// <summary>
        /// Event that is thrown when a Board Parameter is added
        /// </summary>
        event EventHandler<BoardParameterDataObject> ParameterAdded ;

        /// <summary>
        /// Event that is thrown when a Board Parameter is about to be removed
        /// </summary>
        event EventHandler<BoardParameterDataObject> ParameterRemoved ;

        /// <summary>
        /// Event that is thrown when a Board Parameter is to be edited
        /// </summary>
        event EventHandler<BoardParameterDataObject> ParameterEdited ;
    }

	/// <summary>
	/// Abstracts where Board Parameters live, so the same service code can work on a PCB document
	/// or, for libraries, on the workspace object.
	/// </summary>
	public interface IBoardParametersSource
	{
		/// <summary>
		/// True when the parameters belong to a PCB library rather than a board document.
		/// </summary>
		bool IsLibrary { get ; }

		RT_PCB.IPCB_Board GetBoard () ;

		RT_Workspace.IProject GetProject () ;

		/// <summary>
		/// Returns project-level parameters keyed by name for the project at the given path.
		/// </summary>
		IReadOnlyDictionary<string, string> GetProjectParameters ( string projectPath ) ;

        /// <summary>
        /// Returns managed parameters keyed by name for the project at the given path.
        /// </summary>
        IReadOnlyDictionary<string, string> GetManagedParameters ( string projectPath ) ;

		/// <summary>
		/// Returns parameters keyed by name for one variant of the project at the given path.
		/// </summary>
		IReadOnlyDictionary<string, string> GetVariantParameters ( string projectPath, string variantId ) ;

		/// <summary>
		/// Creates a parameter on the underlying board or workspace object and returns the created
		/// instance.
		/// </summary>
		RT_Workspace.IParameter AddParameter ( string name, string value );

		/// <summary>
		/// Returns whether the parameter was removed from the underlying object.
		/// </summary>
		bool RemoveParameter ( RT_Workspace.IParameter parameter );
	}
}
