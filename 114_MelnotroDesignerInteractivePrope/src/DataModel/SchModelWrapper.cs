using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// This is the type of the items in the list of models/implementations.
    /// This model/implementation has a TypeData, that describes the kind of this implementation (model)
    /// and a list of possible instances of that kind.
    /// </summary>
    public class SchModelWrapper: BaseWrapper<SchModelTypeData>
    {
        private readonly SchComponentDataObject container;
        private bool isUpdating;
        public ObservableCollection<ISchImplementation> Implementations { get; } = new ObservableCollection<ISchImplementation>();

        public SchModelWrapper(SchModelTypeData wrappedObject, SchComponentDataObject container) : base(wrappedObject)
        {
            this.container = container;
        }

        public SchModelTypeData TypeData => WrappedObject;

        public ISchImplementation Implementation
        {
            get => GetImplementation();
            set
            {
                // While an update is running, or when the value is unchanged, nothing is written
                // back.
                if (isUpdating || Implementation == value)
                {
                    return;
                }

                // We can not write the changes directly because we need to do so inside a domain method.
                container.InvokeDomainMethod(() =>
                {
                    SetImplementation(value);
                });

                NotifyPropertyChanged(nameof(Implementation));
            }
        }

        public void SetImplementationByName(string modelName)
        {
            // Case-insensitive match by model name; if nothing matches, null is assigned, which
            // clears the current implementation.
            Implementation = Implementations.FirstOrDefault(implementation => 
                string.Equals(modelName, implementation.ModelName, System.StringComparison.OrdinalIgnoreCase));
        }

        public bool EditImplementation()
        {
            if (container == null || Implementation == null)
            {
                return false;
            }

            bool result = false;
            container.InvokeDomainMethod(() =>
            {
                // Components linked to the vault are opened read-only, and their import leaves the
                // cached data as it is.
                result = container.IsSheetComponentLinkedToVault()
                    ? Implementation.ImportFromUserReadOnly()
                    : Implementation.ImportFromUser();
            });
            return result;
        }

        public void DeleteImplementation()
        {
            if (container == null || Implementation == null)
            {
                return;
            }

            // The current implementation is saved first because removing it from the list changes
            // what Implementation returns.
            var currentImplementation = Implementation;
            Implementations.Remove(currentImplementation);
            container.InvokeDomainMethod(() =>
            {
                // A value that is not a SchImplementationWrapper reaches the container as null.
                container.RemoveSchImplementation(currentImplementation as SchImplementationWrapper);
            });
        }

        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(TypeData));
            NotifyPropertyChanged(nameof(Implementation));
            NotifyPropertyChanged(nameof(Implementations));
        }

        /// <summary>
        /// The first implementation flagged current counts as the selection, even if several are
        /// flagged.
        /// </summary>
        private ISchImplementation GetImplementation()
        {
            return GetCurrentImplementations().FirstOrDefault();
        }

        private void SetImplementation(ISchImplementation value)
        {
            // Clear every current flag before setting the new one so that at most this one stays
            // current; null leaves none current.
            foreach (ISchImplementation implementation in GetCurrentImplementations())
            {
                implementation.ChangeIsCurrent(false);
            }

            value?.ChangeIsCurrent(true);
        }

        private System.Collections.Generic.IEnumerable<ISchImplementation> GetCurrentImplementations()
        {
            return Implementations?.Where(implementation => implementation.IsCurrent) ?? Enumerable.Empty<ISchImplementation>();
        }

        /// <summary>
        /// This method must be called before an automated update on the wrapper is done. So
        /// altered properties are not written back to the TransactionObject later. This method
        /// is called automatically when an update is done via a DataSource.
        /// </summary>
        public void BeginUpdate()
        {
            isUpdating = true;
        }

        /// <summary>
        /// This method must be called after an automated update on the wrapper is done. So
        /// alterd properties are not written back to the TransactionObject later. This method
        /// is called automatically when an update is done via a DataSource.
        /// </summary>
        public void EndUpdate()
        {
            isUpdating = false;
        }
    }

    public class SchModelWrapperCollection : ViewModelWrapperCollection<SchModelWrapper>
    {
        public SchModelWrapperCollection(IEnumerable<IDataObject> dataObjects) : base(dataObjects) { }
    }
}
