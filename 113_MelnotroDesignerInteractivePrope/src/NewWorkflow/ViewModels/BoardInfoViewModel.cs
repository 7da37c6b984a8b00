/*
 * Shows board-level counts for a PCB board data object (components, layers, nets, primitives,
 * polygons, holes and DRC violations) and offers commands that open related panels, dialogs or
 * reports. The constructor wires six commands and starts an asynchronous count on the first data
 * object, and Update starts that count again. When a count finishes, a change notification for all
 * properties makes bindings re-read each string property, and each one formats one counter value
 * from the first object. Each command opens a timed analytics scope and then either posts a
 * command to the host client or calls the helper service.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Edp.Interfaces.DataHelpers;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class BoardInfoViewModel : PropertyViewModelBase<IPcbBoardPrimitiveCounterContainer>
{
    private readonly IAnalyticsService analyticsService;
    private readonly IPcbHelperService pcbHelperService;
    /// <summary>
    /// Supplies the CurrentScope that every command passes to its analytics scope.
    /// </summary>
    private readonly PcbPropertiesSharedData propertiesSharedData;

    public BoardInfoViewModel(IReadOnlyList<IPcbBoardPrimitiveCounterContainer> dataObjects,
        IAnalyticsService analyticsService,
        IPcbHelperService pcbHelperService,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.analyticsService = analyticsService;
        this.pcbHelperService = pcbHelperService;
        this.propertiesSharedData = propertiesSharedData;
        // Commands are created once here, and their properties are get-only, so bindings always
        // see the same instances.
        ComponentsDetailsCommand = new SimpleCommand(OnNavigateToComponents);
        LayersDetailsCommand = new SimpleCommand(OnNavigateToLayerStack);
        NetsDetailsCommand = new SimpleCommand(OnNavigateToNets);
        PolygonsDetailsCommand = new SimpleCommand(OnNavigateToPolygons);
        CounterDetailsCommand = new SimpleCommand(OnNavigateToPCBRulesAndViolations);
        ReportCommand = new SimpleCommand(OnCreateReports);

        // This call is not awaited, so the constructor returns before counting ends, and the
        // string properties show whatever the counter already holds until the change notification
        // arrives.
        CountPrimitivesAsync();
    }

    public override void Update()
    {
        CountPrimitivesAsync();
    }

    /// <summary>
    /// Neither caller awaits this method. Control resumes here only after the counter's own
    /// asynchronous count completes, so the refresh always follows a finished count.
    /// </summary>
    private async void CountPrimitivesAsync()
    {
        await FirstObjectUnchecked.PrimitiveCounter.CountPrimitivesAsync();

        // An empty property name tells WPF bindings that every property changed, so all the count
        // strings are read again in one step.
        OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// Yields both the labels and their current values so that a search can match either. Each
    /// label comes just before its values, and a few labels have no matching value string.
    /// </summary>
    protected override IEnumerable<string?> GetSearchableStrings()
    {
        yield return Resources.Components;
        yield return Resources.Total_;
        yield return Resources.Top_;
        yield return Resources.Nets;
        yield return Resources.UnroutedHidden_;
        yield return Resources.PrimitivesAndOthers;
        yield return Resources.Arcs_;
        yield return Resources.Fills_;
        yield return Resources.Pads_;
        yield return Resources.Strings_;
        yield return Resources.Tracks_;
        yield return Resources.Vias_;
        yield return Resources.Polygons_;
        yield return Resources.PadViaHoles_;

        yield return ComponentsTotalString;
        yield return ComponentsTopString;
        yield return NetsString;
        yield return NetsUnroutedHiddenString;
        yield return ArcsString;
        yield return FillsString;
        yield return PadsString;
        yield return StringsString;
        yield return TracksString;
        yield return ViasString;
        yield return PolygonsString;
        yield return PadViaHolesString;

        // For a 3D board object, the bottom-component, layer and DRC entries are left out of the
        // searchable text.
        if (!IsBoard3d)
        {
            yield return Resources.Bottom_;
            yield return ComponentsBottomString;
            yield return Resources.Layers;
            yield return LayersString;
            yield return Resources.Signal_;
            yield return LayersSignalString;
            yield return Resources.DrcViolations_;
            yield return DrcViolationsString;
        }
    }

    public override string PropAutomationId { get; } = "BoardInfo";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    /// <summary>
    /// An empty array means no other property must be refreshed when this one changes.
    /// </summary>
    public override Guid[] DependentPropertiesIds => [];

    /// <summary>
    /// This is a plain type test on the first data object, with no lookup of board state.
    /// </summary>
    public bool IsBoard3d => FirstObjectUnchecked is PcbBoard3DDataObject;

    public ICommand ComponentsDetailsCommand { get; }
    public ICommand LayersDetailsCommand { get; }
    public ICommand NetsDetailsCommand { get; }
    public ICommand PolygonsDetailsCommand { get; }
    public ICommand CounterDetailsCommand { get; }
    public ICommand ReportCommand { get; }

    /* components */
    public string ComponentsTotalString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Components.ToString());
    public string ComponentsTopString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.ComponentsTop.ToString());
    public string ComponentsBottomString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.ComponentsBottom.ToString());

    /* layers */
    public string LayersString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Layers.ToString());
    public string LayersSignalString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.LayersSignal.ToString());

    /* nets */
    public string NetsString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Nets.ToString());
    /// <summary>
    /// Combines two counters with a slash; for example, 3 unrouted nets and 5 hidden nets give
    /// "3/5".
    /// </summary>
    public string NetsUnroutedHiddenString => GetFromFirstObjectChecked(f => $"{f.PrimitiveCounter.NetsUnrouted}/{f.PrimitiveCounter.NetsHidden}");

    /* primitives */
    public string ArcsString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Arcs.ToString());
    public string FillsString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Fills.ToString());
    public string PadsString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Pads.ToString());
    public string StringsString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Strings.ToString());
    public string TracksString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Tracks.ToString());
    public string ViasString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Vias.ToString());

    /* others */
    public string PolygonsString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.Polygons.ToString());
    public string PadViaHolesString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.PadViaHoles.ToString());
    public string DrcViolationsString => GetFromFirstObjectChecked(f => f.PrimitiveCounter.DrcViolations.ToString());

    /// <summary>
    /// Builds a pipe-separated key=value string; for example, panelId "PCBNavigator" gives
    /// "ObjectKind=Panel|Action=Show|ID=PCBNavigator". It posts that string to the client's
    /// customize-resources command for the current view, and the router takes it by ref.
    /// </summary>
    private static void ShowPanel(string panelId)
    {
        string Parameters = $"ObjectKind=Panel|Action=Show|ID={panelId}";

        DXP.Utils.MessageRouterPostCommandToModule(
            "Client:CustomizeResources",
            ref Parameters,
            DXP.GlobalVars.Client.GetCurrentView()
        );
    }

    /// <summary>
    /// The using-scoped analytics measure covers the whole method and is tagged with the command
    /// property's name. After the navigator panel is shown, the method switches it to components
    /// mode only if the current view's document returns a view by that name that implements the
    /// navigator interface. If any link in the null-conditional chain is null, the panel stays open
    /// in its existing mode.
    /// </summary>
    private void OnNavigateToComponents()
    {
        using MeasureAnalyticsScope _ = new(analyticsService, propertiesSharedData.CurrentScope, nameof(ComponentsDetailsCommand));

        ShowPanel("PCBNavigator");

        if (DXP.GlobalVars.Client.GetCurrentView()?.GetOwnerDocument()?.GetViewByName("PCBNavigator") is IPCBNavigatorInterface navigator)
        {
            navigator.SetState_PanelMode(TPanelMode.ePanelModeComponents);
        }
    }

    /// <summary>
    /// Follows the same path as the components handler but selects nets mode. If the navigator view
    /// can't be found, only the panel is shown.
    /// </summary>
    private void OnNavigateToNets()
    {
        using MeasureAnalyticsScope _ = new(analyticsService, propertiesSharedData.CurrentScope, nameof(NetsDetailsCommand));

        ShowPanel("PCBNavigator");

        if (DXP.GlobalVars.Client.GetCurrentView()?.GetOwnerDocument()?.GetViewByName("PCBNavigator") is IPCBNavigatorInterface navigator)
        {
            navigator.SetState_PanelMode(TPanelMode.ePanelModeNets);
        }
    }

    /// <summary>
    /// Unlike the panel-based handlers, this one opens the layer stack manager through the helper
    /// service, with no router command.
    /// </summary>
    private void OnNavigateToLayerStack()
    {
        using MeasureAnalyticsScope _ = new(analyticsService, propertiesSharedData.CurrentScope, nameof(LayersDetailsCommand));

        pcbHelperService.OpenLayerStackManagerDialog();
    }

    private void OnNavigateToPolygons()
    {
        using MeasureAnalyticsScope _ = new(analyticsService, propertiesSharedData.CurrentScope, nameof(PolygonsDetailsCommand));

        const string CommandRunPolygonsManager = "PCB:RunPolygonManager";
        string parameters = "";

        // Runs the polygon manager through the message router against the current view, sending no
        // extra parameters.
        DXP.Utils.MessageRouterPostCommandToModule(
            CommandRunPolygonsManager,
            ref parameters,
            DXP.GlobalVars.Client.GetCurrentView()
        );
    }

    /// <summary>
    /// The counter details command leads to the rules and violations navigator panel, matching the
    /// DRC violation count shown by this view.
    /// </summary>
    private void OnNavigateToPCBRulesAndViolations()
    {
        using MeasureAnalyticsScope _ = new(analyticsService, propertiesSharedData.CurrentScope, nameof(CounterDetailsCommand));

        ShowPanel("PCBRulesAndViolationsNavigator");
    }

    private void OnCreateReports()
    {
        using MeasureAnalyticsScope _ = new(analyticsService, propertiesSharedData.CurrentScope, nameof(ReportCommand));

        const string CommandReportBoardSpecs = "PCB:ReportBoardSpecs";
        string parameters = "";

        // Asks the PCB module for its board specification report on the current view. This goes
        // through the same router path as the polygon manager command.
        DXP.Utils.MessageRouterPostCommandToModule(
            CommandReportBoardSpecs,
            ref parameters,
            DXP.GlobalVars.Client.GetCurrentView()
        );
    }
}
