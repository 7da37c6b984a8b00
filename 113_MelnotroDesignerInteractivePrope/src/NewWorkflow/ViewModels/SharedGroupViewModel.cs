/*
 * Shows the shared group of PCB primitives, with the parent designator, the component
 * primitive-lock state and a command that navigates to the group's source. The panel is visible
 * only while PcbHelper.IsCustomMaskInEditMode holds for the value read through
 * GetFromFirstObjectChecked. The navigation service is set in the constructor and used only by the
 * navigation command. SharedGroupName is built from ParentDesignator, so its fallback also reaches
 * the group description.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Basic;
using Melnotro.Controls.Wpf;
using System.Linq;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class SharedGroupViewModel : PropertyViewModelBase<PcbPrimitiveDataObject>
{
    private readonly INavigationPcbService navigationPcbService;
    private ICommand? navigateToSharedGroupCommand;

    public SharedGroupViewModel(IReadOnlyList<PcbPrimitiveDataObject> dataObjects, INavigationPcbService navigationPcbService, PcbPropertiesSharedData sharedData)
        : base(dataObjects)
    {
        this.navigationPcbService = navigationPcbService;
    }

    public override string PropAutomationId => "SharedGroup";

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    #region UpdateMethods

    public override void Update()
    {
        // An empty name raises a change for every property, so the designator, group name and lock
        // state are all read again.
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.SharedGroupPanel_CaptionText;
        // Searching by the group description lets a user find this panel by the group's text, not
        // only by its caption.
        yield return SharedGroupName;
    }

    #endregion UpdateMethods

    protected override bool IsVisibleOverride()
    {
        return GetFromFirstObjectChecked(f => PcbHelper.IsCustomMaskInEditMode(f.WrappedPcbObject, out _));
    }

    public string ParentDesignator
    {
        get
        {
            // If GetIsPropertyValueDefined fails for the designator, the text "N/A" is returned.
            // Otherwise the first checked object's designator is returned, which is null when
            // there are no checked objects.
            if (GetIsPropertyValueDefined(primitive => primitive.ParentDesignator))
                return DataObjectsChecked?.FirstOrDefault()?.ParentDesignator;
            else
                return "N/A";
        }
    }

    /// <summary>
    /// An "N/A" designator from ParentDesignator is passed on to the description helper.
    /// </summary>
    public string SharedGroupName => PcbHelper.Pad.GetSharedGroupDescription(DataObjectsChecked?.FirstOrDefault()?.SharedGroup, ParentDesignator);

    public bool IsLockPrimitive
    {
        get
        {
            // Returns true only if component primitive locking is on, at least one object has a
            // non-empty parent designator, and at least one object's component reports its
            // primitives as locked. Otherwise it returns false.
            if (PcbHelper.IsComponentLockPrimitives())
            {
                var dataObjects = DataObjectsChecked;
                if (dataObjects != null && dataObjects.Any(pcbPadDataObject => !string.IsNullOrEmpty(pcbPadDataObject.ParentDesignator)))
                {
                    return DataObjectsChecked.Any(padDataObject => padDataObject.WrappedPcbObject?.GetState_Component()?.GetState_PrimitiveLock() == true);
                }
            }

            return false;
        }
    }

    /// <summary>
    /// The command is created on first access and reused after that.
    /// </summary>
    public ICommand NavigateToSharedGroupCommand => navigateToSharedGroupCommand ??= new SimpleCommand(NavigateToSharedGroup);

    private void NavigateToSharedGroup()
    {
        // All objects are passed, unchecked, to the navigation service.
        navigationPcbService.NavigateToSourceOfGroup(DataObjectsUnchecked);
    }
}
