/*
 * View-model contract with change notification for a group of parameterized schematic data
 * objects, with flags that control showing fewer parameters and adding parameters to favorites.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public interface ISchParametrizedGroupViewModel: IViewModel, INotifyPropertyChanged
    {
        IEnumerable<ISchParametrizedGroupDataObject> DataObjects { get; }

        /// <summary>
        /// The set is exposed as a mutable HashSet, so callers can change its contents unless the
        /// implementation returns a copy.
        /// </summary>
        HashSet<string> PreferredParameters { get; }

        bool CanShowLessParameters { get; }
        bool CanAddParametersToFavorite { get; }
        bool IsLocketByImportToConstraintManager { get; }
    }
}
