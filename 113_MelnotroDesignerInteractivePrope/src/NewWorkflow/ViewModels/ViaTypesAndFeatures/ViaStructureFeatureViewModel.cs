/*
 * Drives one row of a via-structure feature table, such as tenting or filling, for a set of
 * selected vias. Getters read the feature's side, material and edit rights through the base
 * first-object helpers. Setters skip unchanged or non-editable values, apply the change to every
 * data object through the update strategy, and then fire the dependent-properties event and change
 * notifications. Whether the side can be both sides comes from the owner's via structure type.
 * Which cell is selected is tracked here and reported to listeners.
 */
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;
using System;
using System.Collections.Generic;
using PCB = Melnotro.Designer.InteractiveProperties.Providers.PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaTypesAndFeatures;

internal class ViaStructureFeatureViewModel : ViewModelBase<Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PcbViaDataObject>
{
    private readonly IUpdateStrategy updateStrategy;
    private FeatureCellSelection featureCellSelection;

    public event InvokeNotifyDependentPropertiesHandler? InvokeNotifyDependentProperties;
    public event InvokeNotifySelectionChangedHandler? InvokeNotifySelectionChanged;

    public ViaStructureFeatureViewModel(IReadOnlyList<Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PcbViaDataObject> dataObjects, TViaStructureFeatureType featureType, ViaTypesAndFeaturesViewModel owner, IUpdateStrategy updateStrategy)
        : base(dataObjects)
    {
        FeatureType = featureType;
        Owner = owner;
        this.updateStrategy = updateStrategy;
        // GetName throws NotImplementedException for any feature type outside its five cases, so
        // construction fails for such a type.
        Name = GetName(featureType);
    }

    public void Update() => OnPropertyChanged(string.Empty);

    public ViaTypesAndFeaturesViewModel Owner { get; }

    public string Name { get; }

    public FeatureCellSelection FeatureCellSelection
    {
        get => featureCellSelection;
        // The four selection flags all come from this one value, so each is raised again together
        // with it. Listeners hear of the change only when a cell becomes selected; clearing to
        // None raises no event.
        set => SetAndRun(ref featureCellSelection, value, () =>
        {
            RaisePropertyChanged(nameof(IsSelected));
            RaisePropertyChanged(nameof(IsTypeSelected));
            RaisePropertyChanged(nameof(IsSideSelected));
            RaisePropertyChanged(nameof(IsMaterialSelected));

            if (value != FeatureCellSelection.None)
                InvokeNotifySelectionChanged?.Invoke(this);
        });
    }

    public TViaStructureFeatureType FeatureType { get; }

    public bool CanEditFeature => GetFromFirstObjectChecked(f => f.CanEditFeature(FeatureType));

    public bool CanEditMaterial => GetFromFirstObjectChecked(f => f.CanEditMaterial(FeatureType));

    public bool CanEditSide => GetFromFirstObjectChecked(f => f.CanEditSide(FeatureType));

    public bool IsAllSides => GetIsAllSides();


    public bool IsSelected => FeatureCellSelection != FeatureCellSelection.None;

    public bool IsTypeSelected => FeatureCellSelection == FeatureCellSelection.FeatureType;

    public bool IsSideSelected => FeatureCellSelection == FeatureCellSelection.FeatureSide;

    public bool IsMaterialSelected => FeatureCellSelection == FeatureCellSelection.FeatureMaterial;

    public IEnumerable<string> GetSearchableString()
    {
        yield return Name;

        // The "both" label counts only when the structure allows all sides. A null side matches
        // none of the three branches, so only the name and the material are yielded.
        if (FeatureSide == TViaStructureFeatureSide.Both && CanEditFeature && IsAllSides)
            yield return Properties.Resources.ViaFeature_Both;

        if (FeatureSide == TViaStructureFeatureSide.Top && CanEditFeature)
            yield return Properties.Resources.ViaFeature_Top;

        if (FeatureSide == TViaStructureFeatureSide.Bottom && CanEditFeature)
            yield return Properties.Resources.ViaFeature_Bottom;

        if (!string.IsNullOrEmpty(Material))
            yield return Material;
    }

    /// <summary>
    /// Tented, tented-covered, tented-capped and blind structures never allow all sides. Buried
    /// allows them for every feature except covering. Any other type allows them. Example: buried
    /// with filling gives true, and buried with covering gives false.
    /// </summary>
    private bool GetIsAllSides() => Owner.ViaStructureType switch
    {
        TViaStructureType.Tented => false,
        TViaStructureType.TentedCovered => false,
        TViaStructureType.TentedCapped => false,
        TViaStructureType.Blind => false,
        TViaStructureType.Buried => FeatureType is not (TViaStructureFeatureType.Covering),
        _ => true,
    };

    public TViaStructureFeatureSide? FeatureSide
    {
        get => GetFromFirstObjectChecked(f => f.GetPcbViaStructureFeatureByType(FeatureType).GetState_Side());
        set
        {
            // The comparison uses only the first object's current side. If it already equals the
            // new value, nothing is written, even for a mixed selection.
            if (!CanEditSide || !CanEditFeature || FirstObjectUnchecked.GetPcbViaStructureFeatureByType(FeatureType).GetState_Side() == value)
                return;

            // The update is recorded under the owner's property ID, because this row has no ID of
            // its own.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => SetFeatureSide(value, p), Owner.PropertyId);

            InvokeNotifyDependentProperties?.Invoke();
            RaisePropertyChanged(nameof(FeatureSide));
            // IsAllSides is raised again alongside the side so that the views bound to it refresh
            // with the new side.
            RaisePropertyChanged(nameof(IsAllSides));
        }
    }

    public void SetFeatureSide(TViaStructureFeatureSide? value, PCB.DataModel.PcbViaDataObject dataObject)
    {
        // A null side is stored as both sides.
        dataObject.ChangeFeatureSide(value ?? TViaStructureFeatureSide.Both);

        // The tenting flags are synced only for the tenting feature, or for covering when the
        // owner's via type is tented-covered.
        if ((FeatureType is not TViaStructureFeatureType.Tenting) && (FeatureType is not TViaStructureFeatureType.Covering || Owner.ViaStructureType != TViaStructureType.TentedCovered))
            return;

        // The switch reads the FeatureSide property, not value. Example: top sets IsTentingTop
        // true and IsTentingBottom false. A null side reaches the default branch and throws.
        switch (FeatureSide)
        {
            case TViaStructureFeatureSide.Top:
                dataObject.IsTentingTop = true;
                dataObject.IsTentingBottom = false;
                break;
            case TViaStructureFeatureSide.Bottom:
                dataObject.IsTentingTop = false;
                dataObject.IsTentingBottom = true;
                break;
            case TViaStructureFeatureSide.Both:
                dataObject.IsTentingTop = true;
                dataObject.IsTentingBottom = true;
                break;
            default:
                throw new NotImplementedException();
        }
    }

    public string? Material
    {
        get => GetFromFirstObjectChecked(f => f.GetPcbViaStructureFeatureByType(FeatureType).GetState_Material());
        set
        {
            // Same guard as the side setter: both edit rights are needed, and the new value must
            // differ from the first object's current material.
            if (!CanEditMaterial || !CanEditFeature || FirstObjectUnchecked.GetPcbViaStructureFeatureByType(FeatureType).GetState_Material() == value)
                return;

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => SetMaterial(value, p), Owner.PropertyId);

            InvokeNotifyDependentProperties?.Invoke();
            RaisePropertyChanged(nameof(Material));
        }
    }

    /// <summary>
    /// The material is changed on the given object for this row's feature type only.
    /// </summary>
    public void SetMaterial(string? value, PCB.DataModel.PcbViaDataObject dataObject) => dataObject.ChangeFeatureMaterial(FeatureType, value);

    public void ReleaseModel() => ReleaseDataObjectsBase();

    private string GetName(TViaStructureFeatureType? viaStructureFeatureType) => viaStructureFeatureType switch
    {
        TViaStructureFeatureType.Tenting => Properties.Resources.ViaFeature_Tenting,
        TViaStructureFeatureType.Covering => Properties.Resources.ViaFeature_Covering,
        TViaStructureFeatureType.Plugging => Properties.Resources.ViaFeature_Plugging,
        TViaStructureFeatureType.Filling => Properties.Resources.ViaFeature_Filling,
        TViaStructureFeatureType.Capping => Properties.Resources.ViaFeature_Capping,
        _ => throw new NotImplementedException()
    };

    public delegate void InvokeNotifyDependentPropertiesHandler();

    public delegate void InvokeNotifySelectionChangedHandler(object sender);
}
