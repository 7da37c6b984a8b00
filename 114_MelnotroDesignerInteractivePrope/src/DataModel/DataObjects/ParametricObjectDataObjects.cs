#region using

using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects
{
    /// <summary>
    /// An interface which provides the opportunity for an extenal service to create
    /// a new SchParameterWrapper.
    /// </summary>
    public interface ISchParameterWrapperBuilder
    {
        /// <summary>
        /// Creates a new instance of a ISchParameterWrapper.
        /// </summary>
        /// <param name="parameter">The SchParameter related to this wrapper.</param>
        /// <returns>A new instance of a ISchParameterWrapper.</returns>
        SchParameterWrapper CreateWrapper(Rt_Schematic.ISch_Parameter parameter, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject);
    }

    /// <summary>
    /// Parameters.
    /// </summary>
    public interface ISchParametrizedGroupDataObject
    {
        /// <summary>
        /// All parameters.
        /// </summary>
        SchParameterWrapperCollection Parameters {get;}

        /// <summary>
        /// All rules.
        /// </summary>
        SchParameterWrapperCollection Rules {get;}
        /// <summary>
        /// Reloads parameter's collection from object.
        /// </summary>
        void ReloadParameters();

        /// <summary>
        /// Opens modal dialog box for new parameter creation.
        /// </summary>
        /// <returns>Created parameter.</returns>
        SchParameterWrapper AddParameter(string name, string value);

        /// <summary>
        /// Used for collective copy of parameters.
        /// </summary>
        /// <returns>copy of SchParameterWrapper</returns>
        SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter);
        /// <summary>
        /// Opens modal dialog box for editing parameter.
        /// </summary>
        /// <param name="parameter">Reference parameter.</param>
        /// <returns>Was user's changes accepted</returns>
        bool EditParameter(SchParameterWrapper parameter);

        /// <summary>
        /// Checks whether the given name has already been used for some parameter name.
        /// </summary>
        /// <param name="parameterName">Parameter name to check.</param>
        bool ExistsParameterName(string parameterName);
        /// <summary>
        /// Removes parameter from the object.
        /// </summary>
        /// <param name="parameter">Parameter to remove.</param>
        void RemoveWrapper(SchParameterWrapper parameter);
    }
}
