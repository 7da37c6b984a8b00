/*
 * Decides which fields of a 3D body are enabled and visible in the properties panel, driven mainly
 * by the ModelType and ModelSource values read from the view model. The IsLockPrimitive flag gates
 * editing: while it is set, or cannot be read, every field except SnapPoints is disabled.
 * GetPropertyVisible maps each field to the model types, and for file fields the model sources, it
 * belongs to, using GetModelType and GetModelSource. UpdateDependentProperties, SetInitialState
 * and ViewModelPropertyChanged re-query the affected fields whenever one of these driving values
 * changes.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

/// <summary>
///     Behavior logic for Pcb3DBodyViewModel in the InteractiveProperties panel.
/// </summary>
public class Pcb3DBodyBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
    public override bool GetPropertyEnabled(string propertyName)
    {
        // The lock check comes first, so a locked body disables OverrideColor too, whatever its
        // model type.
        if (CheckLockPrimitiveProperty(propertyName)) { return false; }

        bool enabled = true;
        // OverrideColor is editable only for a generic model; if ModelType cannot be read, the
        // field stays enabled.
        if (propertyName == "OverrideColor")
        {
            T3DModelType? modelType = GetModelType();
            if (modelType.HasValue) enabled = enabled && (modelType == T3DModelType.eGenericModel);
        }
        return enabled;
    }

    private bool CheckLockPrimitiveProperty(string propertyName)
    {
        // A null view model or a missing IsLockPrimitive property falls back to true through the
        // null-coalescing default, so unknown lock state counts as locked.
        if ((bool)(ViewModel?.GetPropertyByName("IsLockPrimitive")?.Value ?? true)
            && !(propertyName == "SnapPoints"))
        {
            return true;
        }

        return false;
    }

    public override bool GetPropertyVisible(string propertyName)
    {
        bool visible = true;
        switch (propertyName)
        {
            // Shown only for a generic model. A missing ModelType hides it, because null never
            // equals eGenericModel. A missing ModelSource leaves it visible; otherwise the source
            // must be an external file or eEmbolded.
            case "ModelFileName":
                visible = visible && (GetModelType() == T3DModelType.eGenericModel);
                if (!visible) break;
                var source = GetModelSource();
                if (!source.HasValue) break;
                visible = visible && ((source == TModelSource.eExternalFile) || (source == TModelSource.eEmbolded));
                break;
            // Unlike ModelFileName, a missing ModelSource hides these commands, because null fails
            // the equality test against eExternalFile.
            case "SelectModelFileCommand":
            case "UpdateModelFromDiskCommand":
                visible = visible && (GetModelType() == T3DModelType.eGenericModel);
                if (!visible) break;
                visible = visible && (GetModelSource() == TModelSource.eExternalFile);
                break;

            case "OpenModelFileCommand":
                visible = visible && (GetModelType() == T3DModelType.eGenericModel);
                if (!visible) break;
                visible = visible && (GetModelSource() == TModelSource.eEmbolded);
                break;

            case "IsVisibleVaultSource":
                visible = visible && (GetModelType() == T3DModelType.eGenericModel);
                if (!visible) break;
                visible = visible && (GetModelSource() == TModelSource.eVaultSource);
                break;

            case "RotationX":
            case "RotationY":
            case "RotationZ":
                // Fields that take part in searching are first passed through the base
                // IsVisibleProperty filter; a field already hidden there stays hidden regardless
                // of model type.
                if (IsSearchableProperty(propertyName))
                {
                    visible &= IsVisibleProperty(propertyName);
                    if (!visible) break;
                }

                // Rotation applies only to generic models and cylinders; any other type, or an
                // unreadable ModelType (null), returns false directly.
                T3DModelType? modelRotationType = GetModelType();
                if (modelRotationType == T3DModelType.eGenericModel) break;
                if (modelRotationType == T3DModelType.eCylinder) break;
                return false;

            case "ModelSource":
                if (IsSearchableProperty(propertyName))
                {
                    visible &= IsVisibleProperty(propertyName);
                    if (!visible) break;
                }

                // Unlike the cases below, a missing ModelType hides ModelSource, since null is not
                // eGenericModel.
                visible = visible && (GetModelType() == T3DModelType.eGenericModel);
                break;

            case "OverallHeight":
            case "Texture":
            case "TextureSizeX":
            case "TextureCenterX":
            case "TextureRotation":
                if (IsSearchableProperty(propertyName))
                {
                    visible &= IsVisibleProperty(propertyName);
                    if (!visible) break;
                }

                // If the type is unknown these extrusion fields stay visible; otherwise they need
                // eExtruded, so for example a sphere hides Texture.
                T3DModelType? modelExtrudedType = GetModelType();
                if (!modelExtrudedType.HasValue) break;
                visible = visible && (modelExtrudedType == T3DModelType.eExtruded);
                break;

            case "IsVisibleGeneric3DModel":
                if (IsSearchableProperty(propertyName))
                {
                    visible &= IsVisibleProperty(propertyName);
                    if (!visible) break;
                }

                T3DModelType? modelGenericType = GetModelType();
                if (!modelGenericType.HasValue) break;
                visible = visible && (modelGenericType == T3DModelType.eGenericModel);
                break;

            case "IsVisibleCylinder":
                if (IsSearchableProperty(propertyName))
                {
                    visible &= IsVisibleProperty(propertyName);
                    if (!visible) break;
                }

                T3DModelType? modelCylinderType = GetModelType();
                if (!modelCylinderType.HasValue) break;
                visible = visible && (modelCylinderType == T3DModelType.eCylinder);
                break;

            case "IsVisibleSphere":
                if (IsSearchableProperty(propertyName))
                {
                    visible &= IsVisibleProperty(propertyName);
                    if (!visible) break;
                }

                // As with the cylinder and generic cases, an unknown type keeps the sphere group
                // visible.
                T3DModelType? modelSphereType = GetModelType();
                if (modelSphereType.HasValue) visible = visible && (modelSphereType == T3DModelType.eSphere);
                break;
        }
        // Any field not named in the switch is always visible.
        return visible;
    }

    /// <summary>
    /// The property Value is unboxed straight to the enum; the method returns null only when the
    /// view model has no ModelSource property.
    /// </summary>
    private TModelSource? GetModelSource()
    {
        var modelSource = ViewModel.GetPropertyByName("ModelSource");
        if (modelSource != null) return (TModelSource)modelSource.Value;
        return null;
    }

    private T3DModelType? GetModelType()
    {
        var modelType = ViewModel.GetPropertyByName("ModelType");
        if (modelType != null) return (T3DModelType)modelType.Value;
        return null;
    }

    /// <summary>
    /// Each case lists the fields whose GetPropertyEnabled or GetPropertyVisible result reads the
    /// changed property, so they get re-evaluated.
    /// </summary>
    public override void UpdateDependentProperties(string propertyName)
    {
        switch (propertyName)
        {
            // The lock check in GetPropertyEnabled affects every field, so unlocking or locking
            // must refresh the enabled state of all editable fields, SnapPoints included.
            case "IsLockPrimitive":
                UpdatePropertyEnabled("X");
                UpdatePropertyEnabled("Y");
                UpdatePropertyEnabled("Locked");
                UpdatePropertyEnabled("Identifier");
                UpdatePropertyEnabled("BoardSide");
                UpdatePropertyEnabled("Layer");
                UpdatePropertyEnabled("ModelType");
                UpdatePropertyEnabled("RotationX");
                UpdatePropertyEnabled("RotationY");
                UpdatePropertyEnabled("RotationZ");
                UpdatePropertyEnabled("ModelStandoffHeight");
                UpdatePropertyEnabled("ModelSource");
                UpdatePropertyEnabled("IsVisibleVaultSource");
                UpdatePropertyEnabled("ModelFileName");
                UpdatePropertyEnabled("SelectModelFileCommand");
                UpdatePropertyEnabled("OpenModelFileCommand");
                UpdatePropertyEnabled("UpdateModelFromDiskCommand");
                UpdatePropertyEnabled("OverallHeight");
                UpdatePropertyEnabled("StandoffHeight");
                UpdatePropertyEnabled("Texture");
                UpdatePropertyEnabled("TextureCenterX");
                UpdatePropertyEnabled("TextureCenterY");
                UpdatePropertyEnabled("TextureSizeX");
                UpdatePropertyEnabled("TextureSizeY");
                UpdatePropertyEnabled("TextureRotation");
                UpdatePropertyEnabled("CylinderHeight");
                UpdatePropertyEnabled("CylinderRadius");
                UpdatePropertyEnabled("SphereRadius");
                UpdatePropertyEnabled("ModelStandoffHeight");
                UpdatePropertyEnabled("OverrideColor");
                UpdatePropertyEnabled("BodyColor3D");
                UpdatePropertyEnabled("BodyOpacity3D");
                UpdatePropertyEnabled("SnapPoints");
                break;

            case "ModelSource":
                UpdatePropertyVisible("UpdateModelFromDiskCommand");
                UpdatePropertyVisible("ModelFileName");
                UpdatePropertyVisible("SelectModelFileCommand");
                UpdatePropertyVisible("OpenModelFileCommand");
                UpdatePropertyVisible("IsVisibleVaultSource");
                break;

            // ModelType feeds both the OverrideColor enabled rule and the generic-model test in
            // the file and source visibility rules.
            case "ModelType":
                UpdatePropertyEnabled("OverrideColor");
                UpdatePropertyVisible("UpdateModelFromDiskCommand");
                UpdatePropertyVisible("ModelFileName");
                UpdatePropertyVisible("SelectModelFileCommand");
                UpdatePropertyVisible("OpenModelFileCommand");
                UpdatePropertyVisible("IsVisibleVaultSource");
                break;
        }
    }

    /// <summary>
    /// Runs every type-dependent visibility rule once, then reuses the IsLockPrimitive and
    /// ModelSource update lists to set initial enabled state and source-dependent visibility.
    /// </summary>
    public override void SetInitialState()
    {
        UpdatePropertyVisible("IsVisibleGeneric3DModel");
        UpdatePropertyVisible("RotationX");
        UpdatePropertyVisible("RotationY");
        UpdatePropertyVisible("RotationZ");
        UpdatePropertyVisible("ModelSource");
        UpdatePropertyVisible("OverallHeight");
        UpdatePropertyVisible("Texture");
        UpdatePropertyVisible("TextureSizeX");
        UpdatePropertyVisible("TextureCenterX");
        UpdatePropertyVisible("TextureRotation");
        UpdatePropertyVisible("IsVisibleCylinder");
        UpdatePropertyVisible("IsVisibleSphere");
        UpdateDependentProperties("IsLockPrimitive");
        UpdateDependentProperties("ModelSource");
    }

    public override void ViewModelPropertyChanged(string propertyName)
    {
        switch (propertyName)
        {
            case "ModelType":
                UpdatePropertyVisible("IsVisibleGeneric3DModel");
                UpdatePropertyVisible("RotationX");
                UpdatePropertyVisible("RotationY");
                UpdatePropertyVisible("RotationZ");
                UpdatePropertyVisible("ModelSource");
                UpdatePropertyVisible("OverallHeight");
                UpdatePropertyVisible("Texture");
                UpdatePropertyVisible("TextureSizeX");
                UpdatePropertyVisible("TextureCenterX");
                UpdatePropertyVisible("TextureRotation");
                UpdatePropertyVisible("IsVisibleCylinder");
                UpdatePropertyVisible("IsVisibleSphere");
                // The cylinder and sphere size values are re-announced so bindings re-read them
                // after the shape changes.
                ViewModel.EmitPropertyChangedEvent("CylinderRadius");
                ViewModel.EmitPropertyChangedEvent("CylinderHeight");
                ViewModel.EmitPropertyChangedEvent("SphereRadius");
                break;
            case "IsLockPrimitive":
                UpdateDependentProperties("IsLockPrimitive");
                break;
        }
    }
}
