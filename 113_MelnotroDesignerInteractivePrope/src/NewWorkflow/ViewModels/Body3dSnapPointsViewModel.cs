/*
 * Shows the 3D snap points of a single selected PCB component body as an editable list and writes
 * every edit back to that body. The body stores its points in 1-based slots, so the `SnapPoints`
 * list holds one entry fewer than the body's snap count, and entry i maps to slot i + 1. `Update`
 * either rebuilds the list from the body or just refreshes its bindings. The add, delete and
 * average commands run through the shared update strategy and change the list and the body
 * together. Each `Body3dSnapPointViewModel` writes its own coordinate edits straight to its slot.
 */
#region References

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using DevExpress.Mvvm.Native;
using RT_PCB;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class Body3dSnapPointsViewModel : PropertyViewModelBase<Pcb3DBodyDataObject>,
        IStorageSettingsSource
    {
        private readonly IUpdateStrategy updateStrategy;

        private readonly string dataObjectTypeName;
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly ISettingsService settingsService;

        public Body3dSnapPointsViewModel(IReadOnlyList<Pcb3DBodyDataObject> dataObjects,
            ISettingsService settingsService, LengthValueConverter lengthFormatter,
            PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            // The settings service and the first object's type name are kept only to be handed
            // back by `GetStorageSettings`.
            this.settingsService = settingsService;
            dataObjectTypeName = FirstObjectUnchecked?.GetType().Name;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;
            AddSnapPointCommand = new SimpleCommand(AddSnapPoint);
            DeleteSnapPointCommand =
                new RelayCommand<object>(DeleteSnapPoint, o => SelectedSnapPoints.Count > 0);
            // Averaging needs at least two selected points, so `GetAverage3dPoint` never divides
            // by a count below two.
            AverageSnapPointCommand = new SimpleCommand(AverageSnapPoint, () => SelectedSnapPoints.Count > 1);
            // The unit is recorded here so that `Update` can tell when the measurement system has
            // changed and the formatted values must be rebuilt.
            usedMeasurementSystem = FirstObjectUnchecked.MeasurementSystem;
            UpdateSnapPoints();
        }

        public ObservableCollectionEx<Body3dSnapPointViewModel> SnapPoints { get; } =
            new ObservableCollectionEx<Body3dSnapPointViewModel>();

        public ObservableCollectionEx<Body3dSnapPointViewModel> SelectedSnapPoints { get; } =
            new ObservableCollectionEx<Body3dSnapPointViewModel>();

        public override string PropAutomationId => "Body3dSnapPoints";

        public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        /// <summary>
        /// A rebuild replaces every row view model. Otherwise the existing rows only re-raise all
        /// their properties, which keeps the list and its selection intact.
        /// </summary>
        public override void Update()
        {
            var unitChanged = usedMeasurementSystem != FirstObjectUnchecked.MeasurementSystem;
            usedMeasurementSystem = FirstObjectUnchecked.MeasurementSystem;
            if (unitChanged || NeedToUpdateSnapPoints())
            {
                UpdateSnapPoints();
            }
            else
            {
                SnapPoints.ForEach(point => point.RaisePropertyChanged(string.Empty));
            }

            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Body3d_AverageSnapPoints;
            yield return Resources.Add;
            yield return Resources.X;
            yield return Resources.Y;
            yield return Resources.Z;

            // Coordinates are formatted in the current unit so that searching matches the text the
            // user sees.
            foreach (var point in SnapPoints)
            {
                yield return (string)lengthFormatter.Convert(point.X, usedMeasurementSystem);
                yield return (string)lengthFormatter.Convert(point.Y, usedMeasurementSystem);
                yield return (string)lengthFormatter.Convert(point.Z, usedMeasurementSystem);
            }
        }

        /// <summary>
        /// The list is shown only when exactly one body is selected, because it edits a single
        /// body's points.
        /// </summary>
        protected override bool IsVisibleOverride() => DataObjectsChecked.Count() == 1;

        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
        {
            settingsServiceOut = settingsService;
            dataObjectTypeNameOut = dataObjectTypeName;
        }

        #region BodyProperties

        public Pcb3DBodyDataObject DataObject => DataObjectsChecked.FirstOrDefault();

        public IPCB_ComponentBody ComponentBody => DataObject?.ComponentBody;

        #endregion

        #region SnapPointsCommands

        public ICommand AddSnapPointCommand { get; }
        public ICommand DeleteSnapPointCommand { get; }
        public ICommand AverageSnapPointCommand { get; }

        #endregion

        #region Handling3dSnapPoints

        private MeasurementSystem usedMeasurementSystem;

        /// <summary>
        /// The list is stale if the lengths differ (count minus one, because slot 0 is not listed)
        /// or if any slot's coordinates or index differ. For example, a snap count of 4 expects
        /// three rows, compared against slots 1 to 3.
        /// </summary>
        private bool NeedToUpdateSnapPoints()
        {
            int snapCount = ComponentBody?.GetState_SnapCount() ?? 0;
            if (snapCount - 1 != SnapPoints.Count)
            {
                return true;
            }

            for (int point = 1; point < snapCount; point++)
            {
                var snapPoint = ComponentBody?.GetState_SnapPoint(point) ?? default(TCoordPoint3D);
                // A throwaway view model is built so that `Equals` compares data object, body,
                // coordinates and index in one call.
                if (!SnapPoints[point - 1].Equals(new Body3dSnapPointViewModel(DataObject, ComponentBody, point,
                        snapPoint)))
                {
                    return true;
                }
            }

            return false;
        }

        private void UpdateSnapPoints()
        {
            // Change events are held back while the list is cleared and refilled, so bindings do
            // not see every intermediate state.
            using (SnapPoints.DeclareSuppressChangeEventsBlock())
            {
                SnapPoints.Clear();
                int snapCount = ComponentBody?.GetState_SnapCount() ?? 0;
                // A count of 0 or 1 means no listed points, so the list stays empty.
                if (snapCount > 1)
                {
                    for (int point = 1; point < snapCount; point++)
                    {
                        var snapPoint = ComponentBody?.GetState_SnapPoint(point) ?? default(TCoordPoint3D);
                        var snapPointViewModel = new Body3dSnapPointViewModel(DataObject, ComponentBody, point,
                            snapPoint);
                        SnapPoints.Add(snapPointViewModel);
                    }
                }
            }
        }

        private void AddSnapPoint()
        {
            if (ComponentBody != null)
            {
                // The new point starts at the default coordinate and gets the next 1-based slot.
                // With three points it gets index 4.
                var point = new Body3dSnapPointViewModel(
                    DataObject, ComponentBody,
                    SnapPoints.Count + 1, default(TCoordPoint3D));

                updateStrategy.ExecuteUpdate<PcbPrimitiveDataObject>(
                    DataObjectsUnchecked.Cast<PcbPrimitiveDataObject>().ToReadOnlyCollection(), _ => Add(point),
                    PropertyId, nameof(AddSnapPointCommand), true);

                // Selecting the new point afterwards lets the user edit it straight away.
                SelectedSnapPoints.Clear();
                SelectedSnapPoints.Add(point);
            }
        }

        private void DeleteSnapPoint(object arg)
        {
            if (ComponentBody != null)
            {
                // The command argument is expected to be the grid's selected items. Anything else
                // yields no points, and nothing is deleted.
                var selectedItems = arg as IEnumerable<object>;
                var selectedSnapPoints =
                    (selectedItems
                        ?.OfType<SelectedGridItem>()
                        .Select(item => item.Item))
                    ?.OfType<Body3dSnapPointViewModel>()
                    .ToList();
                if (selectedSnapPoints != null)
                {
                    updateStrategy.ExecuteUpdate<PcbPrimitiveDataObject>(
                        DataObjectsUnchecked.Cast<PcbPrimitiveDataObject>().ToReadOnlyCollection(), _ =>
                        {
                            DeletePoints(selectedSnapPoints);
                            // Deletion shifts later points down, so their `Index` values must be
                            // renumbered, or their coordinate setters would write to the wrong
                            // slots.
                            RefreshPointIndices();
                        }, PropertyId, nameof(DeleteSnapPointCommand), true);
                }
            }
        }

        private void AverageSnapPoint()
        {
            if (ComponentBody != null)
            {
                // The average is taken before the selected points are deleted, because deleting
                // them empties `SelectedSnapPoints`.
                var avg3dPoint = GetAverage3dPoint(SelectedSnapPoints);
                Body3dSnapPointViewModel averagePoint = null;
                updateStrategy.ExecuteUpdate<PcbPrimitiveDataObject>(
                    DataObjectsUnchecked.Cast<PcbPrimitiveDataObject>().ToReadOnlyCollection(),
                    _ =>
                    {
                        DeletePoints(SelectedSnapPoints);
                        // `averagePoint` is assigned inside the update action so that it can be
                        // selected once the update has run.
                        averagePoint = new Body3dSnapPointViewModel(
                            DataObject, ComponentBody,
                            SnapPoints.Count + 1, avg3dPoint);

                        Add(averagePoint);
                        RefreshPointIndices();
                    }, PropertyId, nameof(AverageSnapPointCommand), true);

                SelectedSnapPoints.Clear();
                SelectedSnapPoints.Add(averagePoint);
            }
        }

        /// <summary>
        /// The list is appended first, so `SnapPoints.Count` afterwards is the new point's slot.
        /// With three points, adding one sets the snap count to 5 and writes slot 4.
        /// </summary>
        private void Add(Body3dSnapPointViewModel point)
        {
            SnapPoints.Add(point);
            DataObject?.InvokeDomainMethod(
                () =>
                {
                    ComponentBody?.SetState_SnapCount(SnapPoints.Count + 1);
                    ComponentBody?.SetState_SnapPoint(SnapPoints.Count, point.Point3d);
                });
        }

        /// <summary>
        /// The given list is emptied as its points are removed. Only the slots from the lowest
        /// removed position onward are rewritten, since earlier slots do not move.
        /// </summary>
        private void DeletePoints(IList<Body3dSnapPointViewModel> points)
        {
            if (points == null)
            {
                return;
            }

            // Starting at the last position means that, if no point is found, at most the final
            // slot is rewritten.
            int minIndex = SnapPoints.Count - 1;
            while (points.Count > 0)
            {
                var lastDeleted = points[0];
                // IndexOf returns -1 for a point not in SnapPoints, which leaves minIndex as it
                // is.
                var deletedIndex = SnapPoints.IndexOf(lastDeleted);
                if (deletedIndex >= 0)
                {
                    minIndex = Math.Min(minIndex, deletedIndex);
                }
                SnapPoints.Remove(lastDeleted);
                points.Remove(lastDeleted);
            }

            DataObject?.InvokeDomainMethod(
                () =>
                {
                    // Example: five points, removing list positions 1 and 3. This leaves three
                    // points and `minIndex` 1, so the snap count is set to 4 and slots 2 and 3
                    // receive the shifted points.
                    ComponentBody?.SetState_SnapCount(SnapPoints.Count + 1);
                    for (int i = minIndex; i < SnapPoints.Count; i++)
                    {
                        ComponentBody?.SetState_SnapPoint(i + 1, SnapPoints[i].Point3d);
                    }
                });
        }

        /// <summary>
        /// Sums the integer coordinates and divides with integer division, which truncates. For x
        /// values of 10 and 15 the result is 25 / 2 = 12.
        /// </summary>
        private TCoordPoint3D GetAverage3dPoint(IList<Body3dSnapPointViewModel> points)
        {
            var average = new TCoordPoint3D()
            {
                x = 0, y = 0, z = 0,
            };
            foreach (var point in points)
            {
                average.x += (int)point.X;
                average.y += (int)point.Y;
                average.z += (int)point.Z;
            }

            average.x /= points.Count;
            average.y /= points.Count;
            average.z /= points.Count;

            return average;
        }

        private void RefreshPointIndices()
        {
            for (int i = 0; i < SnapPoints.Count; i++)
            {
                SnapPoints[i].Index = i + 1;
            }
        }

        #endregion
    }

    /// <summary>
    /// One row in the snap point list, tied to a slot of the body through `Index`. It holds a copy
    /// of the coordinates, and each coordinate edit writes the whole point back to that slot.
    /// </summary>
    internal class Body3dSnapPointViewModel : NotifyPropertyChangedBase, IEquatable<Body3dSnapPointViewModel>
    {
        private readonly Pcb3DBodyDataObject dataObject;
        private readonly IPCB_ComponentBody componentBody;
        private TCoordPoint3D snapPoint;
        private int index;

        public Body3dSnapPointViewModel(Pcb3DBodyDataObject dataObject, IPCB_ComponentBody componentBody, int index,
            TCoordPoint3D snapPoint)
        {
            this.dataObject = dataObject;
            this.componentBody = componentBody;
            Index = index;
            this.snapPoint = snapPoint;
        }

        public TCoordPoint3D Point3d => snapPoint;

        public MeasurementSystem MeasurementSystem => dataObject.MeasurementSystem;

        /// <summary>
        /// `Index` is the body's 1-based slot number and is renumbered after deletions.
        /// </summary>
        public int Index
        {
            get => index;
            set => Set(ref index, value);
        }

        public SmartNumericValue<int> X
        {
            get => snapPoint.x;
            set
            {
                // A calculated entry is seeded with the current coordinate before it is computed,
                // so the expression is evaluated relative to the existing value.
                if (value.IsCalculated)
                {
                    value.SetNumericParam(snapPoint.x);
                }

                snapPoint.x = value.Compute();
                dataObject?.InvokeDomainMethod(() => componentBody?.SetState_SnapPoint(Index, snapPoint));
                RaisePropertyChanged(nameof(X));
                // The unit-dependent display is refreshed alongside the coordinate.
                RaisePropertyChanged(nameof(MeasurementSystem));
            }
        }

        public SmartNumericValue<int> Y
        {
            get => snapPoint.y;
            set
            {
                if (value.IsCalculated)
                {
                    value.SetNumericParam(snapPoint.y);
                }

                snapPoint.y = value.Compute();
                dataObject?.InvokeDomainMethod(() => componentBody?.SetState_SnapPoint(Index, snapPoint));
                RaisePropertyChanged(nameof(Y));
                RaisePropertyChanged(nameof(MeasurementSystem));
            }
        }

        public SmartNumericValue<int> Z
        {
            get => snapPoint.z;
            set
            {
                if (value.IsCalculated)
                {
                    value.SetNumericParam(snapPoint.z);
                }

                snapPoint.z = value.Compute();
                dataObject?.InvokeDomainMethod(() => componentBody?.SetState_SnapPoint(Index, snapPoint));
                RaisePropertyChanged(nameof(Z));
                RaisePropertyChanged(nameof(MeasurementSystem));
            }
        }

        /// <summary>
        /// Data object and body are compared by reference. The index takes part, so the same
        /// coordinates in another slot count as different.
        /// </summary>
        public bool Equals(Body3dSnapPointViewModel other)
        {
            if (other == null)
            {
                return false;
            }

            return dataObject == other.dataObject && componentBody == other.componentBody &&
                   snapPoint.x == other.snapPoint.x &&
                   snapPoint.y == other.snapPoint.y && snapPoint.z == other.snapPoint.z && Index == other.Index;
        }
    }
}
