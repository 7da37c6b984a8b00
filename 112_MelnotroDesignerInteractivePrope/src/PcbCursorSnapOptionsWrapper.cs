/*
 * Exposes a PCB cursor snap options object, taken as IPCB_CursorSnapOptions from WrappedObject, as
 * bindable properties. Getters read GetState_ values and fall back to 0, false or Disable when
 * there is no options object. Setters skip when there is no options object. Otherwise they write
 * SetState_ values inside InvokeDomainMethod, then raise change notices for the edited property
 * and for the properties that derive from it. The electrical grid range is either a fixed length
 * or a nonzero multiplier: SelectedSnapRange maps that pair onto preset entries, and ManualItem
 * shows it as text. The snapping object list is built lazily and dropped whenever the snap to
 * objects mode changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;
using GraphicalInterface;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using DXP;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbCursorSnapOptionsWrapper : PcbMeasurementInterfaceWrapper, INotifyObject
    {
        /// <summary>
        /// Each instance builds its own preset list once, through the property initializer that
        /// calls GetSnapRanges; SelectedSnapRange searches it.
        /// </summary>
        public IEnumerable<PcbSnapRangeWrapper> SnapRanges { get; } = GetSnapRanges();

        /// <summary>
        /// Holds the data object that InvokeDomainMethod runs setter work through. It stays null
        /// with the string constructor, or when the provider is not an IDataObject, so the write
        /// paths need an instance built with the first constructor.
        /// </summary>
        private readonly IDataObject container = null;

        public PcbCursorSnapOptionsWrapper(object containedObject, IMeasurementSystemProvider pcbDataObject) 
            : base(containedObject, pcbDataObject)
        {
            container = pcbDataObject as IDataObject;
        }

        public PcbCursorSnapOptionsWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject) 
            : base(emptyValue, pcbDataObject)
        {
        }

        /// <summary>
        /// One shared converter turns internal length integers into text in the current measurement
        /// system, and turns such text back.
        /// </summary>
        private static Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters.LengthValueConverter lengthConverter
            = new LengthValueConverter();

        /// <summary>
        /// Cached result of GetSnappingObjects; null means the next read of SnappingObjects
        /// rebuilds it, which RaiseSnappingObjectsChanged relies on.
        /// </summary>
        private IEnumerable<PcbSnappingObjectWrapper> snappingObjects;
        public IEnumerable<PcbSnappingObjectWrapper> SnappingObjects
        {
            get
            {
                return
                    snappingObjects ??
                    (snappingObjects = GetSnappingObjects());
            }
        }
        /// <summary>
        /// The getter shows the matching preset's text when the current range or multiplier equals
        /// a preset, otherwise it formats ElectricalGridRange. For example, a fixed range with no
        /// preset entry comes back as a length string in the active units.
        /// </summary>
        public string ManualItem
        {
            get
            {
                if (SelectedSnapRange != null)
                {
                    return SelectedSnapRange.ToString(PcbDataObject.MeasurementSystem);
                }
                return
                    (string)
                    lengthConverter.Convert(ElectricalGridRange, PcbDataObject.MeasurementSystem);
            }
            set
            {
                // Typed text applies only when the current settings match no preset, or when the
                // last value given to SelectedSnapRange was null, so free text does not override a
                // picked preset.
                if (SelectedSnapRange == null || previewValue == null)
                {
                    ElectricalGridRange = Convert.ToInt32(lengthConverter.ConvertBack(value, PcbDataObject.MeasurementSystem));
                    // Clearing the multiplier puts the grid back in fixed mode, so UsagesGridMult
                    // turns false and SelectedSnapRange compares against fixed presets.
                    ElectricalGridMult = 0;
                    NotifyPropertyChanged("ManualItem");
                    NotifyPropertyChanged("ElectricalGridRange");
                }
            }
        }
        /// <summary>
        /// Both text properties are formatted with the measurement system, so bound views must
        /// reread them when it changes.
        /// </summary>
        protected override void MeasurementSystemChanged(MeasurementSystem measurement)
        {
            base.MeasurementSystemChanged(measurement);
            NotifyPropertyChanged("ManualItem");
            NotifyPropertyChanged("NearDistanceText");
        }

        /// <summary>
        /// Last value passed to the SelectedSnapRange setter, null included, because the setter
        /// stores it before its null checks; the ManualItem setter reads it.
        /// </summary>
        PcbSnapRangeWrapper previewValue;

        private IPCB_CursorSnapOptions Options
        {
            get { return WrappedObject as IPCB_CursorSnapOptions; }
        }

        public PcbSnapRangeWrapper SelectedSnapRange
        {
            // Multiplier mode is chosen when the multiplier is nonzero. For example, a multiplier
            // of 0.5 returns the 0.5 preset. With the multiplier at 0 and the range equal to the
            // converted 25 imperial preset, that preset is returned. Matching uses exact equality,
            // so any other value yields null.
            get
            {
                if (UsagesGridMult)
                {
                    return SnapRanges.FirstOrDefault(r => r.Type == PcbSnapRangeType.Multiplier && (double)r.Value == ElectricalGridMult);
                }
                return SnapRanges.FirstOrDefault(r => r.Type == PcbSnapRangeType.Fixed && (int)r.Value == ElectricalGridRange);
            }

            set
            {
                // Stored first so that a null selection is remembered too.
                previewValue = value;

                if (value == null || Options == null)
                {
                    return;
                }

                switch (value.Type)
                {
                    case PcbSnapRangeType.Fixed:
                        // Range and multiplier are written together with the inactive one set to
                        // 0, so the getter's UsagesGridMult test picks the same branch on the next
                        // read.
                        InvokeDomainMethod(() =>
                        {
                            Options.SetState_ElectricalGridRange((int)value.Value);
                            Options.SetState_ElectricalGridMult((double)0);
                        });
                        NotifyPropertyChanged("ManualItem");
                        NotifyPropertyChanged("ElectricalGridRange");
                        break;
                    case PcbSnapRangeType.Multiplier:
                        InvokeDomainMethod(() =>
                        {
                            Options.SetState_ElectricalGridRange((int)0);
                            Options.SetState_ElectricalGridMult((double)value.Value);
                        });
                        NotifyPropertyChanged("ManualItem");
                        NotifyPropertyChanged("ElectricalGridRange");
                        break;
                    default:
                        // Only Fixed and Multiplier entries exist in SnapRanges, so any other type
                        // is rejected here.
                        throw new UnexpectedCaseException();
                }
            }
        }

        #region SnapOptions properties

        /// <summary>
        /// The setting for Cursor Snap's proximity distance.
        /// </summary>
        public int NearDistance
        {
            // The value is in internal length units; NearDistanceText presents it in the current
            // measurement system.
            get { return Options?.GetState_NearDistance() ?? 0; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_NearDistance(value));
                NotifyPropertyChanged("NearDistance");
            }
        }

        public string NearDistanceText
        {
            get 
            {
                return (string)lengthConverter.Convert(NearDistance, PcbDataObject.MeasurementSystem);
            }
            set
            {
                // Parsed text goes through the NearDistance setter, so the null check and the
                // domain call there apply to typed values as well.
                NearDistance = Convert.ToInt32(lengthConverter.ConvertBack(value, PcbDataObject.MeasurementSystem));
            }
        }

        /// <summary>
        /// Determines if snapping to visible grids is enabled.
        /// </summary>
        public bool SnapToGrids
        {
            get { return Options?.GetState_GridSnapEnabled() ?? false; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_GridSnapEnabled(value));
                NotifyPropertyChanged("SnapToGrids");
            }
        }

        /// <summary>
        /// Determines if snapping to guides (those created manually by the designer, e.g. by dragging from the ruler
        /// into the design area) is enabled.
        /// </summary>
        public bool SnapToGuides
        {
            get 
            { 
                // Reports true only when both manual guide snapping and point guide snapping are
                // on; the setter writes the same value to both so they stay in step.
                return
                    Options != null &&
                    Options.GetState_ManualGuideSnapEnabled() &&
                    Options.GetState_PointGuideEnabled();
            }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() =>
                    {
                        Options.SetState_ManualGuideSnapEnabled(value);
                        Options.SetState_PointGuideEnabled(value);
                    });
                NotifyPropertyChanged("SnapToGuides");
            }
        }

        public bool SnapToAxises
        {
            get { return Options?.GetState_ObjectGuideSnapEnabled() ?? false; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_ObjectGuideSnapEnabled(value));
                NotifyPropertyChanged("SnapToAxises");
            }
        }

        public SnapToObjectsMode SnapToObjects
        {
            get
            {
                // A disabled electrical grid gives Disable no matter how the all layers flag is
                // set; only an enabled grid is split into AllLayers and CurrentLayer.
                if (Options == null || !Options.GetState_ElectricalGridEnabled())
                {
                    return SnapToObjectsMode.Disable;
                }
                else 
                {
                    if (Options.GetState_ElectricalGridUseAllLayers())
                    {
                        return SnapToObjectsMode.AllLayers;
                    }
                    return SnapToObjectsMode.CurrentLayer;
                }
            }

            set
            {
                if (Options == null)
                {
                    return;
                }

                // Choosing any mode other than Disable also turns on object guide snapping, which
                // SnapToAxises reads. Picking CurrentLayer clears the all layers flag. Disable
                // clears all three flags.
                InvokeDomainMethod(() =>
                    {
                        Options.SetState_ElectricalGridEnabled(value != SnapToObjectsMode.Disable);
                        Options.SetState_ObjectGuideSnapEnabled(value != SnapToObjectsMode.Disable);
                        Options.SetState_ElectricalGridUseAllLayers(value == SnapToObjectsMode.AllLayers);
                    });
                NotifyPropertyChanged("SnapToObjects");
                // These properties are read from the flags written above, so they are announced
                // here, and the snapping object list is dropped so it is rebuilt for the new mode.
                NotifyPropertyChanged("SnapToBoardOutlineEnabled");
                NotifyPropertyChanged("SnapToAxises");
                NotifyPropertyChanged("AllObjectsEnabled");
                RaiseSnappingObjectsChanged();
            }
        }

        public bool SnapToBoardOutlineEnabled
        {
            // True whenever the electrical grid is enabled, since SnapToObjects reports Disable
            // exactly when that flag is off.
            get { return SnapToObjects != SnapToObjectsMode.Disable; }
        }

        public bool SnapToBoardOutline
        {
            get { return Options?.GetState_ElectricalGridSnapToBoardOutline() ?? false; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_ElectricalGridSnapToBoardOutline(value));
                NotifyPropertyChanged("SnapToBoardOutline");
            }
        }

        /// <summary>
        /// The setting for Electrical Grid's snap range         
        /// </summary>
        public int ElectricalGridRange
        {
            // Fixed snap range in internal length units; it is 0 in multiplier mode because
            // SelectedSnapRange zeroes it there.
            get { return Options?.GetState_ElectricalGridRange() ?? 0; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_ElectricalGridRange(value));
                NotifyPropertyChanged("ElectricalGridRange");
            }
        }

        public double ElectricalGridMult
        {
            get { return Options?.GetState_ElectricalGridMult() ?? 0; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_ElectricalGridMult(value));
                NotifyPropertyChanged("ElectricalGridMult");
                // UsagesGridMult is derived from this value, so it changes with it.
                NotifyPropertyChanged("UsagesGridMult");
            }
        }

        public bool UsagesGridMult
        {
            // Any nonzero multiplier, negative included, selects multiplier mode; exactly 0
            // selects fixed mode.
            get { return Math.Abs(ElectricalGridMult) > 0; }
        }

        public bool SnappingToAxises
        {

            // Like the other getters this returns a default when Options is null.
            get { return Options?.GetState_SnappingEntity(TSnappingEntity.aPCB_SNAPPING_ENTITY_AXIAL) ?? false; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_SnappingEntity(TSnappingEntity.aPCB_SNAPPING_ENTITY_AXIAL, value));
                NotifyPropertyChanged("SnappingToAxises");
            }
        }

        public bool SnappingToGrids
        {

            // Reads one member of the options' snapping entity set, like the axial and guide
            // properties beside it.
            get { return Options?.GetState_SnappingEntity(TSnappingEntity.aPCB_SNAPPING_ENTITY_GRID) ?? false; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_SnappingEntity(TSnappingEntity.aPCB_SNAPPING_ENTITY_GRID, value));
                NotifyPropertyChanged("SnappingToGrids");
            }
        }

        public bool SnappingToGuides
        {
            get { return Options?.GetState_SnappingEntity(TSnappingEntity.aPCB_SNAPPING_ENTITY_GUIDE) ?? false; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_SnappingEntity(TSnappingEntity.aPCB_SNAPPING_ENTITY_GUIDE, value));
                NotifyPropertyChanged("SnappingToGuides");
            }
        }
        
        /// <summary>
        /// Re-announces every bindable property after the options change from outside this wrapper.
        /// Reading SnappingObjects here builds the list if it was dropped, and then each entry
        /// refreshes its own properties.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("SnapToObjects");
            NotifyPropertyChanged("SnapToBoardOutline");
            NotifyPropertyChanged("SnapToArcCenters");
            NotifyPropertyChanged("ElectricalGridRange");
            NotifyPropertyChanged("AllObjectsEnabled");
            NotifyPropertyChanged("ElectricalGridMult");
            NotifyPropertyChanged("UsagesGridMult");
            NotifyPropertyChanged("SnapToBoardOutlineEnabled");
            NotifyPropertyChanged("SnappingToAxises");
            NotifyPropertyChanged("SnappingToGrids");
            NotifyPropertyChanged("SnappingToGuides");
            NotifyPropertyChanged("ManualItem");
            NotifyPropertyChanged("NearDistance");
            NotifyPropertyChanged("NearDistanceText");
            NotifyPropertyChanged("SnapToGrids");
            NotifyPropertyChanged("SnapToGuides");
            NotifyPropertyChanged("SnapToAxises");
            if (SnappingObjects != null)
                foreach (var snappingObject in SnappingObjects)
                    snappingObject.NotifyPropertiesChanged();
        }

        public bool AllObjectsEnabled
        {
            // Shares the electrical grid enabled flag with SnapToObjects. The setter writes the
            // flag directly when an options object exists and raises no notice itself.
            get { return Options?.GetState_ElectricalGridEnabled() ?? false; }
            set
            {
                Options?.SetState_ElectricalGridEnabled(value);
            }
        }

        public bool SnapToArcCenters
        {
            get { return Options?.GetState_ElectricalGridSnapToArcCenters() ?? false; }
            set
            {
                if (Options == null)
                {
                    return;
                }
                InvokeDomainMethod(() => Options.SetState_ElectricalGridSnapToArcCenters(value));
                NotifyPropertyChanged("SnapToArcCenters");
            }
        }

        /// <summary>
        /// Returns an empty array when there is no options object, so Contains in
        /// GetSnappingEntityEnabled then gives false.
        /// </summary>
        public TSnappingEntity[] GetSnappingEntities()
        {
            return Options != null ? 
                Options.GetState_SnappingEntitySet().GetValues() : 
                new TSnappingEntity[0];
        }

        public void SetSnappingEntities(TSnappingEntity[] snapentity)
        {
            // Replaces the whole set with the given entities; with no options object nothing
            // happens.
            Options?.SetState_SnappingEntitySet(new TSnappingEntitySet(snapentity));
        }

        public bool GetSnappingEntityEnabled(TSnappingEntity snapentity)
        {
            return GetSnappingEntities().Contains(snapentity);
        }

        /// <summary>
        /// Read, modify and write through a HashSet, so adding an entity already present or
        /// removing one that is absent leaves the set as it was, and duplicates in the current set
        /// collapse. The order of the written array follows the HashSet, not the previous set.
        /// </summary>
        public void SetSnappingEntityEnabled(TSnappingEntity snapentity, bool value)
        {
            HashSet<TSnappingEntity> hashSet = new HashSet<TSnappingEntity>(GetSnappingEntities());
            if (value)
            {
                hashSet.Add(snapentity);
            }
            else
            {
                hashSet.Remove(snapentity);
            }
            SetSnappingEntities(hashSet.ToArray());
        }

        #endregion

        public void InvokeDomainMethod(Action method)
        {
            // Runs the action through the container's InvokeDomainMethod_WithoutModify, which the
            // setters wrap their SetState_ calls in; container must be non-null.
            container.InvokeDomainMethod_WithoutModify(method);
        }

        /// <summary>
        /// Gets the set of snap range options.
        /// </summary>
        private static IEnumerable<PcbSnapRangeWrapper> GetSnapRanges()
        {
            // Nine fixed presets come first: five imperial numbers (10, 20, 25, 50, 100) and four
            // metric decimals (0.25 to 2.5), each converted to internal integer units. Four
            // multipliers (0.25, 0.5, 0.75, 1) follow. The fixed values are compared to
            // ElectricalGridRange as ints and the multipliers to ElectricalGridMult as doubles.
            return new List<PcbSnapRangeWrapper>()
            {
                // 1. Fixed values in the measured range (decimal values to avoid floating point issues)
                new PcbSnapRangeWrapper((int)Converter.MeasurementSystemToInternal(10, MeasurementSystem.Imperial), PcbSnapRangeType.Fixed, 
                    MeasurementSystem.Imperial, null),
                new PcbSnapRangeWrapper((int)Converter.MeasurementSystemToInternal(20, MeasurementSystem.Imperial), PcbSnapRangeType.Fixed, 
                    MeasurementSystem.Imperial, null),
                new PcbSnapRangeWrapper((int)Converter.MeasurementSystemToInternal(25, MeasurementSystem.Imperial), PcbSnapRangeType.Fixed, 
                    MeasurementSystem.Imperial, null),
                new PcbSnapRangeWrapper((int)Converter.MeasurementSystemToInternal(50, MeasurementSystem.Imperial), PcbSnapRangeType.Fixed,
                    MeasurementSystem.Imperial, null),
                new PcbSnapRangeWrapper((int)Converter.MeasurementSystemToInternal(100, MeasurementSystem.Imperial), PcbSnapRangeType.Fixed, 
                    MeasurementSystem.Imperial, null),

                new PcbSnapRangeWrapper((int)Converter.MeasurementSystemToInternal(0.25M, MeasurementSystem.Metric), PcbSnapRangeType.Fixed, 
                    MeasurementSystem.Metric, null),
                new PcbSnapRangeWrapper((int)Converter.MeasurementSystemToInternal(0.5M, MeasurementSystem.Metric), PcbSnapRangeType.Fixed, 
                    MeasurementSystem.Metric, null),
                new PcbSnapRangeWrapper((int)Converter.MeasurementSystemToInternal(1M, MeasurementSystem.Metric), PcbSnapRangeType.Fixed, 
                    MeasurementSystem.Metric, null),
                new PcbSnapRangeWrapper((int)Converter.MeasurementSystemToInternal(2.5M, MeasurementSystem.Metric), PcbSnapRangeType.Fixed, 
                    MeasurementSystem.Metric, null),

                // 2. The Electrical Grid multipliers
                new PcbSnapRangeWrapper(0.25),
                new PcbSnapRangeWrapper(0.5),
                new PcbSnapRangeWrapper(0.75),
                new PcbSnapRangeWrapper(1d),
            };
        }

        void RaiseSnappingObjectsChanged()
        {
            // Clearing the cache makes the next SnappingObjects read rebuild the list with the
            // current document and view.
            snappingObjects = null;
            NotifyPropertyChanged("SnappingObjects");
        }

        /// <summary>
        /// Picks one of three entity lists. A library document gets twelve entries, with region,
        /// track, V-cut and via but no component. A rigid-flex board in 3D view gets nine, adding
        /// component but lacking region, track, V-cut and via. Every other case gets all thirteen.
        /// With no options object the list is empty.
        /// </summary>
        IEnumerable<PcbSnappingObjectWrapper> GetSnappingObjects()
        {
            if (Options == null)
            {
                return Enumerable.Empty<PcbSnappingObjectWrapper>();
            }

            var rigidFlex2SingleView3D = false;

            // The 3D rigid-flex case is only checked when the current view is a graphical PCB
            // view; any other view leaves the flag false.
            var currView = GlobalVars.Client.GetCurrentView();
            if (currView is IPCB_GraphicalView)
            {
                rigidFlex2SingleView3D = PcbHelper.IsRigidFlex2() && ((IPCB_GraphicalView) currView).GetState_ViewMode() == TPCBViewMode.ePCB_Mode_3D;
            }

            // The library test comes before the 3D test, so a library document always gets the
            // library list even in 3D.
            if (container is PcbBaseDocumentDataObject && (container as PcbBaseDocumentDataObject).IsInPcbLibrary)
            {
                return new List<PcbSnappingObjectWrapper>
                {
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_ARC)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_BOARDLINE)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_EDGE)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_FILL)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_PAD_CENTER)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_PAD_HOLE)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_PAD_VERTEX)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_REGION)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_TEXT)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_TRACK)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_VCUT)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_VIA))
                };
            }
            if (rigidFlex2SingleView3D)
            {
                return new List<PcbSnappingObjectWrapper>
                {
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_ARC)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_BOARDLINE)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_EDGE)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_FILL)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_PAD_CENTER)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_PAD_HOLE)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_PAD_VERTEX)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_TEXT)),
                    new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_COMPONENT))
                };
            }

            return new List<PcbSnappingObjectWrapper>
            {
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_ARC)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_BOARDLINE)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_EDGE)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_FILL)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_PAD_CENTER)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_PAD_HOLE)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_PAD_VERTEX)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_REGION)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_TEXT)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_COMPONENT)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_TRACK)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_VCUT)),
                new PcbSnappingObjectWrapper(this, new PcbSnappingObject(this, TSnappingEntity.aPCB_SNAPPING_ENTITY_VIA))
            };
        }

        /// <summary>
        /// Equality is by reference, so two wrappers around the same options object are different
        /// items.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            // The identity hash matches the reference equality in Equals and ignores any
            // overridden GetHashCode further up.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
    }
}
