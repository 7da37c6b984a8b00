/*
 * Edits the rotation of one or more PCB primitives as text within a location panel. The getter
 * formats the first object's rotation. The setter parses the text against every object's current
 * rotation and writes the results through the update strategy. It then raises change notifications
 * and LocationChanged so the owner can react.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Location;

internal class RotationViewModel : ViewModelBase<IPcbPrimitiveWithRotation>, ILocationItemViewModelBase
{
    private readonly SmartNumericDoubleConverter doubleConverter;
    private readonly IUpdateStrategy              updateStrategy;

    public RotationViewModel(LocationViewModel owner, IReadOnlyList<IPcbPrimitiveWithRotation> dataObjects,
        SmartNumericDoubleConverter doubleConverter, IUpdateStrategy updateStrategy)
        : base(dataObjects)
    {
        this.Owner           = owner;
        this.doubleConverter = doubleConverter;
        this.updateStrategy  = updateStrategy;
    }

    public bool RotationIsDefined => GetIsPropertyValueDefined(o => o.Rotation);

    public string RotationString
    {
        get => (string)doubleConverter.Convert(GetFromFirstObjectChecked(f => f.Rotation), null);
        set
        {
            // The converter builds a queue from each object's current rotation. The update below
            // dequeues one value per object, relying on the objects being visited in the same
            // order the values were read.
            if (!doubleConverter.TryConvertBack(value, GetDataObjectsValuesUnchecked(p => p.Rotation),
                out var valuesDouble, out var errorString))
            {
                throw new ValidationException(errorString);
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.Rotation = valuesDouble.Dequeue(),
                Owner.PropertyId, nameof(RotationString));

            OnPropertyChanged(nameof(RotationString));
            OnPropertyChanged(nameof(RotationIsDefined));
            LocationChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.Rotation;
        yield return RotationString;
    }

    public LocationViewModel Owner { get; }

    /// <summary>
    /// Treated as locked when the owner's lock state is not defined or when it is locked.
    /// </summary>
    public bool IsLocked => !Owner.IsLockedDefined || Owner.IsLocked;

    public event EventHandler? LocationChanged;

    /// <summary>
    /// An empty property name tells WPF that every property changed, refreshing all bindings.
    /// </summary>
    public void Update()
    {
        OnPropertyChanged(string.Empty);
    }
}
