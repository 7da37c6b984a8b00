/*
 * Controls which polygon pour settings a property grid shows and lets the user edit, based on the
 * current FillMode value. Both query methods read FillMode from the view model on each call, so no
 * state is kept. UpdateDependentProperties asks the base class to re-query them after FillMode
 * changes, and SetInitialState runs that same refresh once so the grid starts consistent.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;

public class PcbPolygonPourBehavior(BaseViewModel viewModel) : BaseBehavior(viewModel)
{
  public override bool GetPropertyEnabled(string propertyName)
  {
    // A missing FillMode property gives null, which leaves every field enabled. Otherwise Solid
    // disables all three fields, None enables only TrackWidth, and Hatched enables all three.
    return propertyName switch
    {
      "TrackWidth" => GetPolygonPourFillMode() is null or PolygonPourFillMode.Hatched or PolygonPourFillMode.None,
      "Grid" => GetPolygonPourFillMode() is null or PolygonPourFillMode.Hatched,
      "HatchingStyle" => GetPolygonPourFillMode() is null or PolygonPourFillMode.Hatched,
      _ => true
    };
  }

  /// <summary>
  /// Returns null only when the view model has no FillMode property; an existing property's value
  /// is cast straight to the enum.
  /// </summary>
  private PolygonPourFillMode? GetPolygonPourFillMode()
  {
    var property = ViewModel.GetPropertyByName("FillMode");

    if (property != null)
    {
      return (PolygonPourFillMode)property.Value;
    }

    return null;
  }

  private bool GetFillModePropertyDefined()
  {
    var property = ViewModel.GetPropertyByName("FillMode");

    return property != null && property.ValueDefined;
  }

  public override bool GetPropertyVisible(string propertyName)
  {
    var isVisible = true;
    var fillModePropertyDefined = GetFillModePropertyDefined();

    switch (propertyName)
    {
      case "PolygonSettingsSolid":
        // When the base reports the group as searchable, its search result is applied first, and a
        // hidden result ends the check before FillMode is read.
        if (IsSearchableProperty(propertyName))
        {
          isVisible &= IsVisibleProperty(propertyName);
          if (!isVisible) break;
        }

        // Without a FillMode property the group keeps its current result. With one, the group
        // shows only when FillMode is defined and equals that group's mode, so an undefined
        // FillMode hides all three groups.
        if (GetPolygonPourFillMode() is { } solidFillMode)
        {
          isVisible &= fillModePropertyDefined && solidFillMode == PolygonPourFillMode.Solid;
        }
        break;

      case "PolygonSettingsHatched":
        if (IsSearchableProperty(propertyName))
        {
          isVisible &= IsVisibleProperty(propertyName);
          if (!isVisible) break;
        }

        if (GetPolygonPourFillMode() is { } hatchedFillMode)
        {
          isVisible &= fillModePropertyDefined && hatchedFillMode == PolygonPourFillMode.Hatched;
        }
        break;

      case "PolygonSettingsOutlined":
        if (IsSearchableProperty(propertyName))
        {
          isVisible &= IsVisibleProperty(propertyName);
          if (!isVisible) break;
        }

        if (GetPolygonPourFillMode() is { } outlineFillMode)
        {
          isVisible &= fillModePropertyDefined && outlineFillMode == PolygonPourFillMode.None;
        }
        break;
    }

    return isVisible;
  }

  public override void UpdateDependentProperties(string propertyName)
  {
    if (propertyName == "FillMode")
    {
      UpdatePropertyVisible("PolygonSettingsSolid");
      UpdatePropertyVisible("PolygonSettingsHatched");
      UpdatePropertyVisible("PolygonSettingsOutlined");
      UpdatePropertyEnabled("TrackWidth");
      UpdatePropertyEnabled("HatchingStyle");
      UpdatePropertyEnabled("Grid");
    }
  }

  public override void SetInitialState()
  {
    UpdateDependentProperties("FillMode");
  }
}
