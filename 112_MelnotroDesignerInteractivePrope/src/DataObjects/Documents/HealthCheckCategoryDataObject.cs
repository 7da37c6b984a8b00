/*
 * Models one health-check category and the issues found for it, together with a separate
 * description object. Create asks the health-check manager for the check's type trait. If the
 * trait is usable, Create builds a description and wraps the manager in a converter adapter.
 * AddIssues later passes each record through that converter and appends the results to an
 * observable collection, so bound views see each new issue.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums.HealthCheck;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services.HealthCheck.Converters;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents
{
    public class HealthCheckCategoryDataObject
    {
        private readonly IRecordToIssuesConverter converter;

        /// <summary>
        /// Returns null in three cases: when the manager is null, when it yields no trait for the
        /// id, or when that check is not active. Callers must handle a null category.
        /// </summary>
        public static HealthCheckCategoryDataObject Create(
            IPCB_HealthCheckManager healthCheckManager,
            THealthCheckId id,
            string groupName,
            string mainInfo,
            string howToFix,
            WarningLevel warningLevel,
            bool isFixViaRemoving = false)
        {
            var typeTrait = healthCheckManager?.GetHealthCheckTypeTrait(id);
            if (typeTrait is null || !typeTrait.IsHealthCheckActive())
            {
                return null;
            }

            // The display name comes from the trait's own description, while mainInfo and howToFix
            // are taken from the caller.
            var desc = new HealthCheckCategoryDescriptionDataObject(
                id,
                groupName,
                typeTrait.GetHealthCheckDescription(),
                mainInfo,
                howToFix);

            // Navigation and fix support are read from the trait once, here, and stay fixed on the
            // category.
            return new HealthCheckCategoryDataObject(
                desc,
                new HealthCheckConverterAdapter(healthCheckManager),
                warningLevel,
                typeTrait.IsNavigatable(),
                typeTrait.IsFixable(),
                isFixViaRemoving);
        }

        public HealthCheckCategoryDataObject(
            HealthCheckCategoryDescriptionDataObject description,
            IRecordToIssuesConverter converter,
            WarningLevel warningLevel,
            bool canCrossProbe,
            bool canFixed,
            bool isFixViaRemoving)
        {
            Description = description;
            Issues = new ObservableCollection<HealthCheckIssueDataObject>();
            this.converter = converter;
            WarningLevel = warningLevel;
            CanCrossProbe = canCrossProbe;
            CanFixed = canFixed;
            IsFixViaRemoving = isFixViaRemoving;
            // The fields are assigned before this check, but a null converter still aborts
            // construction with ArgumentNullException.
            if (this.converter is null)
            {
#pragma warning disable S112 // General exceptions should never be thrown
                throw new ArgumentNullException(nameof(converter));
#pragma warning restore S112 // General exceptions should never be thrown
            }
        }

        public bool CanFixed { get; }
        public bool IsFixViaRemoving { get; }
        public bool CanCrossProbe { get; }
        public WarningLevel WarningLevel { get; }

        public ObservableCollection<HealthCheckIssueDataObject> Issues { get; set; }

        public HealthCheckCategoryDescriptionDataObject Description { get; set; }

        /// <summary>
        /// Appends without clearing, so passing the same record twice adds its issues twice. Issues
        /// are added one at a time, and the observable collection raises one change notification
        /// per item.
        /// </summary>
        public void AddIssues(IPCB_HealthCheckRecord record, IPCB_Board board)
        {
            foreach (HealthCheckIssueDataObject item in converter.Get(record, board))
            {
                Issues.Add(item);
            }
        }
    }

    /// <summary>
    /// Plain mutable holder for the text shown for a category.
    /// </summary>
    public class HealthCheckCategoryDescriptionDataObject
    {
        public HealthCheckCategoryDescriptionDataObject(
            THealthCheckId id,
            string groupName,
            string name,
            string mainInfo,
            string howToFix)
        {
            Id = id;
            GroupName = groupName;
            Name = name;
            MainInfo = mainInfo;
            HowToFix = howToFix;
        }

        public THealthCheckId Id { get; set; }

        public string GroupName { get; set; }

        public string Name { get; set; }

        public string MainInfo { get; set; }

        public string HowToFix { get; set; }

        /// <summary>
        /// The constructor never sets Image, so it stays null until someone assigns it.
        /// </summary>
        public ImageSource Image { get; set; }
    }
}
