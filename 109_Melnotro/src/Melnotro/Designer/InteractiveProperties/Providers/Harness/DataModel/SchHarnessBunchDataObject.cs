/*
 * Base data object for a harness bunch drawn as a schematic rectangle: it edits the bunch's
 * parameters, lists the wires the bunch holds, and reads or writes the library and vault identity
 * of the underlying component. Parameter calls go to a parametrized-group implementation built in
 * each constructor. The wire list is built lazily on first read from a wire count and per-index
 * wire ids supplied by derived classes, matched against wire objects in the document and sorted by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Edp.Classes.Utils;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel
{
    public abstract class SchHarnessBunchDataObject : SchRectangleDataObject, IWrapperGroupEditDataObject<SchParameterWrapper>, IDataObject, ISchParametrizedGroupDataObject, IVaultItemRevision
    {
        /// <summary>
        /// Object-type filter handed to the document iterator so the wire search visits only
        /// objects of this kind.
        /// </summary>
        private const TObjectId HarnessWireObjectId = (TObjectId)82;

        private readonly SchParametrizedGroupDataObjectImplementation parametrizedGroupImplementation;
        /// <summary>
        /// Cache for AssignedWiresData; null until first read, and nothing in this class clears it
        /// afterwards, so later document changes are not reflected.
        /// </summary>
        private List<IHarnessBunchObject> assignedWiresData;

        protected SchHarnessBunchDataObject()
        {
            // A direct cast: a non-null parent that is not a parametrized group throws
            // InvalidCastException here. IsSupportedParameter limits which parameters the
            // implementation exposes.
            this.parametrizedGroupImplementation = new SchParametrizedGroupDataObjectImplementation(this, (ISch_ParametrizedGroup)ParentObject, IsSupportedParameter);
            // Rules is a parameter collection over this single object, kept separate from
            // Parameters.
            Rules = new SchParameterWrapperCollection(new[] { this });
        }

        protected SchHarnessBunchDataObject(ISch_Rectangle parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        {
            this.parametrizedGroupImplementation = new SchParametrizedGroupDataObjectImplementation(this, (ISch_ParametrizedGroup)ParentObject, IsSupportedParameter);
            Rules = new SchParameterWrapperCollection(new[] { this });
        }

        /// <summary>
        /// Derived types report how many wires the bunch holds; GetWireId is then called for every
        /// index from zero up to that count minus one.
        /// </summary>
        protected abstract int GetNumberOfWiresInBunch(ISch_BasicContainer bunchObjInterface);

        /// <summary>
        /// Returns the unique id of the wire at the given index; it is compared case-sensitively
        /// against each document object's unique id.
        /// </summary>
        protected abstract string GetWireId(ISch_BasicContainer bunchObjInterface, int index);

        public ISchDocument CurrentDocument => Document as ISchDocument;

        public IGraphicalObject WrappedGraphicalObject => ParentObject as IGraphicalObject;

        public IGraphicalObject WrappedContainerGraphicalObject => ParentObject?.GetState_SchBasicContainer() as IGraphicalObject;

        public SchParameterWrapperCollection Parameters => this.parametrizedGroupImplementation.Parameters;
        
        public SchParameterWrapperCollection Rules { get; }

        /// <summary>
        /// Only parameters classed as ParameterType.Parameter are kept by the parametrized-group
        /// implementation.
        /// </summary>
        private bool IsSupportedParameter(ISch_Parameter parameter)
        {
            return SchParameterHelper.GetParameterType(parameter) == ParameterType.Parameter;
        }

        public void ReloadParameters()
        {
            this.parametrizedGroupImplementation.ReloadParameters();
        }

        public SchParameterWrapper AddParameter(string name, string value)
        {
            return this.parametrizedGroupImplementation.AddParameter(name, value);
        }

        public SchParameterWrapper AddParameterCopy(SchParameterWrapper parameter)
        {
            return this.parametrizedGroupImplementation.AddParameterCopy(parameter);
        }

        public bool EditParameter(SchParameterWrapper parameter)
        {
            return this.parametrizedGroupImplementation.EditParameter(parameter);
        }

        public bool ExistsParameterName(string parameterName)
        {
            return this.parametrizedGroupImplementation.ExistsParameterName(parameterName);
        }

        public void UpdateParameter(SchParameterWrapper source, SchParameterWrapper destination)
        {
            this.parametrizedGroupImplementation.UpdateParameter(source, destination);
        }

        public void RemoveWrapper(SchParameterWrapper parameter)
        {
            this.parametrizedGroupImplementation.RemoveWrapper(parameter);
        }

        public IReadOnlyList<IHarnessBunchObject> AssignedWiresData => GetAssignedWiresData();
        
        /// <summary>
        /// Builds the list once, then sorts it in place by wire Name with the alphanumeric comparer
        /// under the current culture; the same list instance is returned on every later call.
        /// </summary>
        private List<IHarnessBunchObject> GetAssignedWiresData()
        {
            if (assignedWiresData == null)
            {
                assignedWiresData = GetAssignedWiresDataForObject(ParentObject);

                var comparer = new Melnotro.Dxp.Classes.AlphaNumericComparator(StringComparison.CurrentCulture, false);
                assignedWiresData?.Sort(delegate (IHarnessBunchObject c1, IHarnessBunchObject c2) { return comparer.Compare(c1.Name, c2.Name); });
            }

            return assignedWiresData;
        }

        /// <summary>
        /// Besides returning the list, this assigns it to the cache field directly. For each wire
        /// index it runs a full first-level scan of the document, so the cost grows with wires
        /// times document objects; an id with no matching wire adds nothing, and entries stay in
        /// index order until the caller sorts them.
        /// </summary>
        private List<IHarnessBunchObject> GetAssignedWiresDataForObject(ISch_BasicContainer bunchObjInterface)
        {
            assignedWiresData = new List<IHarnessBunchObject>();

            // Without a document an empty list is returned, and because it is non-null the caller
            // caches it, so the list stays empty on later reads.
            if (Document == null)
            {
                return assignedWiresData;
            }

            var numberOfWires = GetNumberOfWiresInBunch(bunchObjInterface);

            for (var i = 0; i < numberOfWires; i++)
            {
                var wireId = GetWireId(bunchObjInterface, i);

                // A new iterator is created per wire, and the finally block destroys it even when
                // the scan throws.
                var iterator = Document.SchIterator_Create();
                try
                {
                    var objIds = new TObjectSet(HarnessWireObjectId);
                    iterator.AddFilter_ObjectSet(ref objIds);
                    // Only top-level objects are visited; wires nested inside other objects are
                    // not found.
                    iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);

                    var schComponent = iterator.FirstSchObject();
                    while (schComponent != null)
                    {
                        if (string.Equals(schComponent.GetState_UniqueId(), wireId))
                        {
                            var schWire = schComponent as ISchHarnessWire;
                            // An object whose id matches but that is not an ISchHarnessWire is
                            // skipped.
                            if (schWire != null)
                            {
                                var id = schWire.GetState_Designator().GetState_Text();
                                assignedWiresData.Add(new HarnessBunchObjectWrapper { Name = id });
                            }
                        }

                        schComponent = iterator.NextSchObject();
                    }
                }
                finally
                {
                    Document.SchIterator_Destroy(ref iterator);
                }
            }

            return assignedWiresData;
        }

        #region IVaultItemRevision

        /// <summary>
        /// Each library-identity setter here does nothing when the parent is not a library
        /// component or the value equals the current one; otherwise the write goes through
        /// CallDomainSetter and a change notification for that property name follows.
        /// </summary>
        public string VaultGUID
        {
            get => LibraryComponent?.GetState_VaultGUID();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_VaultGUID() == value) return;

                CallDomainSetter(val => { LibraryComponent.SetState_VaultGUID(val); }, value);
                OnPropertyChanged("VaultGUID");
            }
        }

        public string RevisionGUID
        {
            get => LibraryComponent?.GetState_RevisionGUID();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_RevisionGUID() == value) return;

                CallDomainSetter(val => { LibraryComponent.SetState_RevisionGUID(val); }, value);
                OnPropertyChanged("RevisionGUID");
            }
        }

        public string ItemGUID
        {
            get => LibraryComponent?.GetState_ItemGUID();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_ItemGUID() == value) return;

                CallDomainSetter(val => { LibraryComponent.SetState_ItemGUID(val); }, value);
                OnPropertyChanged("ItemGUID");
            }
        }

        public void UpdateToVaultItemRevision(UpdateItemRevisionData updateData)
        {
        }

        #endregion

        #region ILibraryComponent

        public ComponentSource Source
        {
            // Vault when the parent has a non-empty vault GUID, Integrated when it is empty or the
            // parent is not a library component.
            get => !string.IsNullOrEmpty(LibraryComponent?.GetState_VaultGUID()) ? ComponentSource.Vault : ComponentSource.Integrated;

            // The assigned value is never read: any assignment clears the design item id and
            // source library name directly, without CallDomainSetter and without a change
            // notification.
            set
            {
                if (LibraryComponent == null)
                {
                    return;
                }

                LibraryComponent.SetState_DesignItemId(string.Empty);
                LibraryComponent.SetState_SourceLibraryName(string.Empty);
            }
        }

        public string DesignItemId
        {
            get => LibraryComponent?.GetState_DesignItemId();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_DesignItemId() == value) return;

                CallDomainSetter(val => { LibraryComponent.SetState_DesignItemId(val); }, value);
                OnPropertyChanged("DesignItemId");
            }
        }

        public string SourceLibraryName
        {
            get => LibraryComponent?.GetState_SourceLibraryName();
            set
            {
                if (LibraryComponent == null || LibraryComponent.GetState_SourceLibraryName() == value) return;

                CallDomainSetter(val => { LibraryComponent.SetState_SourceLibraryName(val); }, value);
                OnPropertyChanged("SourceLibraryName");
            }
        }

        public string LibraryIdentifier => LibraryComponent?.GetState_LibraryIdentifier();

        public string LibraryPath => LibraryComponent?.GetState_LibraryPath();

        /// <summary>
        /// Null when the parent is not a library component, which makes the identity getters return
        /// null and the setters do nothing.
        /// </summary>
        private ISch_LibraryComponent LibraryComponent => ParentObject as ISch_LibraryComponent;

        /// <summary>
        /// Collects the parent of each component; Cast throws InvalidCastException if any parent is
        /// not an ISch_GraphicalObject. The result is assigned inside the callback given to
        /// InvokeSourceChangeAction, so false is returned when that callback does not run.
        /// </summary>
        public bool ChangeComponentLibraryToLibrary(IEnumerable<SchHarnessBunchDataObject> components, string libraryName, string tableName, bool allowSelectNew)
        {
            var result = false;

            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                var schComponentsList = new RT_SafeInterfaceList.SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToLibrary(schComponentsList, libraryName, tableName, allowSelectNew);
            });

            return result;
        }

        /// <summary>
        /// Same flow as ChangeComponentLibraryToLibrary, but the change targets the vault item
        /// given by vaultGuid.
        /// </summary>
        public bool ChangeComponentLibraryToVault(IEnumerable<SchHarnessBunchDataObject> components, string vaultGuid, bool allowSelectNew)
        {
            var result = false;

            var schComponents = components.Select(c => c.ParentObject).Cast<ISch_GraphicalObject>().ToList();
            InvokeSourceChangeAction(schComponents, () =>
            {
                var schComponentsList = new RT_SafeInterfaceList.SafeInterfaceList(new List<object>(schComponents));
                result = SchHelper.GetSchDataModelUtils().ChangeComponentsLibraryToVault(schComponentsList, vaultGuid, allowSelectNew);
            });

            return result;
        }

        #endregion
    }
}
