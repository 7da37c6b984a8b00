using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.SD.Views.Behaviors;

/// <summary>
/// Controls the visibility and enabled state of view model properties through companion properties
/// named "Is{Name}Visible" and "Is{Name}Enabled".
/// </summary>
/// <remarks>When a companion property exists, its value decides the state of the property it belongs to;
/// otherwise the base behavior decides. Whenever a view model property changes, the states of all properties
/// that have companions are updated and the view is refreshed.</remarks>
public class IsVisibleEnableBehavior :
    BaseBehavior
{
    private readonly IViewModelPropertyCollection propertyCollection;

    /// <summary>
    /// Initializes a new instance of the IsVisibleEnableBehavior class.
    /// </summary>
    /// <param name="viewModel">The view model this behavior works on</param>
    /// <remarks>
    /// The property list of the view model is used to look up the companion properties.
    /// </remarks>
    public IsVisibleEnableBehavior(BaseViewModel viewModel) :
        base(viewModel)
    {
        this.propertyCollection = viewModel.GetPropertyList();
    }

    /// <summary>
    /// Determines whether a specified property should be visible.
    /// </summary>
    /// <param name="propertyName">The name of the property to check for visibility.</param>
    /// <returns>True if the property is determined to be visible; false otherwise.</returns>
    /// <remarks>
    /// The value of the "Is{Name}Visible" property is used when it exists; otherwise the base behavior decides.
    /// </remarks>
    public override bool GetPropertyVisible(string propertyName)
    {
        return GetProperty(propertyName, GetIsVisiblePropertyName, base.GetPropertyVisible);
    }

    /// <summary>
    /// Determines whether a specified property is enabled.
    /// </summary>
    /// <param name="propertyName">The name of the property to check for enabled state.</param>
    /// <returns>True if the property is determined to be enabled; false otherwise.</returns>
    /// <remarks>
    /// The value of the "Is{Name}Enabled" property is used when it exists; otherwise the base behavior decides.
    /// </remarks>
    public override bool GetPropertyEnabled(string propertyName)
    {
        return GetProperty(propertyName, GetIsEnabledPropertyName, base.GetPropertyEnabled);
    }

    /// <inheritdoc />
    public override void ViewModelPropertyChanged(string propertyName)
    {
        var updated = false;

        // Every property is checked, not only the changed one, because any change may alter a
        // companion's value. The flag is set whenever a companion exists, even if its value is
        // unchanged, so once any companion exists every change refreshes the view.
        foreach (var _ in propertyCollection)
        {
            // The non-short-circuit |= makes sure every property's state is updated, even after an
            // earlier one set the flag.
            updated |= HasUpdatedPropertyStates(_.Name);
        }

        if (updated)
            ViewModel.RefreshView();

        // The base handling runs only after the companion states are updated and the view is
        // refreshed.
        base.ViewModelPropertyChanged(propertyName);
    }

    private bool HasUpdatedPropertyStates(string propertyName)
    {
        var updated = false;

        if (HasProperty(propertyName, GetIsVisiblePropertyName))
        {
            UpdatePropertyVisible(propertyName);
            updated = true;
        }

        if (HasProperty(propertyName, GetIsEnabledPropertyName))
        {
            UpdatePropertyEnabled(propertyName);
            updated = true;
        }

        return  updated;
    }

    private T GetProperty<T>(string propertyName, Func<string, string> propertyNameConverter, Func<string, T> defaultValue)
    {
        if (propertyCollection.TryGetViewModelProperty(propertyNameConverter(propertyName), out var isVisibleProperty))
        {
            // The value is unboxed to T, so a companion whose value is null or of another type
            // throws instead of falling back to the default.
            return (T)(object)isVisibleProperty.Value;
        }

        return defaultValue(propertyName);
    }

    private bool HasProperty(string propertyName, Func<string, string> propertyNameConverter)
    {
        if (propertyCollection.TryGetViewModelProperty(propertyNameConverter(propertyName), out _))
        {
            // Only the presence of the companion counts here; its value is read later when the
            // state is updated.
            return true;  // just look for any property
        }

        return false;
    }

    /// <summary>
    /// For example, "Width" gives "IsWidthEnabled".
    /// </summary>
    private string GetIsEnabledPropertyName(string propertyName)
        => $"Is{propertyName}Enabled";

    /// <summary>
    /// For example, "Width" gives "IsWidthVisible".
    /// </summary>
    private string GetIsVisiblePropertyName(string propertyName)
        => $"Is{propertyName}Visible";   
}
