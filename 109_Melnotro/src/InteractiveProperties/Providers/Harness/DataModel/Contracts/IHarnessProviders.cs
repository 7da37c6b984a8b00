/*
 * Contracts for harness data objects that own associated parts or cavities, and for harness
 * property and view providers built on the general provider interfaces. Parts are addressed by row
 * index. Cavities are addressed by row index, by pin unique ID, or by pin ID together with cavity
 * type and part.
 */
using InteractiveProperties.Providers.Harness.DataModel.Collections;
using System.Collections.Generic;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.DataModel.Contracts
{
    public interface IAssociatedPartsOwnerDataObject
    {
        /// <summary>
        /// The component list is optional and defaults to null.
        /// </summary>
        bool AddAssociatedPart(List<ISch_HarnessComponent> components = null);
        void RemoveAssociatedPart(List<int> indexes);
        void EditAssociatedPart(List<int> indexes);
        void UpdateAssociatedPartsToLatestRevision();
        SchHarnessAssociatedPartsCollection AssociatedParts { get; }
    }

    public interface ICavitiesOwnerDataObject
    {
        void AddCavity(THarnessCavityPartType cavityType, ICollection<int> indexes);
        void RemoveCavity(ICollection<int> indexes);
        void RemoveCavity(ICollection<string> pinsUniqueIds);
        void EditCavity(ICollection<int> indexes);
        /// <summary>
        /// Targets one cavity by its pin's unique ID and its type, and supplies the part to assign.
        /// </summary>
        void EditCavity(string pinUniqueId, THarnessCavityPartType cavityType, ISch_HarnessComponent cavity);
        void UpdateCavitiesToLatestRevision();
        SchHarnessCavitiesCollection Cavities { get; }
        SchHarnessCavitiesCollection CavitiesNoRefresh { get; }
    }

    public interface IHarnessPropertyProvider : IPropertyProvider
    {
        ComponentPartSelectionMode GlobalComponentPartSelectionMode { get; set; }
    }

    public interface IHarnessViewProvider: IViewProvider
    {
        /// <summary>
        /// The flag defaults to false.
        /// </summary>
        void RaiseScopeChangedNotification(bool updateDocumentSelectionScope = false);
    }
}
