using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services
{
    /// <summary>
    /// Moves the editor selection and view to schematic objects from the properties panel.
    /// </summary>
    public interface INavigationSchService
    {
        /// <summary>
        /// Navigates to the specified object.
        /// </summary>
        /// <param name="graphicalObject">Graphical object to navigate.</param>
        /// <param name="showDocument">Indicates whether the document with this object should be activated.</param>
        void NavigateToObject(IGraphicalObject graphicalObject, bool showDocument);

        /// <summary>
        /// Navigates to parent object.
        /// </summary>
        /// <param name="navigableObject">Navigable object.</param>
        void NavigateToParentObject(INavigableDataObject navigableObject);

        /// <summary>
        /// Navigates to specified navigable objects.
        /// </summary>
        /// <param name="navigableObjects">Collection of navigable objects.</param>
        /// <param name="reverse">The flag indicate direction of looking for matching objects.</param>
        /// <param name="showDocument">Indicates whether the document with this object should be activated.</param>
        void NavigateToObjects(IEnumerable<INavigableDataObject> navigableObjects, bool reverse = false, bool showDocument = false);

        /// <summary>
        /// Navigates to specified navigable objects.
        /// </summary>
        /// <param name="navigableObjects">Collection of navigable objects.</param>
        /// <param name="propertyName">Voting Property name which will only navigate through if they are Grammatrically Similar.</param>
        void NavigateToObjectsWithParameter(IEnumerable<INavigableToParameterDataObject> navigableObjects, string propertyName);
    }
}
