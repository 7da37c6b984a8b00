/*
 * Exposes the properties of the selected schematic probes to the property panel. Each public
 * property reads its value from the selection through GetDataObjectPropertyValue. Each setter
 * writes through SetDataObjectPropertyValue and then raises a change notification under its own
 * name. Every setter has its own guard flag, so a write that arrives while the same property is
 * already being written is dropped instead of recursing. Getters return null or the type's default
 * when DataObjectsInternal is null. The class also derives a vertical grid step for the probe's
 * voltage graph, and offers a command that passes the selection and a property name to the
 * navigation service.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Linq;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchProbeViewModel : SchParametrizedGroupViewModel, Melnotro.Designer.InteractiveProperties.Views.INavigableViewModel
    {
        /// <summary>
        /// GraphicYSpacing splits the voltage range of the graph into this many equal vertical
        /// steps.
        /// </summary>
        private const int GridSpacingCount = 4;

        /// <summary>
        /// Kept here as well as in the base so that NavigateToProperty can call it; it is the same
        /// instance the constructor passes to the base.
        /// </summary>
        private readonly INavigationSchService navigationSchService;

        /// <summary>
        /// NavigateToObjectCommand creates this on first read and reuses it afterwards.
        /// </summary>
        private ICommand navigateToObjectCommand;

        /// <summary>
        /// Re-entrancy guards, one per editable property. Each flag is true only while its
        /// property's setter is inside the try block, and the finally block clears it again even if
        /// the write throws.
        /// </summary>
        private bool supressX;
        private bool supressY;
        private bool supressRotation;
        private bool supressName;
        private bool supressProbeName;
        private bool supressNameVisible;
        private bool supressProbeValue;
        private bool supressValueVisible;
        private bool supressLocked;
        private bool supressColor;
        public SchProbeViewModel( INavigationSchService navigationSchService,  ISettingsService settingsService, IAnalyticsService analyticsService)
            : base(navigationSchService,  settingsService, analyticsService)
        {
            // Stores the same navigation service that the base constructor has just received.
            this.navigationSchService = navigationSchService;
        }

        /// <summary>
        /// Builds a new list on every call, holding only the location behavior type.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> {
                typeof(SchLocationBehavior)
            };
        }

        /// <summary>
        /// Built on first read with a string parameter, so the bound command parameter must be a
        /// property name; later reads return the cached instance.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty));
        /// <summary>
        /// Sends the typed selection together with the requested property name. With nothing
        /// selected, DataObjects is null and the service receives that null.
        /// </summary>
        private void NavigateToProperty(string propertyName)
        {
            this.navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
        }
        /// <summary>
        /// Navigation is offered only in the normal editing state: the result turns false as soon
        /// as placing, editing primitive defaults, dragging or dialog mode is active.
        /// </summary>
        public bool CanNavigateToObject => !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

        /// <summary>
        /// The grid step is a quarter of the spread between the lowest and highest point value. For
        /// example, points with values 0, 2 and 10 give a spread of 10, so the step is 10 / 4 =
        /// 2.5.
        /// </summary>
        public double GraphicYSpacing
        {
            get
            {
                // With no selection, no points or a single point there is no range to split, so a
                // step of 1 keeps the axis usable.
                if (VoltageGraphicPoints == null || VoltageGraphicPoints.Count <= 1)
                {
                    return 1;
                }

                // Each access to VoltageGraphicPoints reads the list from the selection again, so
                // this getter fetches it several times per evaluation.
                var minVoltage = VoltageGraphicPoints.Min(x => x.Value);
                var voltageSpread = Math.Abs(VoltageGraphicPoints.Max(x => x.Value) - minVoltage);

                // When all points are equal, for example 3, 3 and 3, the spread is 0 and would
                // give a zero step, so 1 is returned instead.
                if (voltageSpread < double.Epsilon)
                {
                    return 1;
                }

                return voltageSpread / GridSpacingCount;
            }
        }

        [ViewGeneratorIgnoreAttribute]
        public override Type DataObjectType => typeof(Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchProbeDataObject);

        [ViewGeneratorIgnoreAttribute]
        public IEnumerable<Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchProbeDataObject> DataObjects
        {
            // LINQ Cast is deferred, so an element of another type fails only when the sequence is
            // enumerated. A null DataObjectsInternal is passed through as null.
            get
            {
                var dataObjects = DataObjectsInternal;
                return dataObjects != null ? dataObjects.Cast<Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchProbeDataObject>() : null;
            }
            set
            {
                // Assigning a value equal to the current one returns early, so no DataObjects
                // notification is raised for it.
                if (DataObjectsInternal == value)
                {
                    return;
                }
                DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnoreAttribute]
        public override string DataObjectTypeDisplayName => "Probe";

        /// <summary>
        /// Must match the code name of a public property of this class, here ProbeName.
        /// </summary>
        [ViewGeneratorIgnoreAttribute]
        public override string DefaultFocusedPropertyName => "ProbeName";


        [HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> X
        {
            get { return GetX(); }
            // While SetX runs, the flag makes any nested write to X, such as one caused by the
            // notification SetX raises, return at once. The finally block resets the flag so later
            // edits are accepted even after an exception.
            set 
            {
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        supressX = false;
                    }
                }
            }
        }

        [HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
        public Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> Y
        {
            get { return GetY(); }
            set 
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }
        }

        public Rt_Schematic.TRotationBy90 Rotation
        {
            get { return GetRotation(); }
            // Same guard pattern as X. The flag covers only Rotation, so a nested write to another
            // property still goes through.
            set 
            {
                if (!supressRotation)
                {
                    try
                    {
                        supressRotation = true;
                        SetRotation(value);
                    }
                    finally
                    {
                        supressRotation = false;
                    }
                }
            }
        }

        [EditorAvailable(Rt_Schematic.TObjectAttribute.eProbe)]
        public string Name
        {
            get { return GetName(); }
            set 
            {
                if (!supressName)
                {
                    try
                    {
                        supressName = true;
                        SetName(value);
                    }
                    finally
                    {
                        supressName = false;
                    }
                }
            }
        }

        public string ProbeName
        {
            get { return GetProbeName(); }
            // The guard is per property: while ProbeName is being written, a nested write to Name
            // is not blocked, only one to ProbeName.
            set 
            {
                if (!supressProbeName)
                {
                    try
                    {
                        supressProbeName = true;
                        SetProbeName(value);
                    }
                    finally
                    {
                        supressProbeName = false;
                    }
                }
            }
        }

        public bool NameVisible
        {
            get { return GetNameVisible(); }
            set 
            {
                if (!supressNameVisible)
                {
                    try
                    {
                        supressNameVisible = true;
                        SetNameVisible(value);
                    }
                    finally
                    {
                        supressNameVisible = false;
                    }
                }
            }
        }

        public string ProbeValue
        {
            get { return GetProbeValue(); }
            set 
            {
                if (!supressProbeValue)
                {
                    try
                    {
                        supressProbeValue = true;
                        SetProbeValue(value);
                    }
                    finally
                    {
                        supressProbeValue = false;
                    }
                }
            }
        }

        public bool ValueVisible
        {
            get { return GetValueVisible(); }
            set 
            {
                if (!supressValueVisible)
                {
                    try
                    {
                        supressValueVisible = true;
                        SetValueVisible(value);
                    }
                    finally
                    {
                        supressValueVisible = false;
                    }
                }
            }
        }

        public bool Locked
        {
            get { return GetLocked(); }
            set 
            {
                if (!supressLocked)
                {
                    try
                    {
                        supressLocked = true;
                        SetLocked(value);
                    }
                    finally
                    {
                        supressLocked = false;
                    }
                }
            }
        }

        public uint Color
        {
            get { return GetColor(); }
            set 
            {
                if (!supressColor)
                {
                    try
                    {
                        supressColor = true;
                        SetColor(value);
                    }
                    finally
                    {
                        supressColor = false;
                    }
                }
            }
        }

        /// <summary>
        /// Has no cached copy; every read goes back to the selection, so GraphicYSpacing always
        /// works on the current points.
        /// </summary>
        public List<Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchVoltageGraphicPoint> VoltageGraphicPoints => GetVoltageGraphicPoints();

        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> GetX()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            // The stored object is unboxed to int and then converted to SmartNumericValue<int>.
            // The unboxing needs a boxed int: any other type throws InvalidCastException and null
            // throws NullReferenceException.
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X");
        }

        private void SetX(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> newValue)
        {
            // The value is written to the selection before the notification, so handlers that read
            // X back through GetX see the new value.
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }
        
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> GetY()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            return (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y");
        }

        private void SetY(Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }
        
        private Rt_Schematic.TRotationBy90 GetRotation()
        {
            if(DataObjectsInternal == null)
            {
                // With nothing selected, the enum's zero value is shown.
                return default(Rt_Schematic.TRotationBy90);
            }
            return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue("Rotation");
        }

        private void SetRotation(Rt_Schematic.TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged("Rotation");
        }
        
        private string GetName()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            // A reference cast, so a null stored name comes back as null instead of failing.
            return (string)GetDataObjectPropertyValue("Name");
        }

        private void SetName(string newValue)
        {
            SetDataObjectPropertyValue("Name", newValue);
            OnPropertyChanged("Name");
        }
        
        private string GetProbeName()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            return (string)GetDataObjectPropertyValue("ProbeName");
        }

        private void SetProbeName(string newValue)
        {
            SetDataObjectPropertyValue("ProbeName", newValue);
            OnPropertyChanged("ProbeName");
        }
        
        private bool GetNameVisible()
        {
            if(DataObjectsInternal == null)
            {
                return default(bool);
            }
            // Unboxing to bool needs a boxed bool; unlike the string getters, a null stored value
            // throws here.
            return (bool)GetDataObjectPropertyValue("NameVisible");
        }

        private void SetNameVisible(bool newValue)
        {
            SetDataObjectPropertyValue("NameVisible", newValue);
            OnPropertyChanged("NameVisible");
        }
        
        private string GetProbeValue()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            return (string)GetDataObjectPropertyValue("ProbeValue");
        }

        private void SetProbeValue(string newValue)
        {
            SetDataObjectPropertyValue("ProbeValue", newValue);
            // Notifies only ProbeValue; ValueVisible is a separate property with its own setter
            // and notification.
            OnPropertyChanged("ProbeValue");
        }
        
        private bool GetValueVisible()
        {
            if(DataObjectsInternal == null)
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue("ValueVisible");
        }

        private void SetValueVisible(bool newValue)
        {
            SetDataObjectPropertyValue("ValueVisible", newValue);
            OnPropertyChanged("ValueVisible");
        }
        
        private bool GetLocked()
        {
            if(DataObjectsInternal == null)
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }
        
        private uint GetColor()
        {
            if(DataObjectsInternal == null)
            {
                return default(uint);
            }
            // The stored colour must be a boxed uint; no conversion from other numeric types is
            // attempted.
            return (uint)GetDataObjectPropertyValue("Color");
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }
        
        private List<Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchVoltageGraphicPoint> GetVoltageGraphicPoints()
        {
            if(DataObjectsInternal == null)
            {
                return null;
            }
            // A direct cast: a stored value that is not a List of these points throws
            // InvalidCastException, while null passes through.
            return (List<Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.SchVoltageGraphicPoint>)GetDataObjectPropertyValue("VoltageGraphicPoints");
        }

    }
}
