#nullable enable
using Rt_SystemDesign;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using System.Linq;
using Melnotro.Dxp.Classes;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    /// <summary>
    /// A wrapper object for the drawing object type ConnectionEntry.
    /// </summary>
    public class SdConnectionEntryDataObject : SdParametrizedDataObject, IVaultItemRevision
    {

        #region SD properties

        /// <summary>
        /// Number of pins is a property of the container.
        /// </summary>
        public int NumberOfPins => ParentObject?.GetNumberOfPins() ?? 0;

        public int EntryNumber => ParentObject?.GetEntryNumber() ?? 0;

        /// <summary>
        /// Without a parent this defaults to allowing the change. Termination type below defaults
        /// to refusing it.
        /// </summary>
        public bool CanChangeIsSystem => ParentObject?.CanChangeIsSystem() ?? true;

        public bool CanChangeTerminationType => ParentObject?.CanChangeTerminationType() ?? false;

        public string Part => ParentObject?.GetPart();
        #endregion

        #region Convenience properties (library only)

        /// <summary>
        /// These flags depend on TerminationType, which reads the parent directly and so needs a
        /// parent.
        /// </summary>
        public bool IsConnector => TerminationType == TerminationType.Connector;

        public bool IsCrimpFerrule => TerminationType == TerminationType.CrimpFerrule;

        public bool IsWireTermination => TerminationType == TerminationType.WireTermination;

        /// <summary>
        /// A list of the addresses of this entry
        /// </summary>
        public ViewModelWrapperCollection<SdAddressWrapper> Addresses => GetAddresses();
        

        private ViewModelWrapperCollection<SdAddressWrapper> GetAddresses()
        {
            var addressesCollection = new ViewModelWrapperCollection<SdAddressWrapper>(new[] { this }); 

            // With no parent the list stays empty apart from the owner passed to the collection,
            // so the panel shows no addresses.
            foreach (var item in ParentObject?.GetAddresses() ?? CollectionHelper.Empty<IDrawingObjectAddress>())
            {
                var discreteElementWrapper = new SdAddressWrapper(item);
                addressesCollection.Add(discreteElementWrapper);
            }

            return addressesCollection;
        }
        
        public IDataObject? MatedComponent
        {
            get
            {
                // Only parents that expose a mated entry can report one. A mated connection entry
                // or module entry is wrapped with this object's helper. Any other result, or none,
                // gives null.
                var matedEntry = (ParentObject as IDrawingObjectWithMatedEntry)?.GetMatedEntry();

                switch (matedEntry)
                {
                    case IConnectionEntryDrawingObject connectionMatedObject:
                        return new SdConnectionEntryDataObject(connectionMatedObject, DataObjectHelper);
                    case IModuleEntryDrawingObject moduleMatedObject:
                        return new SdModuleEntryDataObject(moduleMatedObject, DataObjectHelper);
                    default:
                        return default;
                }
            }
        }

        

        /// <summary>
        /// List of the mated parts linked to this connector of this entry
        /// Shows the mated parts (connectors, modules),the pins that they have in common that are both visible
        /// on the sheet but mated. This helps to visualise the problems caused by the incorrect mating between 
        /// connectors (pin swaps).  
        /// </summary>
        public ViewModelWrapperCollection<SdMatedPartsWrapper> MatedParts => GetMatedParts();
        
        private ViewModelWrapperCollection<SdMatedPartsWrapper> GetMatedParts()
        {
            var viewModelWrapperCollection = new ViewModelWrapperCollection<SdMatedPartsWrapper>(new[] { this });
            // Each read builds a fresh collection, so part wrappers are never cached between
            // reads.
            foreach (var item in ParentObject?.GetMatedParts() ?? CollectionHelper.Empty<IDrawingObjectMatedPartMap>())
            {
                var sdMatedPartsWrapper = new SdMatedPartsWrapper(item);
                viewModelWrapperCollection.Add(sdMatedPartsWrapper);
            }

            return viewModelWrapperCollection;
        }

        /// <summary>
        /// Builds a new mated parts list on every read and then derives the pins from it, so the
        /// pins always reflect the current parts.
        /// </summary>
        public ViewModelWrapperCollection<SdMatedPinsWrapper> MatedPins => GetMatedPins(this, GetMatedParts());

        /// <summary>
        /// Sorts pins across all mated parts by each part's order, then by pin name, both with a
        /// natural comparison, so "2" comes before "10". Distinct then drops a wrapper that is
        /// reached through more than one part, keeping its first sorted place. With no mated parts
        /// the result holds only the owner.
        /// </summary>
        internal static ViewModelWrapperCollection<SdMatedPinsWrapper> GetMatedPins(IDataObject dataObject, ViewModelWrapperCollection<SdMatedPartsWrapper> matedParts)
        {
            var viewModelWrapperCollection = new ViewModelWrapperCollection<SdMatedPinsWrapper>(new[]
            {
                dataObject,
            });

            //add default to doc order
            viewModelWrapperCollection.AddRange(matedParts
                .SelectMany(part => part.MatedPinsCollection.Cast<SdMatedPinsWrapper>().Select(x => (part, x)))
                .OrderBy(x => x.part.ParentObject?.GetOrder(), alphaNumericComparator)
                .ThenBy(x => x.x.Pin, alphaNumericComparator)
                .Select(x => x.x)
                .Distinct());

            return viewModelWrapperCollection;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Map the Pins of the source Component and the destination mating component
        /// The UI provider uses this method to map the two connector pins where mated
        /// </summary>
        /// <param name="currentPartMap">The part map that has been modified (properties on this match the drawing objects natural properties)</param>
        /// <param name="mappingType">The new mapping type</param>
        public void MapPins(IDrawingObjectMatedPartMap currentPartMap, PinMappingType mappingType)
        {
            ParentObject?.MapPins(currentPartMap, mappingType);
        }

        /// <summary>
        /// Add another connector part with the SAME POINTS to the current connection entry 
        /// same as "add part to entry" functionality 
        /// </summary>
        /// <returns>True if successful</returns>
        public bool AddPartToEntry(ref string? errorReason)
        {
            // Reports failure without setting an error reason when there is no parent.
            if (ParentObject == null)
                return false;

            return ParentObject.AddPartToEntry(ref errorReason);
        }

        /// <summary>
        /// Remove the current part from entry
        /// </summary>
        public void RemovePartFromEntry()
        {
            ParentObject?.RemovePartFromEntry();
        }

        public void ValidateLink()
        {
            ParentObject?.ValidateLink();
        }
        #endregion

        #region IVaultItemRevision implementation

        /// <summary>
        /// An entry with a null or empty vault GUID counts as local. Any other value marks it as
        /// managed.
        /// </summary>
        public ComponentSource Source
            => string.IsNullOrEmpty(VaultGUID) ? ComponentSource.Local : ComponentSource.Managed;

        /// <summary>
        /// These GUID getters dereference ParentObject without a null check, unlike the pin count
        /// and mated part members, so they need a connection entry parent.
        /// </summary>
        public string VaultGUID => ParentObject.GetVaultGUID();

        public string RevisionGUID => ParentObject.GetRevisionGUID();

        public string ItemGUID => ParentObject.GetItemGUID();

        /// <summary>
        /// Links the entry to the chosen managed revision by adding that managed part to the entry.
        /// The final argument is always true here.
        /// </summary>
        public void UpdateToVaultItemRevision(UpdateItemRevisionData updateData)
        {
            ParentObject.AddManagedPartToEntry(
                updateData.VaultGuid,
                updateData.ItemGuid,
                updateData.RevisionGuid,
                true);
        }

        /// <summary>
        /// Connection entries have no designator or comment lock or comment visibility. Reads
        /// always return false and writes always throw NotSupportedException.
        /// </summary>
        public bool DesignatorLocked { get => false; set => throw new NotSupportedException(); }

        public bool CommentVisible { get => false; set => throw new NotSupportedException(); }

        public bool CommentLocked { get => false; set => throw new NotSupportedException(); }
        #endregion

        #region convenience methods

        /// <summary>
        /// Parameterless constructor leaves the parent unset, so members that dereference
        /// ParentObject directly would throw until a parent exists.
        /// </summary>
        public SdConnectionEntryDataObject()
        {
        }

        public SdConnectionEntryDataObject(
            IConnectionEntryDrawingObject parentObject, 
            IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
        { }

        /// <summary>
        /// Null whenever the base parent is missing or is not a connection entry, which is why most
        /// members guard it with null-conditional access.
        /// </summary>
        protected IConnectionEntryDrawingObject? ParentObject => base.ParentObject as IConnectionEntryDrawingObject;

        #endregion

        #region also for locals and library editing

        public override int ObjectId => 14;

        public EntryType EntryType
        {
            get => GetEntryType();
            set => SetEntryType(value);
        }

        public bool IsSystem
        {
            get => GetIsSystem();
            set => SetIsSystem(value);
        }

        public TerminationType TerminationType
        {
            get => GetTerminationType();
            set => SetTerminationType(value);
        }

        public string FirstChildDesignator
        {
            get => GetFirstChildDesignator();
            set => SetFirstChildDesignator(value);
        }

        /// <summary>
        /// Read-only here, unlike the first child designator, because no setter is exposed.
        /// </summary>
        public string LastChildDesignator => GetLastChildDesignator();

        /// <summary>
        /// Culture-aware natural sort shared by all instances. It orders both part order keys and
        /// pin names, so "A2" sorts before "A10".
        /// </summary>
        private static readonly AlphaNumericComparator alphaNumericComparator = new AlphaNumericComparator(StringComparison.CurrentCulture, false);

        #endregion
        #region Column Setters and Getters

        /// <summary>
        /// Retrieves the entry type.
        /// </summary>
        private EntryType GetEntryType()
        {
            return ParentObject.GetEntryType();
        }

        /// <summary>
        /// Sets the entry type.
        /// </summary>
        private void SetEntryType(EntryType newValue)
        {
            // Each setter routes the write through CallDomainSetter and then raises
            // PropertyChanged itself, so bound panel fields refresh after the change.
            CallDomainSetter(val => ParentObject.SetEntryType(val), newValue);
            OnPropertyChanged(nameof(EntryType));
        }

        /// <summary>
        /// Retrieves the is system.
        /// </summary>
        private bool GetIsSystem()
        {
            return ParentObject.GetIsSystem();
        }

        /// <summary>
        /// Sets the is system.
        /// </summary>
        private void SetIsSystem(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetIsSystem(val), newValue);
            OnPropertyChanged(nameof(IsSystem));
        }

        /// <summary>
        /// Retrieves the termination type.
        /// </summary>
        private TerminationType GetTerminationType()
        {
            return ParentObject.GetTerminationType();
        }

        /// <summary>
        /// Sets the termination type.
        /// </summary>
        private void SetTerminationType(TerminationType newValue)
        {
            CallDomainSetter(val => ParentObject.SetTerminationType(val), newValue);
            OnPropertyChanged(nameof(TerminationType));
        }

        /// <summary>
        /// Retrieves the first child designator.
        /// </summary>
        private string GetFirstChildDesignator()
        {
            return ParentObject.GetFirstChildDesignator();
        }

        /// <summary>
        /// Sets the first child designator.
        /// </summary>
        private void SetFirstChildDesignator(string newValue)
        {
            CallDomainSetter(val => ParentObject.SetFirstChildDesignator(val), newValue);
            OnPropertyChanged(nameof(FirstChildDesignator));
        }

        /// <summary>
        /// Retrieves the last child designator.
        /// </summary>
        private string GetLastChildDesignator()
        {
            return ParentObject.GetLastChildDesignator();
        }
        #endregion
    }
}
