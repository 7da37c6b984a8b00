/*
 * Sends property-panel usage events and timings to a shared analytics monitor under one scope.
 * Each event becomes a dotted feature name built from the object's domain, object type, property
 * and optional extras. Most methods return early when analytics is disabled, when the first
 * selected object is not in the Schematic or Pcb domain, or when a duration is 150 or less. Every
 * report ends in TrackFeature or TrackFeatureValue, which also writes a trace line to a static
 * logger; the monitor and logger are static and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_AnalyticsMonitorInterface;
using RT_LoggerInterfaces;
using ILogger = RT_LoggerInterfaces.ILogger;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.Services;

/// <summary>
/// This service is wrapper over base InstrumentationService for custom tracking needs
/// </summary>
// ReSharper disable once ClassNeverInstantiated.Global
[ExcludeFromCodeCoverage]
internal class AnalyticsService : IAnalyticsService
{
    /// <summary>
    /// Durations at or below this are dropped by ReportTime and
    /// ReportPropertyEditingTimeNewWorkflow: a value of 150 is discarded and 151 is reported.
    /// </summary>
    private const int MinimumReportTime = 150;
    /// <summary>
    /// Scope used by every tracking call here except TrackRawFeature, which takes its scope from
    /// the caller.
    /// </summary>
    private const string InteractivePropertiesAnalyticsScopeName = "PropertiesPanelAttributeModification";
    [DllImport("kernel32.dll", EntryPoint = "AllocConsole")]
    public static extern bool AllocConsole();

    /// <summary>
    /// Domain-filtered reports go out only for objects whose domain is in this set.
    /// </summary>
    private static HashSet<DataObjectDomain> domainsForAnalytic = new()
    {
        DataObjectDomain.Schematic,
        DataObjectDomain.Pcb
    };

    /// <summary>
    /// Obtained once when the type is initialized; Enabled queries it on each call, so a change to
    /// the monitor's setting takes effect without recreating the service.
    /// </summary>
    private static IAnalyticsMonitor analyticsMonitor = DXP.GlobalVars.Client.GetClientAPI().GetAnalyticsMonitor();
    private static ILogger logger = DXP.GlobalVars.Client.GetClientAPI().GetLogManager().CreateLogger("IPP.Statistics");

    /// <summary>
    /// Callers pass the result of FirstOrDefault straight in, so a null object must give false.
    /// </summary>
    public bool IsDomainSupported(IDataObject dataObject)
    {
        if (dataObject == null)
        {
            return false;
        }

        return domainsForAnalytic.Contains(dataObject.GetDomain());
    }

    /// <summary>
    /// Reports that some property has been changed with that new value.
    /// </summary>
    public void ReportPropertyValueChanged(IViewModel viewModel, string propertyName)
    {
        // Changing in several similar objects. Report type of only one of them.
        var dataObject = viewModel?.DataObjects?.FirstOrDefault();
        if (dataObject != null)
        {
            ReportPropertyValueChanged(dataObject, viewModel?.DataObjectTypeDisplayName, propertyName);
        }
    }
        
    /// <summary>
    /// Example: a Pcb object with objectTypeName "Track" and property "Width" is reported as
    /// "Pcb.Track.Width"; a null objectTypeName gives an empty middle segment, "Pcb..Width".
    /// </summary>
    public void ReportPropertyValueChanged(IDataObject dataObject, string? objectTypeName, string propertyName)
    {
        if (!Enabled || !IsDomainSupported(dataObject))
        {
            return;
        }

        if (dataObject != null)
        {
            TrackFeature(InteractivePropertiesAnalyticsScopeName,
                $"{dataObject.GetDomain()}.{objectTypeName}.{propertyName}");
        }
    }

    /// <summary>
    /// Checks neither Enabled nor the domain; the caller supplies the whole prefix, so "A.B" and
    /// "Width" give "A.B.Width".
    /// </summary>
    public void ReportPropertyValueChangedNewWorkflow(string logPrefix, string propertyName)
    {
        TrackFeature(InteractivePropertiesAnalyticsScopeName, logPrefix + "." + propertyName);
    }

    /// <summary>
    /// The literal "VariousObjects" replaces the type name, e.g. "Schematic.VariousObjects.Width",
    /// because the selection mixes object types.
    /// </summary>
    public void ReportCombinedSelectionPropertyEditing(IViewModel viewModel, string propertyName)
    {
        if (!Enabled)
        {
            return;
        }

        var dataObject = viewModel?.DataObjects?.FirstOrDefault();
        if (!IsDomainSupported(dataObject))
        {
            return;
        }

        if (dataObject != null)
        {
            TrackFeature(InteractivePropertiesAnalyticsScopeName,
                $"{dataObject.GetDomain()}.VariousObjects.{propertyName}");
        }
    }

    public void ReportPropertyEditingTime(IViewModel viewModel, string propertyName, long value)
    {
        if (!Enabled)
        {
            return;
        }

        // An empty additionalData makes ReportTime choose the naming that depends on how many
        // objects are selected.
        ReportTime(viewModel, propertyName, string.Empty, value);
    }

    /// <summary>
    /// No Enabled or domain check here; Convert.ToInt32 throws OverflowException for values above
    /// int.MaxValue.
    /// </summary>
    public void ReportPropertyEditingTimeNewWorkflow(string logPrefix, string propertyName, long value)
    {
        if (value <= MinimumReportTime)
        {
            return;
        }
            
        TrackFeatureValue(InteractivePropertiesAnalyticsScopeName, logPrefix + "." + propertyName,
            Convert.ToInt32(value));
    }

    public void ReportCommandExecutingTime(IViewModel viewModel, string propertyName, string parameters, long value)
    {
        if (!Enabled)
        {
            return;
        }

        // With non-empty parameters, ReportTime inserts them between type and property, e.g.
        // "Pcb.Track.<parameters>.Width".
        ReportTime(viewModel, propertyName, parameters, value);
    }

    /// <summary>
    /// Not gated by Enabled or by MinimumReportTime; only the domain filter applies.
    /// </summary>
    public void ReportSelectionTime(IViewModel viewModel, long ippTime, long totalTime)
    {
        var dataObject = viewModel?.DataObjects?.FirstOrDefault();
        if (!IsDomainSupported(dataObject))
        {
            return;
        }
            
        if (dataObject != null)
        {
            // String "Dialog" is added when property panel is open in dialog window.
            var objectType = viewModel?.DataObjectTypeDisplayName?.Replace(" ", string.Empty) ??
                             viewModel?.GetType().Name;
            // Enum name text, such as "Pcb", starts the feature name.
            var domain = dataObject.GetDomain().ToString();
            var predialog = string.Empty;
            // Example: a Schematic selection of "Net Label" shown in a dialog gives
            // "Schematic.Dialog.NetLabel.Selection".
            if (viewModel.IsDialogMode)
            {
                predialog = ".Dialog";
            }

            // The null-conditional comparison is false when DataObjects is null, so the
            // single-object name is used.
            var statisticName = viewModel?.DataObjects?.Count() > 1
                ? $"{domain}{predialog}.{objectType}.VariousObjects.Selection"
                : $"{domain}{predialog}.{objectType}.Selection";

            // totalTime in ms <= Time of handling event "PropertySystem:RefreshData" + Time of rendering IPP.
            TrackFeatureValue(InteractivePropertiesAnalyticsScopeName, statisticName, Convert.ToInt32(totalTime));
            // Example: totalTime 300 and ippTime 120 log wpfTime=180.
            logger.Debug($"{statisticName} : ippTime={ippTime} ms, wpfTime={totalTime - ippTime} ms, totalTime={totalTime} ms");
        }
    }

    public void ReportNewWorkflowSelectionTime(string logPrefix, long totalTime, long blockingTime)
    {
        // Unlike ReportSelectionTime, no domain filter and no ".Dialog" or "VariousObjects"
        // segments are added.
        TrackFeatureValue(InteractivePropertiesAnalyticsScopeName, logPrefix + ".Selection", Convert.ToInt32(totalTime));
        logger.Debug($"{logPrefix}.Selection : ippTime={blockingTime} ms, wpfTime={totalTime - blockingTime} ms, totalTime={totalTime} ms");
    }

    /// <summary>
    /// Shared by both editing- and command-time reports. The order is threshold first, then domain,
    /// then naming, so short durations never touch the view model.
    /// </summary>
    private void ReportTime(IViewModel viewModel, string propertyName, string additionalData, long value)
    {
        if (value <= MinimumReportTime)
        {
            // Filtering repaints of IPP which produced by IPP itself.
            return;
        }

        var dataObject = viewModel?.DataObjects?.FirstOrDefault();
        if (!IsDomainSupported(dataObject))
        {
            return;
        }

        if (dataObject != null)
        {
            // String "Dialog" is added when property panel is open in dialog window.
            var objectType = viewModel?.DataObjectTypeDisplayName?.Replace(" ", string.Empty) ??
                             viewModel?.GetType().Name;
            var domain = dataObject.GetDomain().ToString();

            if (string.IsNullOrEmpty(additionalData))
            {
                // "VariousObjects" is added only on this branch; with additionalData the name
                // ignores how many objects are selected.
                TrackFeatureValue(InteractivePropertiesAnalyticsScopeName,
                    viewModel?.DataObjects?.Count() > 1
                        ? $"{domain}.{objectType}.VariousObjects.{propertyName}"
                        : $"{domain}.{objectType}.{propertyName}",
                    Convert.ToInt32(value));
            }
            else
            {
                // Convert.ToInt32 throws OverflowException if value exceeds int.MaxValue.
                TrackFeatureValue(InteractivePropertiesAnalyticsScopeName,
                    $"{domain}.{objectType}.{additionalData}.{propertyName}",
                    Convert.ToInt32(value));
            }
        }
    }

    /// <summary>
    /// The <see cref="IAnalyticsService.ReportPrimitivePreviewShown"/> custom realization.
    /// </summary>
    /// <param name="documentType">The type of document.</param>
    /// <param name="primitive">The property name.</param>
    /// <param name="value">Is preview shown.</param>
    public void ReportPrimitivePreviewShown(string documentType, string primitive, bool value)
    {
        if (!Enabled)
        {
            return;
        }

        // Example: documentType "Pcb", primitive "Track", true gives "Pcb.Track.Preview.Show".
        var valueScope = value ? "Show" : "Hide";
        TrackFeature(InteractivePropertiesAnalyticsScopeName, $"{documentType}.{primitive}.Preview.{valueScope}");
    }

    public bool Enabled => analyticsMonitor.GetEnabled();

    /// <summary>
    /// Record feature without any modifications. Please control content and length of scope and feature yourself.
    /// </summary>
    public void TrackRawFeature(string scope, string feature)
    {
        if (!Enabled)
        {
            return;
        }
            
        TrackFeature(scope, feature);
    }

    /// <summary>
    /// Track feature without any kind of locallization
    /// </summary>
    /// <param name="scope"></param>
    /// <param name="feature"></param>
    /// <param name="value"></param>
    private void TrackFeatureValue(string scope, string feature, int value)
    {
        // LOCALOK
        analyticsMonitor.TrackFeatureValue(scope, feature, value);
        // Trace output looks like "PropertiesPanelAttributeModification.Pcb.Track.Width=200".
        logger.Trace($"{scope}.{feature}={value}");
    }

    /// <summary>
    /// Track feature without any kind of locallization
    /// </summary>
    /// <param name="scope"></param>
    /// <param name="feature"></param>
    private void TrackFeature(string scope, string feature)
    {
        // Every count-style report in this class passes through here and adds one trace line.
        analyticsMonitor.TrackFeature(scope, feature);
        logger.Trace(scope + "." + feature);
    }
}
