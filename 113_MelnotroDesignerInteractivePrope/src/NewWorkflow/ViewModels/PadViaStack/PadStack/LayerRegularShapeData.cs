/*
 * Shows and edits the per-layer shape geometry of one or more selected PCB pads: X and Y size
 * (outer diameter and width when the shape is a donut), corner radius in absolute, percentage or
 * legacy form, and which of the four corners are selected. Displayed values are read from the
 * first pad, while definedness checks and all writes go over every pad, each resolving its own
 * layer through the layer matcher. Writes go through the shared update strategy under the owner's
 * property id. After a write, the class raises its own change notifications and then asks the
 * owner to refresh dependent properties. A caller that changes a pad's shape type must call
 * UpdateOnShapeChanged so that size and corner bindings are re-read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack;

internal class LayerRegularShapeData : ViewModelBase<PcbPadDataObject>
{
    /// <summary>
    /// Resolves the layer for each individual pad; it is used by every definedness check and every
    /// write.
    /// </summary>
    private readonly ILayerMatcher layerMatcher;
    /// <summary>
    /// Layer used only when reading display values and flags from the first pad, and when opening
    /// the shape editor.
    /// </summary>
    private readonly Basic.TV7_Layer firstDataObjectLayer;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    /// <summary>
    /// Taken from the shared data in the constructor, so every write in this class uses the same
    /// strategy instance.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;
    private readonly LengthValueConverter lengthFormatter;
    private readonly DoublePercentageConvertor percentageConvertor;
    private readonly BytePercentageConvertor bytePercentageConvertor;
    private readonly ShapeService shapeService;

    public LayerRegularShapeData(
        IReadOnlyList<PcbPadDataObject> dataObjects,
        ILayerMatcher layerMatcher,
        Basic.TV7_Layer firstDataObjectLayer,
        PcbPropertiesSharedData propertiesSharedData,
        LengthValueConverter lengthFormatter,
        DoublePercentageConvertor percentageConvertor,
        BytePercentageConvertor bytePercentageConvertor,
        ShapeService shapeService,
        IPropertyViewModelBase owner)
        : base(dataObjects)
    {
        Owner = owner;
        this.layerMatcher = layerMatcher;
        this.firstDataObjectLayer = firstDataObjectLayer;
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.lengthFormatter = lengthFormatter;
        this.percentageConvertor = percentageConvertor;
        this.bytePercentageConvertor = bytePercentageConvertor;
        this.shapeService = shapeService;
        // Evaluated once at construction; it later decides whether search strings use the
        // absolute/percentage corner radius or the legacy value.
        IsCornerRadiusAbsAvailable = PcbHelper.IsCornerRadiusAbsAvailable();
        EditShapeCommand = new SimpleCommand(OnEditShape);
    }

    public IPropertyViewModelBase Owner { get; }

    public ICommand EditShapeCommand { get; }

    public bool IsDonutShapeDefined => GetIsPropertyValueDefined(p => shapeService.GetIsDonutShape(p, layerMatcher.GetLayerForPad(p)));
    public bool IsDonutShape => GetFromFirstObjectChecked(f => shapeService.GetIsDonutShape(f, firstDataObjectLayer));

    public bool IsDefinedXSize
    {
        get
        {
            // If the selected pads disagree on donut versus regular shape, an outer diameter and
            // an X size would be compared, so the size is reported as undefined.
            if (!IsDonutShapeDefined)
                return false;
            return IsDonutShape
                ? GetIsPropertyValueDefined(p => (SmartNumericValue<int>)p.GetDonutOuterDiameterOnLayer(layerMatcher.GetLayerForPad(p)))
                : GetIsPropertyValueDefined(p => (SmartNumericValue<int>)p.GetXStackSizeOnLayer(layerMatcher.GetLayerForPad(p)));
        }
    }

    public string? XSizeString
    {
        get
        {
            // Null lets the binding show an empty field when the data objects are not valid.
            if (!DataObjectsValid)
                return null;
            var measurementSystem = FirstObjectUnchecked.MeasurementSystem;
            // GetXSize resolves the layer through the layer matcher, not through
            // firstDataObjectLayer.
            var xSize = GetXSize(FirstObjectUnchecked);
            return (string)lengthFormatter.Convert(xSize, measurementSystem);
        }

        set
        {
            // Calling SetXSizeString directly skips the owner's dependent-property notification;
            // only the setter adds it.
            SetXSizeString(value);
            Owner.InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Returns the donut outer diameter for donut shapes and the X stack size otherwise, so one
    /// field serves both shape kinds.
    /// </summary>
    private int GetXSize(PcbPadDataObject p)
    {
        var layer = layerMatcher.GetLayerForPad(p);
        return shapeService.GetIsDonutShape(p, layer) ? p.GetDonutOuterDiameterOnLayer(layer) : p.GetXStackSizeOnLayer(layer);
    }

    public void SetXSizeString(string value)
    {
        // The current size of each pad is passed to the converter, which returns a queue of new
        // integer sizes. The update lambda dequeues one value per pad, so it must visit
        // DataObjectsUnchecked in the same order the values were collected. On a parse failure the
        // converter's error is thrown as a ValidationException and nothing is written.
        if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(GetXSize), out var valuesInt, out var error))
            throw new ValidationException(error);

        updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
        {
            var layer = layerMatcher.GetLayerForPad(p);
            // The donut test is repeated for each pad at write time, so in a mixed selection a
            // donut pad gets its outer diameter and a regular pad gets its X size from the same
            // input.
            if (shapeService.GetIsDonutShape(p, layer))
                p.SetDonutOuterDiameterOnLayer(layer, valuesInt.Dequeue());
            else
                p.SetXStackSizeOnLayer(layer, valuesInt.Dequeue());
        }, Owner.PropertyId, "LayerSizesAndShapes", true);

        OnPropertyChanged(nameof(XSizeString));
        OnPropertyChanged(nameof(IsDefinedXSize));
    }

    public bool IsDefinedYSize
    {
        get
        {
            // Same guard as for X: the Y value is a donut width on donuts and a Y stack size
            // otherwise, and the two are not compared.
            if (!IsDonutShapeDefined)
                return false;
            return IsDonutShape
                ? GetIsPropertyValueDefined(p => (SmartNumericValue<int>)p.GetDonutWidthOnLayer(layerMatcher.GetLayerForPad(p)))
                : GetIsPropertyValueDefined(p => (SmartNumericValue<int>)p.GetYStackSizeOnLayer(layerMatcher.GetLayerForPad(p)));
        }
    }

    public string? YSizeString
    {
        get
        {
            if (!DataObjectsValid)
                return null;
            var measurementSystem = FirstObjectUnchecked.MeasurementSystem;
            var ySize = GetYSize(FirstObjectUnchecked);
            return (string)lengthFormatter.Convert(ySize, measurementSystem);
        }

        set
        {
            SetYSizeString(value);
            Owner.InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Returns the donut width for donut shapes and the Y stack size otherwise, mirroring GetXSize.
    /// </summary>
    private int GetYSize(PcbPadDataObject p)
    {
        var layer = layerMatcher.GetLayerForPad(p);
        return shapeService.GetIsDonutShape(p, layer) ? p.GetDonutWidthOnLayer(layer) : p.GetYStackSizeOnLayer(layer);
    }

    public void SetYSizeString(string value)
    {
        // Uses the same queue pattern as SetXSizeString: one value per pad, consumed in
        // DataObjectsUnchecked order.
        if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(GetYSize), out var valuesInt, out var error))
            throw new ValidationException(error);

        updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
        {
            var layer = layerMatcher.GetLayerForPad(p);
            if (shapeService.GetIsDonutShape(p, layer))
                p.SetDonutWidthOnLayer(layer, valuesInt.Dequeue());
            else
                p.SetYStackSizeOnLayer(layer, valuesInt.Dequeue());
        }, Owner.PropertyId, "LayerSizesAndShapes", true);

        OnPropertyChanged(nameof(YSizeString));
        OnPropertyChanged(nameof(IsDefinedYSize));
    }

    /// <summary>
    /// A single custom-shaped pad makes the sizes read-only for the whole selection. On an empty
    /// collection, Any yields false.
    /// </summary>
    public bool IsXySizeReadonly => DataObjectsChecked.Any(p => shapeService.GetIsCustomShape(p, layerMatcher.GetLayerForPad(p)));

    /// <summary>
    /// Corner controls appear only when every pad has a shape with corners. On an empty collection,
    /// All yields true.
    /// </summary>
    public bool IsCornersAvailable => DataObjectsChecked.All(p => shapeService.GetIsShapeWithCorners(p, layerMatcher.GetLayerForPad(p)));

    /// <summary>
    /// Read only from the first pad on firstDataObjectLayer; it decides which representation is
    /// primary.
    /// </summary>
    private bool CornerRadiusUsePercent => GetFromFirstObjectChecked(f => f.GetStackCRUsePercentOnLayer(firstDataObjectLayer));

    /// <summary>
    /// Because &amp;&amp; binds tighter than ?:, this is (flag defined &amp;&amp; first pad uses
    /// percent) ? percent defined : size defined. For example, when the flag differs between pads,
    /// the absolute size is the value checked.
    /// </summary>
    public bool CornerRadiusIsDefined => GetIsPropertyValueDefined(p => p.GetStackCRUsePercentOnLayer(layerMatcher.GetLayerForPad(p))) && CornerRadiusUsePercent
        ? GetIsPropertyValueDefined(p => p.GetStackCRPctExOnLayer(layerMatcher.GetLayerForPad(p)))
        : GetIsPropertyValueDefined(p => p.GetStackCRSizeOnLayer(layerMatcher.GetLayerForPad(p)));

    public string? CornerRadiusPrimaryString
    {
        get
        {
            if (!DataObjectsValid)
                return null;
            // The primary text follows the first pad's own percent flag: a percentage when it is
            // set, otherwise a length in that pad's measurement system.
            return FirstObjectUnchecked.GetStackCRUsePercentOnLayer(firstDataObjectLayer)
                ? (string)percentageConvertor.Convert(FirstObjectUnchecked.GetStackCRPctExOnLayer(firstDataObjectLayer), ConvertorPercentageSettings)
                : (string)lengthFormatter.Convert(FirstObjectUnchecked.GetStackCRSizeOnLayer(firstDataObjectLayer), FirstObjectUnchecked.MeasurementSystem);
        }

        set
        {
            // A percentage parse is tried first, and its error is discarded. When it succeeds, the
            // single parsed percentage is written to every pad.
            if (percentageConvertor.TryConvertBack(value, ConvertorPercentageSettings, out var percentageResult, out var _))
                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p => p.SetCornerRadiusPercent(layerMatcher.GetLayerForPad(p), percentageResult), Owner.PropertyId, "LayerSizesAndShapes", true);
            else
            {
                // Reached only when the text is not a percentage. Each pad's current absolute
                // radius is passed in, and the resulting per-pad queue is dequeued in pad order.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.GetStackCRSizeOnLayer(layerMatcher.GetLayerForPad(p))), out var lengthResults, out var error))
                    throw new ValidationException(error);
                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p => p.SetCornerRadius(layerMatcher.GetLayerForPad(p), lengthResults.Dequeue()), Owner.PropertyId, "LayerSizesAndShapes", true);
            }

            // Both strings and both flags are raised because the primary and secondary texts
            // depend on the percent flag and on the stored values.
            OnPropertyChanged(nameof(CornerRadiusUsePercent));
            OnPropertyChanged(nameof(CornerRadiusPrimaryString));
            OnPropertyChanged(nameof(CornerRadiusIsDefined));
            OnPropertyChanged(nameof(CornerRadiusSecondaryString));

            Owner.InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Shows the other representation from the primary one: a length when the primary is a
    /// percentage, and a percentage otherwise.
    /// </summary>
    public string? CornerRadiusSecondaryString
    {
        get
        {
            // Returns a literal asterisk rather than null when the values are not defined.
            if (!CornerRadiusIsDefined)
                return "*";
            return CornerRadiusUsePercent
                ? GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.GetStackCRSizeOnLayer(firstDataObjectLayer), f.MeasurementSystem))
                : GetFromFirstObjectChecked(f => (string)percentageConvertor.Convert(f.GetStackCRPctExOnLayer(firstDataObjectLayer), ConvertorPercentageSettings));
        }
    }

    /// <summary>
    /// One static instance is shared by display and parsing, so conversion and conversion back use
    /// the same factor and rounding digits.
    /// </summary>
    private static readonly DoubleConvertorPercentageSettings ConvertorPercentageSettings = new()
    {
        Factor = 1.0,
        RoundDigits = 3
    };

    public bool IsCornerRadiusAbsAvailable { get; }

    public bool CornerRadiusLegacyIsDefined => GetIsPropertyValueDefined(p => p.GetCornerRadiusStackSizeOnLayerLegacy(layerMatcher.GetLayerForPad(p)));

    public string? CornerRadiusLegacyString
    {
        // Converts the first pad's legacy value on firstDataObjectLayer; the converter's extra
        // arguments are passed as null.
        get => GetFromFirstObjectChecked(f => (string)bytePercentageConvertor.Convert(f.GetCornerRadiusStackSizeOnLayerLegacy(firstDataObjectLayer), null, null, null));

        set
        {
            // The parsed value is a single result, not a queue, so every pad receives the same
            // legacy corner radius.
            if (!bytePercentageConvertor.TryConvertBack(value, out var percentageResult, out var error))
                throw new ValidationException(error);

            updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p => p.SetCornerRadiusStackSizeOnLayerLegacy(layerMatcher.GetLayerForPad(p), percentageResult), Owner.PropertyId, "LayerSizesAndShapes", true);

            OnPropertyChanged(nameof(CornerRadiusLegacyString));
            OnPropertyChanged(nameof(CornerRadiusLegacyIsDefined));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    public bool IsUpperLeftCornerCheckedDefined => GetIsPropertyValueDefined(p => p.GetCustomShapeUpperLeftCornerSelected(layerMatcher.GetLayerForPad(p)));

    public bool IsUpperLeftCornerChecked
    {
        get => GetFromFirstObjectChecked(f => f.GetCustomShapeUpperLeftCornerSelected(firstDataObjectLayer));

        set
        {
            updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
            {
                var layer = layerMatcher.GetLayerForPad(p);
                // True only when all four corners would be selected after this change, with the
                // new value standing in for the upper-left corner. For example, with the other
                // three corners selected, setting true gives true and setting false gives false.
                var needsToIncludeRightAngleShapeSubType = value && p.GetCustomShapeUpperRightCornerSelected(layer) && p.GetCustomShapeLowerLeftCornerSelected(layer) && p.GetCustomShapeLowerRightCornerSelected(layer);

                // The shape service receives the flag plus an action that performs the actual
                // corner write, so the write happens inside the service's call.
                shapeService.SetupRoundedRectangleShapeSubTypeAccordingToSelectedCorners(p, layer, needsToIncludeRightAngleShapeSubType, () =>
                {
                    p.SetCustomShapeUpperLeftCornerSelectedOnLayer(layer, value);
                });
            }, Owner.PropertyId, "LayerSizesAndShapes", true);

            OnPropertyChanged(nameof(IsUpperLeftCornerChecked));
            OnPropertyChanged(nameof(IsUpperLeftCornerCheckedDefined));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    public bool IsUpperRightCornerCheckedDefined => GetIsPropertyValueDefined(p => p.GetCustomShapeUpperRightCornerSelected(layerMatcher.GetLayerForPad(p)));

    public bool IsUpperRightCornerChecked
    {
        get => GetFromFirstObjectChecked(f => f.GetCustomShapeUpperRightCornerSelected(firstDataObjectLayer));

        set
        {
            updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
            {
                var layer = layerMatcher.GetLayerForPad(p);
                // Same four-corner test, with the new value standing in for the upper-right
                // corner.
                var needsToIncludeRightAngleShapeSubType = p.GetCustomShapeUpperLeftCornerSelected(layer) && value && p.GetCustomShapeLowerLeftCornerSelected(layer) && p.GetCustomShapeLowerRightCornerSelected(layer);

                shapeService.SetupRoundedRectangleShapeSubTypeAccordingToSelectedCorners(p, layer, needsToIncludeRightAngleShapeSubType, () =>
                {
                    p.SetCustomShapeUpperRightCornerSelectedOnLayer(layer, value);
                });
            }, Owner.PropertyId, "LayerSizesAndShapes", true);

            OnPropertyChanged(nameof(IsUpperRightCornerChecked));
            OnPropertyChanged(nameof(IsUpperRightCornerCheckedDefined));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    public bool IsLowerLeftCornerCheckedDefined => GetIsPropertyValueDefined(p => p.GetCustomShapeLowerLeftCornerSelected(layerMatcher.GetLayerForPad(p)));

    public bool IsLowerLeftCornerChecked
    {
        get => GetFromFirstObjectChecked(f => f.GetCustomShapeLowerLeftCornerSelected(firstDataObjectLayer));

        set
        {
            updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
            {
                var layer = layerMatcher.GetLayerForPad(p);
                // Same four-corner test, with the new value standing in for the lower-left corner.
                var needsToIncludeRightAngleShapeSubType = p.GetCustomShapeUpperLeftCornerSelected(layer) && p.GetCustomShapeUpperRightCornerSelected(layer) && value && p.GetCustomShapeLowerRightCornerSelected(layer);

                shapeService.SetupRoundedRectangleShapeSubTypeAccordingToSelectedCorners(p, layer, needsToIncludeRightAngleShapeSubType, () =>
                {
                    p.SetCustomShapeLowerLeftCornerSelectedOnLayer(layer, value);
                });
            }, Owner.PropertyId, "LayerSizesAndShapes", true);

            OnPropertyChanged(nameof(IsLowerLeftCornerChecked));
            OnPropertyChanged(nameof(IsLowerLeftCornerCheckedDefined));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    public bool IsLowerRightCornerCheckedDefined => GetIsPropertyValueDefined(p => p.GetCustomShapeLowerRightCornerSelected(layerMatcher.GetLayerForPad(p)));

    public bool IsLowerRightCornerChecked
    {
        get => GetFromFirstObjectChecked(f => f.GetCustomShapeLowerRightCornerSelected(firstDataObjectLayer));

        set
        {
            updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p =>
            {
                var layer = layerMatcher.GetLayerForPad(p);
                // Same four-corner test, with the new value standing in for the lower-right
                // corner.
                var needsToIncludeRightAngleShapeSubType = p.GetCustomShapeUpperLeftCornerSelected(layer) && p.GetCustomShapeUpperRightCornerSelected(layer) && p.GetCustomShapeLowerLeftCornerSelected(layer) && value;

                shapeService.SetupRoundedRectangleShapeSubTypeAccordingToSelectedCorners(p, layer, needsToIncludeRightAngleShapeSubType, () =>
                {
                    p.SetCustomShapeLowerRightCornerSelectedOnLayer(layer, value);
                });
            }, Owner.PropertyId, "LayerSizesAndShapes", true);

            OnPropertyChanged(nameof(IsLowerRightCornerChecked));
            OnPropertyChanged(nameof(IsLowerRightCornerCheckedDefined));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Requires edit display mode and a custom shape on the first pad; other pads in the selection
    /// are not checked.
    /// </summary>
    public bool IsEditCustomShapeVisible => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Edit && GetFromFirstObjectChecked(f => shapeService.GetIsCustomShape(f, firstDataObjectLayer));

    /// <summary>
    /// Editing is offered only for a single selection, matching OnEditShape, which acts on the
    /// first pad alone.
    /// </summary>
    public bool IsEditCustomShapeAvailable => !IsMultiselect;

    /// <summary>
    /// Refreshes every binding whose value depends on the shape type: the donut switch, the size
    /// strings and their definedness, read-only state, corner availability, the corner flags and
    /// edit visibility.
    /// </summary>
    public void UpdateOnShapeChanged()
    {
        OnPropertyChanged(nameof(IsDonutShape));
        OnPropertyChanged(nameof(IsDonutShapeDefined));
        OnPropertyChanged(nameof(IsDefinedXSize));
        OnPropertyChanged(nameof(XSizeString));
        OnPropertyChanged(nameof(IsDefinedYSize));
        OnPropertyChanged(nameof(YSizeString));
        OnPropertyChanged(nameof(IsXySizeReadonly));
        OnPropertyChanged(nameof(IsCornersAvailable));
        OnPropertyChanged(nameof(IsUpperLeftCornerChecked));
        OnPropertyChanged(nameof(IsUpperRightCornerChecked));
        OnPropertyChanged(nameof(IsLowerLeftCornerChecked));
        OnPropertyChanged(nameof(IsLowerRightCornerChecked));
        OnPropertyChanged(nameof(IsEditCustomShapeVisible));
    }

    /// <summary>
    /// Opens the shape editor for the first pad on its display layer only.
    /// </summary>
    private void OnEditShape() => FirstObjectUnchecked.EditShape(firstDataObjectLayer);

    /// <summary>
    /// Yields the labels and values visible in the details area for text search, following the same
    /// visibility rules as the bindings.
    /// </summary>
    public IEnumerable<string> GetSearchableStringsForDetails()
    {
        yield return Resources.PadLayerEditor_Shape;
        if (IsEditCustomShapeVisible)
            yield return Resources.PadLayerEditor_EditShape;

        // Size labels are added only when donut-ness is defined; donuts add two labels, and
        // regular shapes add one combined X and Y label.
        if (IsDonutShapeDefined)
        {
            if (IsDonutShape)
            {
                yield return Resources.PadLayerEditor_Donut_OuterDiameter;
                yield return Resources.PadLayerEditor_Donut_Width;
            }
            else
                yield return Resources.XAndY;
        }

        // Without corners, the corner radius and corner labels are omitted and enumeration stops
        // here.
        if (!IsCornersAvailable)
            yield break;
        yield return Resources.PadLayerEditor_CornerRadius;
        if (IsCornerRadiusAbsAvailable)
        {
            // The current corner radius texts are searchable as well as the labels; the
            // null-forgiving operator assumes the getters return text at this point.
            yield return CornerRadiusPrimaryString!;
            yield return CornerRadiusSecondaryString!;
        }
        else
            yield return CornerRadiusLegacyString!;

        yield return Resources.PadLayerEditor_UpperLeft;
        yield return Resources.PadLayerEditor_UpperRight;
        yield return Resources.PadLayerEditor_LowerLeft;
        yield return Resources.PadLayerEditor_LowerRight;
    }
}
