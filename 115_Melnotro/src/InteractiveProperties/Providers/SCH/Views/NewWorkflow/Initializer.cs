/*
 * Fills the shared DataStorage singleton with everything the property panel needs for the SCH and
 * SCHLIB document kinds, and does so once per process. InitializeDataStorage runs three steps in
 * order. RegisterDocuments adds the two document kinds with their selection-filter and shared-data
 * factories. RegisterViewModels pairs 16 view-model types with their views and with PrVmFactorySch
 * factories that capture the injected services. RegisterDataObjects then adds 44 data-object types
 * keyed by GUID, each with a lazy sequence of PropertyUsage entries built by the Create helpers,
 * and every view-model type those helpers name is among the 16 registered.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;
using InteractiveProperties.Providers.SCH.Views.NewWorkflow.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.Interfaces.DataHelpers;
using Autofac;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using SCH;
using InteractiveProperties.Sch.Views.NewWorkflow.Data;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
using VaultSourceViewModel = InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels.VaultSourceViewModel;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow;

/// <summary>
/// The primary-constructor parameters are captured by the factory lambdas in RegisterViewModels, so
/// they live as long as those factories stay registered. colorService reaches only the health
/// indicator. vaultHelperService reaches the vault source and health indicator view models.
/// navigationSchService reaches the designator, parameters and file name view models.
/// </summary>
internal class Initializer(
    IColorService colorService,
    INavigationSchService navigationSchService,
    IVaultHelperService vaultHelperService
    )
{
    /// <summary>
    /// Static, so one flag guards every Initializer instance. Once any instance has finished, later
    /// instances return at once, and the registered factories keep using the services captured by
    /// the instance that ran first.
    /// </summary>
    private static bool isInitialized;

    /// <summary>
    /// Registers document kinds, then view models, then data objects into DataStorage.Instance. Any
    /// call after one that has completed returns without touching storage.
    /// </summary>
    public void InitializeDataStorage()
    {
        if (isInitialized)
        {
            return;
        }

        var stopwatch = new Stopwatch();
        // Every Register step below receives this same singleton instance, and so does
        // CommonInitializer.InitCommonProperties at the end of RegisterViewModels.
        var propertyDataStorage = DataStorage.Instance;

        // With this order, the view-model types are registered before the data objects whose
        // PropertyUsage lists refer to them by Type.
        RegisterDocuments(propertyDataStorage);
        RegisterViewModels(propertyDataStorage);
        RegisterDataObjects(propertyDataStorage);

        stopwatch.Stop();

        // Set only after all three steps return. If one of them throws, the flag stays false and
        // the next call repeats every step from the start, including registrations that had
        // already succeeded.
        isInitialized = true;
    }

    /// <summary>
    /// Registers SCH and SCHLIB as two document kinds that differ only in their kind string. Both
    /// receive the same ResourceDictionary instance and the same SchExternalObjectSupportInfo
    /// instance.
    /// </summary>
    private void RegisterDocuments(DataStorage propertyDataStorage)
    {
        // This one empty dictionary is shared by both DocumentKindData entries, so anything added
        // to it later is seen under both kinds.
        var resourceDictionary = new ResourceDictionary();
        var dataDocumentKindSupportInfo = new SchExternalObjectSupportInfo();

        // The shared-data lambda builds a new SchPropertiesSharedData tagged "SCH" each time it is
        // invoked. No shared-data object exists at registration time.
        propertyDataStorage.RegisterDocumentKindData(
            new DocumentKindData(
                "SCH",
                GetSelectionFilterSch,
                () => new SchPropertiesSharedData("SCH"),
                resourceDictionary,
                dataDocumentKindSupportInfo));

        // Same as the SCH entry, but "SCHLIB" appears as the kind string, in the shared-data
        // lambda and in the selection-filter lookup. Adding another document kind needs its string
        // in all three places.
        propertyDataStorage.RegisterDocumentKindData(
            new DocumentKindData(
                "SCHLIB",
                GetSelectionFilterSchLib,
                () => new SchPropertiesSharedData("SCHLIB"),
                resourceDictionary,
                dataDocumentKindSupportInfo));

        // Passed as a method group, so the preferences lookup runs whenever DataStorage calls the
        // delegate, not at registration. If GlobalVars.SchServer is null or does not implement
        // IPreferences, the conditional access yields null, and null is what the
        // SelectionFilterAdapter constructor receives.
        ISelectionFilterAdapter GetSelectionFilterSch() =>
            new SelectionFilterAdapter(
				(GlobalVars.SchServer as IPreferences)?.GetInspectorSelectionFilter("SCH"));

        // SCHLIB counterpart of GetSelectionFilterSch; it differs only in the key passed to
        // GetInspectorSelectionFilter.
        ISelectionFilterAdapter GetSelectionFilterSchLib() =>
            new SelectionFilterAdapter(
				(GlobalVars.SchServer as IPreferences)?.GetInspectorSelectionFilter("SCHLIB"));
    }

    /// <summary>
    /// Runs the eight category registrations in turn. They add 11 graphical, 4 component, 3 text, 8
    /// hierarchical, 3 parameter, 2 simulation, 7 net and 6 net-item types, 44 in all.
    /// </summary>
    private void RegisterDataObjects(DataStorage propertyDataStorage)
    {
        RegisterGraphicalObjectsDataObjects(propertyDataStorage);
        RegisterComponentsDataObjects(propertyDataStorage);
        RegisterTextDataObjects(propertyDataStorage);
        RegisterHierarchicalDataObjects(propertyDataStorage);
        RegisterParametersDataObjects(propertyDataStorage);
        RegisterSimulationDataObjects(propertyDataStorage);
        RegisterNetsDataObjects(propertyDataStorage);
        RegisterNetItemsDataObjects(propertyDataStorage);
    }

    #region ComponentsDataObjects

    /// <summary>
    /// Each call passes the data object's Type.GUID as key, an internal name, a display name and
    /// the property sequence. Calling the GetPropertyDataItems iterator runs none of its body. The
    /// PropertyUsage objects are built only when DataStorage enumerates the sequence, and built
    /// again on each enumeration.
    /// </summary>
    private void RegisterComponentsDataObjects(DataStorage propertyDataStorage)
    {
        //### Generic Components ###
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchComponentDataObject).GUID,
            "Component", "Part",
            GetPropertyDataItems_SchComponentDataObject());

        // The generic component registers under a display name with a space, "Generic Component",
        // and a separate internal name without one; each pair is written out by hand for each
        // type.
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchGenericComponentDataObject).GUID,
            "GenericComponent", "Generic Component",
            GetPropertyDataItems_SchGenericComponentDataObject());

        //### Various Components ###
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchPinDataObject).GUID,
            "Pin", "Pin",
            GetPropertyDataItems_SchPinDataObject());

        // The simulation generic component is registered here with the components, not in
        // RegisterSimulationDataObjects.
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchSimulationGenericComponentDataObject).GUID,
            "SimulationGenericComponent", "Simulation Generic Component",
            GetPropertyDataItems_SchSimulationGenericComponentDataObject());
    }

    // SchComponentDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchComponentDataObject()
    {
        // Only this Location entry is limited to Constants.OnlySchDocKindList. The Designator
        // entry after it gets no document-kind option.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateDesignatorProperty();
    }

    // SchGenericComponentDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchGenericComponentDataObject()
    {
        // Same two entries as the plain component: a restricted Location and an unrestricted
        // Designator. The lists are separate methods, so editing one does not change the other.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateDesignatorProperty();
    }

    // SchPinDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchPinDataObject()
    {
        // Pins get the same pair; the helpers place Location in GroupIdConstants.Location and
        // Designator in GroupIdConstants.General.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateDesignatorProperty();
    }

    // SchSimulationGenericComponentDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchSimulationGenericComponentDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateDesignatorProperty();
    }

    #endregion ComponentsDataObjects

    #region GraphicalObjectsDataObjects

    /// <summary>
    /// Registers the 11 graphical primitives, all through RegisterDataObjectNotCompletelyDefined.
    /// None of them passes a view-model type or the extra name strings that RegisterDataObject
    /// takes.
    /// </summary>
    private void RegisterGraphicalObjectsDataObjects(DataStorage propertyDataStorage)
    {
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchArcDataObject).GUID,
            "Arc", "Arc",
            GetPropertyDataItems_SchArcDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchBezierDataObject).GUID,
            "Bezier", "Bezier",
            GetPropertyDataItems_SchBezierDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchEllipseDataObject).GUID,
            "Ellipse", "Ellipse",
            GetPropertyDataItems_SchEllipseDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchEllipticalArcDataObject).GUID,
            "EllipticalArc", "Elliptical Arc",
            GetPropertyDataItems_SchEllipticalArcDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchImageDataObject).GUID,
            "Image", "Image",
            GetPropertyDataItems_SchImageDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchLineDataObject).GUID,
            "Line", "Line",
            GetPropertyDataItems_SchLineDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchPieDataObject).GUID,
            "Pie", "Pie",
            GetPropertyDataItems_SchPieDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchPolygonDataObject).GUID,
            "Polygon", "Polygon",
            GetPropertyDataItems_SchPolygonDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchRectangleDataObject).GUID,
            "Rectangle", "Rectangle",
            GetPropertyDataItems_SchRectangleDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchRoundRectangleDataObject).GUID,
            "RoundRectangle", "Round Rectangle",
            GetPropertyDataItems_SchRoundRectangleDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchPolylineDataObject).GUID,
            "Polyline", "Polyline",
            GetPropertyDataItems_SchPolylineDataObject());
    }

    // SchArcDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchArcDataObject()
    {
        // Location comes first and is restricted to the document kinds in
        // Constants.OnlySchDocKindList. LineStyle follows in the Properties group with no
        // restriction.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
    }

    // SchBezierDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchBezierDataObject()
    {
        // LineStyle is the only entry here, so it is the one that carries the document-kind
        // restriction.
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchEllipseDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchEllipseDataObject()
    {
        // Location, LineStyle and Fill. LineStyle and Fill both land in
        // GroupIdConstants.Properties, and Location lands in GroupIdConstants.Location.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
    }

    // SchEllipticalArcDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchEllipticalArcDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
    }

    // SchImageDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchImageDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
    }

    // SchLineDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchLineDataObject()
    {
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchPieDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchPieDataObject()
    {
        // Pie yields only Location, so unlike Ellipse it lists no line style or fill entry.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchPolygonDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchPolygonDataObject()
    {
        // With no Location entry, the restriction sits on LineStyle. CreateFillProperty takes no
        // options, so no Fill entry in this file is ever restricted by document kind.
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateFillProperty();
    }

    // SchRectangleDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchRectangleDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
    }

    // SchRoundRectangleDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchRoundRectangleDataObject()
    {
        // Identical to the Rectangle list; each enumeration builds fresh PropertyUsage objects
        // from the same helpers.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
    }

    // SchPolylineDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchPolylineDataObject()
    {
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    #endregion GraphicalObjectsDataObjects

    #region HierarchicalDataObjects

    /// <summary>
    /// Of these eight hierarchical types, SchematicBlock and ReuseSheetSymbol use
    /// RegisterDataObject instead of the NotCompletelyDefined variant. They therefore also pass
    /// typeof(DesignatorViewModel) and three name strings.
    /// </summary>
    private void RegisterHierarchicalDataObjects(DataStorage propertyDataStorage)
    {
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchOffSheetConnectorDataObject).GUID,
            "OffSheetConnector", "Off Sheet Connector",
            GetPropertyDataItems_SchOffSheetConnectorDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchPortDataObject).GUID,
            "Port", "Port",
            GetPropertyDataItems_SchPortDataObject());

        // Shares the display name "Reuse Block" with ReuseSheetSymbol below. The internal names
        // and the three extra strings tell the two apart.
        propertyDataStorage.RegisterDataObject(
            typeof(SchSchematicBlockDataObject).GUID,
            "SchematicBlock", "Reuse Block",
            GetPropertyDataItems_SchSchematicBlockDataObject(),
            typeof(DesignatorViewModel),
            "SchSchematicBlockDataObject",
            "SchSchematicBlockViewModel",
            "SchSchematicBlock");

        // The extra strings follow the SchematicBlock pattern: the data-object class name, a name
        // ending in ViewModel, and a shorter name, all built on ReuseSheetSymbol here.
        propertyDataStorage.RegisterDataObject(
            typeof(SchReuseSheetSymbolDataObject).GUID,
            "ReuseSheetSymbol", "Reuse Block",
            GetPropertyDataItems_SchReuseSheetSymbolDataObject(),
            typeof(DesignatorViewModel),
            "SchReuseSheetSymbolDataObject",
            "SchReuseSheetSymbolViewModel",
            "SchReuseSheetSymbol");

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchSheetEntryDataObject).GUID,
            "SheetEntry", "Sheet Entry",
            GetPropertyDataItems_SchSheetEntryDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchSheetFileNameDataObject).GUID,
            "SheetFileName", "Sheet File Name",
            GetPropertyDataItems_SchSheetFileNameDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchSheetNameDataObject).GUID,
            "SheetName", "Sheet Name",
            GetPropertyDataItems_SchSheetNameDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchSheetSymbolDataObject).GUID,
            "SheetSymbol", "Sheet Symbol",
            GetPropertyDataItems_SchSheetSymbolDataObject());
    }

    // SchOffSheetConnectorDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchOffSheetConnectorDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchPortDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchPortDataObject()
    {
        // Port's Parameters entry also gets TabGroupIdConstants.Parameters; every call to
        // CreateParametersProperty in this file passes that tab group.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
        yield return CreateParametersProperty(b => b.WithTabGroup(TabGroupIdConstants.Parameters));
    }

    // SchSchematicBlockDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchSchematicBlockDataObject()
    {
        // Yields 12 entries in this order. Designator is restricted to
        // Constants.OnlySchDocKindList. ReuseBlock, DesignItemId and VaultSource share the
        // ReuseBlock subgroup inside GroupIdConstants.General, while the health indicator gets its
        // own HealthIndicator subgroup in the same group.
        yield return CreateDesignatorProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateDescriptionProperty();
        yield return CreateReuseBlockProperty(b => b.WithSubGroupId(SubGroupIdConstants.ReuseBlock));
        yield return CreateDesignItemIdProperty(b => b.WithSubGroupId(SubGroupIdConstants.ReuseBlock));
        yield return CreateVaultSourceProperty(b => b.WithSubGroupId(SubGroupIdConstants.ReuseBlock));
        yield return CreateHealthIndicatorProperty(b => b.WithSubGroupId(SubGroupIdConstants.HealthIndicator));
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
        // Location and Orientation are unrestricted here, and both helpers put their entries in
        // GroupIdConstants.Location.
        yield return CreateLocationProperty();
        yield return CreateOrientationProperty();
        yield return CreatePowerObjectNameMappingProperty();
        yield return CreateParametersProperty(b => b.WithTabGroup(TabGroupIdConstants.Parameters));
    }

    // SchReuseSheetSymbolDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchReuseSheetSymbolDataObject()
    {
        // Yields 15 entries. These are the 12 SchematicBlock entries without Orientation, plus
        // FileName, BusTextStyle, Size and SheetEntries. The yield order is the order DataStorage
        // receives them.
        yield return CreateDesignatorProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateFileNameViewModelProperty();
        yield return CreateDescriptionProperty();
        yield return CreateReuseBlockProperty(b => b.WithSubGroupId(SubGroupIdConstants.ReuseBlock));
        yield return CreateDesignItemIdProperty(b => b.WithSubGroupId(SubGroupIdConstants.ReuseBlock));
        yield return CreateVaultSourceProperty(b => b.WithSubGroupId(SubGroupIdConstants.ReuseBlock));
        yield return CreateHealthIndicatorProperty(b => b.WithSubGroupId(SubGroupIdConstants.HealthIndicator));
        yield return CreateBusTextStyleProperty();
        yield return CreateSizeProperty();
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
        yield return CreateLocationProperty();
        yield return CreateSheetEntriesProperty();
        yield return CreatePowerObjectNameMappingProperty();
        yield return CreateParametersProperty(b => b.WithTabGroup(TabGroupIdConstants.Parameters));
    }

    // SchSheetEntryDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchSheetEntryDataObject()
    {
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateFillProperty();
    }

    // SchSheetFileNameDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchSheetFileNameDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchSheetNameDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchSheetNameDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchSheetSymbolDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchSheetSymbolDataObject()
    {
        // The plain sheet symbol shares LineStyle, Fill, Location, SheetEntries and Parameters
        // with ReuseSheetSymbol, but has none of its designator, reuse-block or vault entries.
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateFillProperty();
        yield return CreateLocationProperty();
        yield return CreateSheetEntriesProperty();
        yield return CreateParametersProperty(b => b.WithTabGroup(TabGroupIdConstants.Parameters));
    }

    #endregion HierarchicalDataObjects

    #region NetItemsDataObjects
    /// <summary>
    /// Registers six net-item types, all through the NotCompletelyDefined call with only Location,
    /// LineStyle and Fill entries.
    /// </summary>
    private void RegisterNetItemsDataObjects(DataStorage propertyDataStorage)
    {
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchBlanketDataObject).GUID,
            "Blanket", "Blanket",
            GetPropertyDataItems_SchBlanketDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchCompileMaskDataObject).GUID,
            "CompileMask", "Compile Mask",
            GetPropertyDataItems_SchCompileMaskDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchJunctionDataObject).GUID,
            "Junction", "Junction",
            GetPropertyDataItems_SchJunctionDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchNetLabelDataObject).GUID,
            "NetLabel", "Net Label",
            GetPropertyDataItems_SchNetLabelDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchNoERCDataObject).GUID,
            "NoERC", "No ERC",
            GetPropertyDataItems_SchNoERCDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchPowerPortDataObject).GUID,
            "PowerPort", "Power Port",
            GetPropertyDataItems_SchPowerPortDataObject());
    }

    // SchBlanketDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchBlanketDataObject()
    {
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateFillProperty();
    }

    // SchCompileMaskDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchCompileMaskDataObject()
    {
        // CompileMask follows the Ellipse pattern: a restricted Location, then LineStyle and Fill
        // without options.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
    }

    // SchJunctionDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchJunctionDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchNetLabelDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchNetLabelDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchNoERCDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchNoERCDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
    }

    // SchPowerPortDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchPowerPortDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }
    #endregion NetItemsDataObjects

    #region NetsDataObjects
    /// <summary>
    /// Registers seven net types. Most of them carry a single LineStyle entry, and HarnessEntry
    /// carries none.
    /// </summary>
    private void RegisterNetsDataObjects(DataStorage propertyDataStorage)
    {
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchBusDataObject).GUID,
            "Bus", "Bus",
            GetPropertyDataItems_SchBusDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchBusEntryDataObject).GUID,
            "BusEntry", "Bus Entry",
            GetPropertyDataItems_SchBusEntryDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchHarnessConnectorDataObject).GUID,
            "HarnessConnector", "Harness Connector",
            GetPropertyDataItems_SchHarnessConnectorDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchHarnessConnectorTypeDataObject).GUID,
            "HarnessConnectorType", "Harness Connector Type",
            GetPropertyDataItems_SchHarnessConnectorTypeDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchHarnessEntryDataObject).GUID,
            "HarnessEntry", "Harness Entry",
            GetPropertyDataItems_SchHarnessEntryDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchSignalHarnessDataObject).GUID,
            "SignalHarness", "Signal Harness",
            GetPropertyDataItems_SchSignalHarnessDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchWireDataObject).GUID,
            "Wire", "Wire",
            GetPropertyDataItems_SchWireDataObject());
    }

    // SchBusDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchBusDataObject()
    {
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchBusEntryDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchBusEntryDataObject()
    {
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchHarnessConnectorDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchHarnessConnectorDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
    }

    // SchHarnessConnectorTypeDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchHarnessConnectorTypeDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchHarnessEntryDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchHarnessEntryDataObject()
    {
        // yield break makes an empty sequence. HarnessEntry is registered under its GUID and names
        // but contributes no PropertyUsage entries.
        yield break;
    }

    // SchSignalHarnessDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchSignalHarnessDataObject()
    {
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchWireDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchWireDataObject()
    {
        yield return CreateLineStyleProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }
    #endregion NetsDataObjects

    #region ParametersDataObjects
    /// <summary>
    /// Registers the three parameter-related types. Each yields only a restricted Location entry.
    /// </summary>
    private void RegisterParametersDataObjects(DataStorage propertyDataStorage)
    {
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchDesignatorDataObject).GUID,
            "Designator", "Designator",
            GetPropertyDataItems_SchDesignatorDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchParameterDataObject).GUID,
            "Parameter", "Parameter",
            GetPropertyDataItems_SchParameterDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchParameterSetDataObject).GUID,
            "ParameterSet", "Parameter Set",
            GetPropertyDataItems_SchParameterSetDataObject());
    }

    // SchDesignatorDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchDesignatorDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchParameterDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchParameterDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchParameterSetDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchParameterSetDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }
    #endregion ParametersDataObjects

    #region SimulationDataObjects
    /// <summary>
    /// Registers the two simulation types; Voltage has the richer list.
    /// </summary>
    private void RegisterSimulationDataObjects(DataStorage propertyDataStorage)
    {
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchProbeDataObject).GUID,
            "Probe", "Probe",
            GetPropertyDataItems_SchProbeDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchVoltageDataObject).GUID,
            "Voltage", "Voltage",
            GetPropertyDataItems_SchVoltageDataObject());
    }

    // SchProbeDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchProbeDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchVoltageDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchVoltageDataObject()
    {
        // This is the only list in which two entries carry the document-kind restriction: Location
        // and Designator.
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateDesignatorProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateParametersProperty(b => b.WithTabGroup(TabGroupIdConstants.Parameters));
    }
    #endregion SimulationDataObjects

    #region TextDataObjects
    /// <summary>
    /// Registers the three text types. Note and TextFrame yield the same Location, LineStyle and
    /// Fill entries, and Label yields Location alone.
    /// </summary>
    private void RegisterTextDataObjects(DataStorage propertyDataStorage)
    {
        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchLabelDataObject).GUID,
            "Label", "Label",
            GetPropertyDataItems_SchLabelDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchNoteDataObject).GUID,
            "Note", "Note",
            GetPropertyDataItems_SchNoteDataObject());

        propertyDataStorage.RegisterDataObjectNotCompletelyDefined(
            typeof(SchTextFrameDataObject).GUID,
            "TextFrame", "Text Frame",
            GetPropertyDataItems_SchTextFrameDataObject());
    }

    // SchLabelDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchLabelDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
    }

    // SchNoteDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchNoteDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
    }

    // SchTextFrameDataObject
    private IEnumerable<PropertyUsage> GetPropertyDataItems_SchTextFrameDataObject()
    {
        yield return CreateLocationProperty(b => b.WithDocumentKinds(Constants.OnlySchDocKindList));
        yield return CreateLineStyleProperty();
        yield return CreateFillProperty();
    }
    #endregion TextDataObjects

    #region ViewModels

    /// <summary>
    /// Each RegisterProperty call ties a view-model type to the view type that displays it and to a
    /// PrVmFactorySch. The factory's type argument is the data-object interface the view model is
    /// built from. Its lambda receives an array of that interface plus the SchPropertiesSharedData.
    /// The view-model type is the key that the PropertyUsage entries refer to.
    /// </summary>
    private void RegisterViewModels(DataStorage propertyDataStorage)
    {
        //### Common ###
        propertyDataStorage.RegisterProperty(
            typeof(DesignatorViewModel),
            typeof(DesignatorView),
            new PrVmFactorySch<IDesignatorDataObject>((dataObjects, sharedData) =>
                new DesignatorViewModel(dataObjects, sharedData, navigationSchService)));

        // Description takes only the data objects and shared data; no service is captured.
        propertyDataStorage.RegisterProperty(
            typeof(DescriptionViewModel),
            typeof(DescriptionView),
            new PrVmFactorySch<IDescriptionDataObject>((dataObjects, sharedData) =>
                new DescriptionViewModel(dataObjects, sharedData)));

        // DesignItemId and VaultSource both take IVaultSourceDataObject, so the same data objects
        // feed two view models. Only VaultSourceViewModel also gets vaultHelperService.
        propertyDataStorage.RegisterProperty(
            typeof(DesignItemIdViewModel),
            typeof(DesignItemIdView),
            new PrVmFactorySch<IVaultSourceDataObject>((dataObjects, sharedData) =>
                new DesignItemIdViewModel(dataObjects, sharedData)));

        // VaultSourceViewModel resolves through the alias declared at the top of the file, so it
        // names the type in the SCH provider's ViewModels namespace.
        propertyDataStorage.RegisterProperty(
            typeof(VaultSourceViewModel),
            typeof(VaultSourceView),
            new PrVmFactorySch<IVaultSourceDataObject>((dataObjects, sharedData) =>
                new VaultSourceViewModel(dataObjects, sharedData, vaultHelperService)));

        //### Graphical Objects ###
        propertyDataStorage.RegisterProperty(
            typeof(LineStyleViewModel),
            typeof(LineStyleView),
            new PrVmFactorySch<ILineStyleDataObject>((dataObjects, sharedData) =>
                new LineStyleViewModel(dataObjects, sharedData)));

        // Fill, like LineStyle above it, is built from the data objects and shared data alone.
        propertyDataStorage.RegisterProperty(
            typeof(FillViewModel),
            typeof(FillView),
            new PrVmFactorySch<IFillDataObject>((dataObjects, sharedData) =>
                new FillViewModel(dataObjects, sharedData)));
        //### Components ###
        propertyDataStorage.RegisterProperty(
            typeof(LocationViewModel),
            typeof(LocationView),
            new PrVmFactorySch<ILocationDataObject>((dataObjects, sharedData) =>
                new LocationViewModel(dataObjects, sharedData)));

        //### Hierarchical ###
        propertyDataStorage.RegisterProperty(
            typeof(OrientationViewModel),
            typeof(OrientationView),
            new PrVmFactorySch<IOrientationDataObject>((dataObjects, sharedData) =>
                new OrientationViewModel(dataObjects, sharedData)));

        //### Parameters ###
        propertyDataStorage.RegisterProperty(
            typeof(ParametersViewModel),
            typeof(ParametersView),
            new PrVmFactorySch<IParametersDataObject>((dataObjects, sharedData) =>
                new ParametersViewModel(dataObjects, sharedData, navigationSchService)));

        // SheetEntries is referenced by both sheet-symbol lists through
        // CreateSheetEntriesProperty.
        propertyDataStorage.RegisterProperty(
            typeof(SheetEntriesViewModel),
            typeof(SheetEntriesView),
            new PrVmFactorySch<ISheetEntriesDataObject>((dataObjects, sharedData) =>
                new SheetEntriesViewModel(dataObjects, sharedData)));

        // ReuseBlockViewModel is shown through ReuseBlockNameView; this registration decides the
        // pairing, whatever the names suggest.
        propertyDataStorage.RegisterProperty(
            typeof(ReuseBlockViewModel),
            typeof(ReuseBlockNameView),
            new PrVmFactorySch<IReuseBlockDataObject>((dataObjects, sharedData) =>
                new ReuseBlockViewModel(dataObjects, sharedData)));

        // Typed to IReuseBlockVaultSourceDataObject rather than IVaultSourceDataObject. It is the
        // only factory that captures two services, colorService and vaultHelperService.
        propertyDataStorage.RegisterProperty(
            typeof(ReuseBlockHealthIndicatorViewModel),
            typeof(HealthIndicatorView),
            new PrVmFactorySch<IReuseBlockVaultSourceDataObject>(
                (dataObjects, sharedData) =>
                    new ReuseBlockHealthIndicatorViewModel(dataObjects, sharedData, colorService,
                        vaultHelperService)));

        // FileName, Designator and Parameters are the three view models that receive
        // navigationSchService.
        propertyDataStorage.RegisterProperty(
            typeof(FileNameViewModel),
            typeof(FileNameView),
            new PrVmFactorySch<IFileNameDataObject>((dataObjects, sharedData) =>
                new FileNameViewModel(dataObjects, sharedData, navigationSchService)));

        // Power object name mapping is used only by the two reuse-block lists.
        propertyDataStorage.RegisterProperty(
            typeof(PowerObjectNameMappingViewModel),
            typeof(PowerObjectNameMappingView),
            new PrVmFactorySch<IPowerObjectNameMappingDataObject>(
                (dataObjects, sharedData) => new PowerObjectNameMappingViewModel(dataObjects, sharedData)));

        // BusTextStyle and Size below appear only in the ReuseSheetSymbol list.
        propertyDataStorage.RegisterProperty(
            typeof(BusTextStyleViewModel),
            typeof(BusTextStyleView),
            new PrVmFactorySch<IBusTextStyleDataObject>((dataObjects, sharedData) =>
                new BusTextStyleViewModel(dataObjects, sharedData)));

        propertyDataStorage.RegisterProperty(
            typeof(SizeViewModel),
            typeof(SizeView),
            new PrVmFactorySch<ISizeDataObject>((dataObjects, sharedData) =>
                new SizeViewModel(dataObjects, sharedData)));

        // Common properties are registered after all SCH-specific view models, into the same
        // storage instance.
        CommonInitializer.InitCommonProperties(propertyDataStorage);
    }

    #endregion ViewModels

    #region Creation-Helper

    /// <summary>
    /// Builds the Location entry in GroupIdConstants.Location. The delegate's returned builder is
    /// ignored and Build runs on the original one, so an option counts only if it acts on the
    /// builder passed in. With no delegate, only the view-model type and group id are set.
    /// </summary>
    private static PropertyUsage CreateLocationProperty(Func<PropertyUsage.Builder, PropertyUsage.Builder>? addBuilderOptions = null)
    {
        var builder = new PropertyUsage.Builder(typeof(LocationViewModel), GroupIdConstants.Location);
        addBuilderOptions?.Invoke(builder);

        return builder.Build();
    }

    /// <summary>
    /// Same pattern for LineStyle in GroupIdConstants.Properties. Callers pass WithDocumentKinds
    /// when LineStyle is the first entry of a list.
    /// </summary>
    private static PropertyUsage CreateLineStyleProperty(Func<PropertyUsage.Builder, PropertyUsage.Builder>? addBuilderOptions = null)
    {
        var builder = new PropertyUsage.Builder(typeof(LineStyleViewModel), GroupIdConstants.Properties);
        addBuilderOptions?.Invoke(builder);

        return builder.Build();
    }

    /// <summary>
    /// Fill takes no option delegate, so no Fill entry can carry a document kind, subgroup or tab
    /// group.
    /// </summary>
    private static PropertyUsage CreateFillProperty() => new PropertyUsage.Builder(typeof(FillViewModel),
        GroupIdConstants.Properties).Build();

    /// <summary>
    /// Designator goes in GroupIdConstants.General; SchematicBlock, ReuseSheetSymbol and Voltage
    /// restrict it by document kind.
    /// </summary>
    private static PropertyUsage CreateDesignatorProperty(Func<PropertyUsage.Builder, PropertyUsage.Builder>? addBuilderOptions = null)
    {
        var builder = new PropertyUsage.Builder(typeof(DesignatorViewModel), GroupIdConstants.General);
        addBuilderOptions?.Invoke(builder);

        return builder.Build();
    }

    /// <summary>
    /// FileName is placed in GroupIdConstants.General and accepts no options.
    /// </summary>
    private static PropertyUsage CreateFileNameViewModelProperty() => new PropertyUsage.Builder(typeof(FileNameViewModel),
        GroupIdConstants.General).Build();

    /// <summary>
    /// Builds the entry in the Parameters group, and every caller adds
    /// TabGroupIdConstants.Parameters as its tab group on top.
    /// </summary>
    private static PropertyUsage CreateParametersProperty(Func<PropertyUsage.Builder, PropertyUsage.Builder>? addBuilderOptions = null)
    {
        var builder = new PropertyUsage.Builder(typeof(ParametersViewModel), GroupIdConstants.Parameters);
        addBuilderOptions?.Invoke(builder);

        return builder.Build();
    }

    /// <summary>
    /// Description sits in GroupIdConstants.General without options.
    /// </summary>
    private static PropertyUsage CreateDescriptionProperty() => new PropertyUsage.Builder(typeof(DescriptionViewModel),
        GroupIdConstants.General).Build();

    /// <summary>
    /// ReuseBlock, DesignItemId, VaultSource and the health indicator all go to
    /// GroupIdConstants.General. The reuse-block lists separate them only through the subgroup each
    /// caller sets.
    /// </summary>
    private static PropertyUsage CreateReuseBlockProperty(Func<PropertyUsage.Builder, PropertyUsage.Builder>? addBuilderOptions = null)
    {
        var builder = new PropertyUsage.Builder(typeof(ReuseBlockViewModel), GroupIdConstants.General);
        addBuilderOptions?.Invoke(builder);

        return builder.Build();
    }

    private static PropertyUsage CreateDesignItemIdProperty(Func<PropertyUsage.Builder, PropertyUsage.Builder>? addBuilderOptions = null)
    {
        var builder = new PropertyUsage.Builder(typeof(DesignItemIdViewModel), GroupIdConstants.General);
        addBuilderOptions?.Invoke(builder);

        return builder.Build();
    }

    private static PropertyUsage CreateVaultSourceProperty(Func<PropertyUsage.Builder, PropertyUsage.Builder>? addBuilderOptions = null)
    {
        var builder = new PropertyUsage.Builder(typeof(VaultSourceViewModel), GroupIdConstants.General);
        addBuilderOptions?.Invoke(builder);

        return builder.Build();
    }

    private static PropertyUsage CreateHealthIndicatorProperty(Func<PropertyUsage.Builder, PropertyUsage.Builder>? addBuilderOptions = null)
    {
        var builder = new PropertyUsage.Builder(typeof(ReuseBlockHealthIndicatorViewModel), GroupIdConstants.General);
        addBuilderOptions?.Invoke(builder);

        return builder.Build();
    }

    /// <summary>
    /// Orientation shares GroupIdConstants.Location with Location and takes no options.
    /// </summary>
    private static PropertyUsage CreateOrientationProperty() => new PropertyUsage.Builder(typeof(OrientationViewModel),
        GroupIdConstants.Location).Build();

    /// <summary>
    /// SheetEntries and PowerObjectNameMapping below each get a group of their own.
    /// </summary>
    private static PropertyUsage CreateSheetEntriesProperty() => new PropertyUsage.Builder(typeof(SheetEntriesViewModel),
        GroupIdConstants.SheetEntries).Build();

    private static PropertyUsage CreatePowerObjectNameMappingProperty() => new PropertyUsage.Builder(typeof(PowerObjectNameMappingViewModel),
        GroupIdConstants.PowerObjectNameMapping).Build();

    /// <summary>
    /// BusTextStyle and Size below join LineStyle and Fill in GroupIdConstants.Properties.
    /// </summary>
    private static PropertyUsage CreateBusTextStyleProperty() => new PropertyUsage.Builder(typeof(BusTextStyleViewModel),
        GroupIdConstants.Properties).Build();

    private static PropertyUsage CreateSizeProperty() => new PropertyUsage.Builder(typeof(SizeViewModel),
        GroupIdConstants.Properties).Build();

    #endregion Creation-Helper

    /// <summary>
    /// Binds PropVmFactoryBase to SchPropertiesSharedData, so every factory in RegisterViewModels
    /// receives SCH shared data. The body is empty and all behaviour comes from the base. The
    /// IDataObject in the constraint is the alias at the top of the file, the Contracts interface.
    /// </summary>
    private class PrVmFactorySch<TDataObject>(
        Func<TDataObject[], SchPropertiesSharedData, IPropertyViewModelBase?> viewModelFactory) :
        PropVmFactoryBase<TDataObject, SchPropertiesSharedData>(viewModelFactory)
        where TDataObject : class, IDataObject;
}
