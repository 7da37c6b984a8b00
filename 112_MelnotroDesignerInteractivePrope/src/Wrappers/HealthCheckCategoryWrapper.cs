/*
 * Presents one health check category to the property editor, combining the category data object's
 * issues with an enabled flag kept in the board's health check storage. Count, HasIssues,
 * WarningLevel and the visibility flags are computed on read, so the members that change their
 * inputs raise notifications for them. These are the enabled toggle, changes to the issue
 * collection, and the progress and error setters. Toggling IsEnabled also records an analytics
 * feature and raises IsEnabledChanged. Dispose detaches the collection handler attached in the
 * constructor.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums.HealthCheck;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

public class HealthCheckCategoryWrapper : BaseWrapper, IDisposable
{
    public HealthCheckCategoryWrapper(HealthCheckCategoryDataObject dataObject,
                                       Func<RT_PCB.IPCB_Board> boardGetter,
                                       IAnalyticsService analyticsService)
        : base(dataObject)
    {
        this.boardGetter = boardGetter;
        this.analyticsService = analyticsService;
        DataObject = dataObject;
        // The handler is attached to the data object's collection directly, since Issues is null
        // while the category is disabled or empty.
        if (DataObject.Issues != null)
        {
            DataObject.Issues.CollectionChanged += IssuesOnCollectionChanged;
        }
    }

    public void Dispose()
    {
        if (DataObject.Issues != null)
        {
            DataObject.Issues.CollectionChanged -= IssuesOnCollectionChanged;
        }
    }

    public int GroupOrderIndex { get; set; }

    public HealthCheckCategoryDataObject DataObject { get; }

    public string GroupName => DataObject.Description.GroupName;

    public string Name => DataObject.Description.Name;

    public ObservableCollection<HealthCheckIssueDataObject> Issues => HasIssues ? DataObject.Issues : null;

    public HealthCheckCategoryDescriptionDataObject Description => DataObject.Description;

    /// <summary>
    /// Zero while the category is disabled, so it shows no issues even if the data object still
    /// holds some; Issues then returns null as well.
    /// </summary>
    public int Count => IsEnabled ? DataObject.Issues.Count : 0;

    public bool HasIssues => Count != 0;

    public bool IsVisibleCountIssues => HasIssues && !InProgress && !IsCheckError;

    /// <summary>
    /// Disabled takes priority, then HasNotIssues when there are no issues; only an enabled
    /// category with issues reports the data object's own level, cast numerically to the sorting
    /// enum.
    /// </summary>
    public WarningLevelForSorting WarningLevel => !IsEnabled
        ? WarningLevelForSorting.Disabled
        : !HasIssues ? WarningLevelForSorting.HasNotIssues : (WarningLevelForSorting)DataObject.WarningLevel;

    public bool CanFixed => DataObject.CanFixed;

    public bool CanCrossProbe => DataObject.CanCrossProbe;

    public bool IsEnabled
    {
        get
        {
            // False when the storage cannot be reached, that is when the board is missing, is not
            // an IPCB_BoardEx2, or has no health check manager or storage.
            return GetSettingsStorage()?.GetHealthCheckEnabled(DataObject.Description.Id) ?? false;
        }
        set
        {
            // The storage is written and notifications are raised before IsEnabledChanged
            // subscribers are told, so handlers see the new value.
            SetIsEnabled(value);
            OnIsEnabledChanged(value);
        }
    }

    public event EventHandler<bool> IsEnabledChanged;

    public void SetIsEnabled(bool value)
    {
        GetSettingsStorage()?.SetHealthCheckEnabled(DataObject.Description.Id, value);
        NotifyPropertyChanged(nameof(IsEnabled));
        UpdateIssuesProperties();

        // The feature name is the category name with spaces removed plus Enable or Disable, so a
        // category named "Net Check" gives "NetCheck.Enable". Tracking is skipped when there is no
        // analytics service.
        analyticsService?.TrackRawFeature("PCB.HCM", DataObject.Description.Name.Replace(" ", "") + "." + (value ? "Enable" : "Disable"));
    }

    protected virtual void OnIsEnabledChanged(bool value)
    {
        IsEnabledChanged?.Invoke(this, value);
    }

    /// <summary>
    /// Does nothing while Issues is null, which covers disabled categories and those without
    /// issues; null entries are skipped.
    /// </summary>
    public void UpdateIssuesDescriptions()
    {
        if (Issues == null)
        {
            return;
        }
        foreach (var issue in Issues)
        {
            issue?.UpdateIssuesDescription();
        }
    }

    private readonly Func<RT_PCB.IPCB_Board> boardGetter;
    private readonly IAnalyticsService analyticsService;
    private bool inProgress = false;

    public bool IsCheckError
    {
        get => isCheckError;
        set
        {
            // IsVisibleErrorIcon and IsVisibleCountIssues depend on this flag, so they are
            // notified as well; the notifications fire even when the value is unchanged.
            isCheckError = value;
            NotifyPropertyChanged(nameof(IsCheckError));
            NotifyPropertyChanged(nameof(IsVisibleErrorIcon));
            NotifyPropertyChanged(nameof(IsVisibleCountIssues));
        }
    }    
    public bool IsVisibleErrorIcon => IsCheckError && !InProgress;
    public bool InProgress
    {
        get => inProgress;
        set
        {
            inProgress = value; 
            NotifyPropertyChanged(nameof(InProgress));
            NotifyPropertyChanged(nameof(IsVisibleErrorIcon));
            NotifyPropertyChanged(nameof(IsVisibleCountIssues));
        }
    }
    private bool isCheckError = false;

    private void IssuesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        UpdateIssuesProperties();
    }

    private RT_PCB.IPCB_HealthChecksStorage GetSettingsStorage()
    {
        // Resolves the board anew through the getter on each call.
        return (boardGetter.Invoke() as RT_PCB.IPCB_BoardEx2)?.GetHealthCheckManager()?.GetHealthChecksStorage();
    }

    private void UpdateIssuesProperties()
    {
        NotifyPropertyChanged(nameof(Count));
        NotifyPropertyChanged(nameof(HasIssues));
        NotifyPropertyChanged(nameof(IsVisibleCountIssues));
        NotifyPropertyChanged(nameof(WarningLevel));
    }
}
