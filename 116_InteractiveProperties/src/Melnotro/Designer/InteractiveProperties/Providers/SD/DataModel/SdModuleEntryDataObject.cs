/*
 * Presents a module entry drawing object to the property panel as a data object. Scalar values and
 * the entry type and system flag are read from the parent drawing object, while addresses, mated
 * parts and mated pins are rebuilt into new wrapper collections on every access. Writes go through
 * CallDomainSetter and then raise a property change. MatedComponent picks which data object class
 * to build from the runtime type of the mated entry.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using JetBrains.Annotations;
using Rt_SystemDesign;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;

public class SdModuleEntryDataObject : SdParametrizedDataObject
{
    /// <summary>
    /// With no parent module entry, both numbers read as 0 instead of throwing.
    /// </summary>
    public int NumberOfPins => ParentObject?.GetNumberOfPins() ?? 0;
    public int EntryNumber => ParentObject?.GetEntryNumber() ?? 0;

    public ViewModelWrapperCollection<SdAddressWrapper> Addresses => GetAddresses();

    private ViewModelWrapperCollection<SdAddressWrapper> GetAddresses()
    {
        // Nothing is cached: each read of Addresses builds a new collection from the parent's
        // current addresses.
        var wrapperCollection = new ViewModelWrapperCollection<SdAddressWrapper>(new[] { this });
        // A missing parent gives an empty collection, so the property never returns null.
        var entries = ParentObject?.GetAddresses() ?? CollectionHelper.Empty<IDrawingObjectAddress>();
        foreach (var address in entries)
        {
            var wrapper = new SdAddressWrapper(address);
            wrapperCollection.Add(wrapper);
        }

        return wrapperCollection;
    }

    public ViewModelWrapperCollection<SdMatedPartsWrapper> MatedParts => GetMatedParts();

    private ViewModelWrapperCollection<SdMatedPartsWrapper> GetMatedParts()
    {
        var wrapperCollection = new ViewModelWrapperCollection<SdMatedPartsWrapper>(new[] { this });
        var mapObjects = ParentObject?.GetMatedParts() ?? CollectionHelper.Empty<IDrawingObjectMatedPartMap>();
        foreach (var mapObject in mapObjects)
        {
            var wrapper = new SdMatedPartsWrapper(mapObject);
            wrapperCollection.Add(wrapper);
        }

        return wrapperCollection;
    }

    [CanBeNull]
    public IDataObject MatedComponent
    {
        get
        {
            // If the parent does not implement IDrawingObjectWithMatedEntry, entry is null and the
            // switch falls to default, returning null.
            var entry = (ParentObject as IDrawingObjectWithMatedEntry)?.GetMatedEntry();
            switch (entry)
            {
                // Cases are tested in order, so an entry implementing both interfaces becomes a
                // connection entry data object. Each read creates a new data object sharing this
                // object's helper.
                case IConnectionEntryDrawingObject conEntry:
                    return new SdConnectionEntryDataObject(conEntry, DataObjectHelper);
                case IModuleEntryDrawingObject modEntry:
                    return new SdModuleEntryDataObject(modEntry, DataObjectHelper);
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Built by the connection entry's static helper from a freshly fetched mated parts collection.
    /// </summary>
    public ViewModelWrapperCollection<SdMatedPinsWrapper> MatedPins =>
        SdConnectionEntryDataObject.GetMatedPins(this, GetMatedParts());

    public void MapPins(IDrawingObjectMatedPartMap currentPartMap, PinMappingType mappingType)
    {
        ParentObject?.MapPins(currentPartMap, mappingType);
    }

    /// <summary>
    /// Unlike the counts above, this defaults to true when there is no parent.
    /// </summary>
    public bool CanChangeIsSystem => ParentObject?.CanChangeIsSystem() ?? true;
    
    #region Constructors

    public SdModuleEntryDataObject()
    {
    }

    public SdModuleEntryDataObject(IModuleEntryDrawingObject parentObject, IDataObjectHelper DataObjectHelper) : base(
        parentObject, DataObjectHelper)
    {
    }

    /// <summary>
    /// Hides the base property and yields null when the base parent is not a module entry; the
    /// null-conditional calls above then do nothing, but the private getters below dereference it
    /// directly.
    /// </summary>
    protected new IModuleEntryDrawingObject ParentObject => base.ParentObject as IModuleEntryDrawingObject;

    #endregion

    /// <inheritdoc cref="IDataObject.ObjectId" />
    public override int ObjectId => 2;

    /// <summary>
    ///     Gets or sets the EntryType.
    /// </summary>
    public EntryType EntryType
    {
        get => GetEntryType();
        set => SetEntryType(value);
    }

    /// <summary>
    ///     Gets or sets the IsSystem.
    /// </summary>
    public bool IsSystem
    {
        get => GetIsSystem();
        set => SetIsSystem(value);
    }

    #region private methods

    #region EntryType

    /// <summary>
    ///     Gets the type of module entry
    /// </summary>
    private EntryType GetEntryType()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetEntryType();
    }

    /// <summary>
    ///     Sets the type of module entry
    /// </summary>
    private void SetEntryType(EntryType newValue)
    {
        // There is no equality check, so a change notification is raised even when the same value
        // is written again.
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetEntryType(val);
        }, newValue);

        OnPropertyChanged(nameof(EntryType));
    }

    #endregion

    #region IsSystem

    /// <summary>
    ///     Gets whether the module entry is a system entry
    /// </summary>
    private bool GetIsSystem()
    {
        // ReSharper disable once PossibleNullReferenceException
        return ParentObject.GetIsSystem();
    }

    /// <summary>
    ///     Sets whether the module entry is a system entry
    /// </summary>
    private void SetIsSystem(bool newValue)
    {
        CallDomainSetter(val =>
        {
            // ReSharper disable once PossibleNullReferenceException
            ParentObject.SetIsSystem(val);
        }, newValue);

        OnPropertyChanged(nameof(IsSystem));
    }

    #endregion

    #endregion
}
