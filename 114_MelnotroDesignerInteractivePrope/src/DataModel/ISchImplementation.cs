namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Model implementation with a current flag and ways to import a 3D model chosen by the user.
    /// </summary>
    public interface ISchImplementation
    {
        string ModelType { get; }

        string ModelName { get; }

        string Description { get; }

        /// <summary>
        /// Current flag; ChangeIsCurrent is a separate member for changing it.
        /// </summary>
        bool IsCurrent { get; set; }

        void ChangeIsCurrent(bool value);

        /// <summary>
        /// Imports a 3D model from the user selected model
        /// </summary>
        /// <returns>True if the user confirmed selection of a 3D model, False if the user canceled the request</returns>
        bool ImportFromUser();

        /// <summary>
        /// Imports a 3D model from a user selected model in read-only mode
        /// </summary>
        /// <returns>True if the user confirmed selection of a 3D model, False if the user canceled the request</returns>
        bool ImportFromUserReadOnly();
    }
}
