/*
 * Exposes a sketches grid manager for editing: the grid on/off flag, the plane kind as one of four
 * strings, sizes and offsets as numeric values that accept calculated entries, and a rotation.
 * Each setter computes the final value, runs the write inside the data object's domain call, and
 * then raises its own change notice. When the measurement system changes, the size and offset
 * names are raised again so their displayed units follow.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using PCBInterfaces;
using RT_PCB;
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbSketchesGridManagerWrapper : PcbMeasurementInterfaceWrapper
    {
        #region Constants and Fields

        /// <summary>
        /// Display strings for the plane kinds; PlaneKinds lists them, and SelectedPlaneKind maps
        /// them to and from TPlaneKind.
        /// </summary>
        private const string PlaneKindXY = "XY";
        private const string PlaneKindXZ = "XZ";
        private const string PlaneKindYZ = "YZ";
        private const string PlaneKindUV = "UV";

        /// <summary>
        /// Null when the provider passed to the constructor is not an IDataObject; every setter
        /// that writes goes through it.
        /// </summary>
        private readonly IDataObject container;
        private static LengthValueConverter lengthConverter = new LengthValueConverter();

        /// <summary>
        /// Holds the last string given to SelectedPlaneKind, including null and strings that match
        /// no kind.
        /// </summary>
        private string previewValue;

        #endregion

        #region Constructors and Destructors

        public PcbSketchesGridManagerWrapper(object containedObject, IMeasurementSystemProvider pcbDataObject)
            : base(containedObject, pcbDataObject)
        {
            container = pcbDataObject as IDataObject;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Built once per instance in the order XY, XZ, YZ, UV, so a list bound to it shows that
        /// order.
        /// </summary>
        public IEnumerable<string> PlaneKinds { get; } = GetPlaneKinds();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The base handling runs first; Rotation and EnableGrid are not re-raised here.
        /// </summary>
        protected override void MeasurementSystemChanged(MeasurementSystem measurement)
        {
            base.MeasurementSystemChanged(measurement);

            NotifyPropertyChanged("HorizontalSize");
            NotifyPropertyChanged("VerticalSize");
            NotifyPropertyChanged("HorizontalOffset");
            NotifyPropertyChanged("VerticalOffset");
        }

        public bool EnableGrid
        {
            get
            {
                if (SketchesGrid == null)
                {
                    return false;
                }

                return SketchesGrid.GetState_EnableGrid();
            }

            set
            {
                if (SketchesGrid == null)
                {
                    return;
                }

                InvokeDomainMethod(() => SketchesGrid.SetState_EnableGrid(value));

                NotifyPropertyChanged("EnableGrid");
            }
        }

        /// <summary>
        /// Reads "XY" when no grid is wrapped or when the plane kind is not one of the four mapped
        /// values.
        /// </summary>
        public string SelectedPlaneKind
        {
            get
            {
                if (SketchesGrid == null)
                {
                    return PlaneKindXY;
                }

                switch (SketchesGrid.GetState_PlaneKind())
                {
                    case TPlaneKind.eXYKind: return PlaneKindXY;
                    case TPlaneKind.eXZKind: return PlaneKindXZ;
                    case TPlaneKind.eYZKind: return PlaneKindYZ;
                    case TPlaneKind.eUVKind: return PlaneKindUV;

                    default:
                        return PlaneKindXY;
                }
            }

            set
            {
                previewValue = value;

                // A null value is kept in previewValue but writes nothing and raises no notice.
                if (value == null)
                {
                    return;
                }


                // Strings are compared by exact ordinal value, so "xy" matches no kind. An
                // unmatched string writes nothing but still raises the notice, and the getter then
                // returns the grid's actual kind.
                if (value == PlaneKindXY)
                {
                    InvokeDomainMethod(() => SketchesGrid.SetState_PlaneKind(TPlaneKind.eXYKind));
                }
                else if (value == PlaneKindXZ)
                {
                    InvokeDomainMethod(() => SketchesGrid.SetState_PlaneKind(TPlaneKind.eXZKind));
                }
                else if (value == PlaneKindYZ)
                {
                    InvokeDomainMethod(() => SketchesGrid.SetState_PlaneKind(TPlaneKind.eYZKind));
                }
                else if (value == PlaneKindUV)
                {
                    InvokeDomainMethod(() => SketchesGrid.SetState_PlaneKind(TPlaneKind.eUVKind));
                }

                NotifyPropertyChanged("SelectedPlaneKind");
            }
        }

        /// <summary>
        /// Returns 0 without a grid; the int result converts to SmartNumericValue&lt;int&gt; on
        /// return.
        /// </summary>
        public SmartNumericValue<int> HorizontalSize
        {
            get
            {
                if (SketchesGrid == null)
                {
                    return 0;
                }

                return SketchesGrid.GetState_HorizontalSize();
                
            }

            set
            {
                if (SketchesGrid == null)
                {
                    return;
                }
                
                // A calculated entry receives the current size as its numeric parameter before
                // Compute; a plain entry is computed without it.
                if (value.IsCalculated)
                {
                    value.SetNumericParam(HorizontalSize);
                }
                var computedValue = value.Compute();

                // The lambda captures computedValue, so the domain call writes the value computed
                // here whenever it runs.
                InvokeDomainMethod(() => SketchesGrid.SetState_HorizontalSize(computedValue));

                NotifyPropertyChanged("HorizontalSize");
            }
        }

        /// <summary>
        /// Same read, compute and write steps as HorizontalSize, applied to the vertical size.
        /// </summary>
        public SmartNumericValue<int> VerticalSize
        {
            get {

                if (SketchesGrid == null)
                {
                    return 0;
                }

                return SketchesGrid.GetState_VerticalSize();
            }

            set
            {
                if (SketchesGrid == null)
                {
                    return;
                }

                if (value.IsCalculated)
                {
                    value.SetNumericParam(VerticalSize);
                }
                var computedValue = value.Compute();

                InvokeDomainMethod(() => SketchesGrid.SetState_VerticalSize(computedValue));

                NotifyPropertyChanged("VerticalSize");
            }
        }

        /// <summary>
        /// The offsets follow the same steps; a calculated entry uses the current offset as its
        /// parameter.
        /// </summary>
        public SmartNumericValue<int> HorizontalOffset
        {
            get
            {
                if (SketchesGrid == null)
                {
                    return 0;
                }

                return SketchesGrid.GetState_HorizontalOffset();
            }

            set
            {
                if (SketchesGrid == null)
                {
                    return;
                }

                if (value.IsCalculated)
                {
                    value.SetNumericParam(HorizontalOffset);
                }
                var computedValue = value.Compute();

                InvokeDomainMethod(() => SketchesGrid.SetState_HorizontalOffset(computedValue));

                NotifyPropertyChanged("HorizontalOffset");
            }
        }

        public SmartNumericValue<int> VerticalOffset
        {
            get {
               

                if (SketchesGrid == null)
                {
                    return 0;
                }

                return SketchesGrid.GetState_VerticalOffset();                
            }

            set {                

                if (SketchesGrid == null)
                {
                    return;
                }

                if (value.IsCalculated)
                {
                    value.SetNumericParam(VerticalOffset);
                }
                var computedValue = value.Compute();

                InvokeDomainMethod(() => SketchesGrid.SetState_VerticalOffset((int)computedValue));

                NotifyPropertyChanged("VerticalOffset");

            }
        }

        /// <summary>
        /// Rotation is a double and, unlike the sizes and offsets, is not re-raised when the
        /// measurement system changes.
        /// </summary>
        public SmartNumericValue<double> Rotation
        {
            get
            {
                if (SketchesGrid == null)
                {
                    return 0.0;
                }

                return SketchesGrid.GetState_Rotation();
            }

            set {

                

                if (SketchesGrid == null)
                {
                    return;
                }

                if (value.IsCalculated)
                {
                    value.SetNumericParam(Rotation);
                }
                var computedValue = value.Compute();

                InvokeDomainMethod(() => SketchesGrid.SetState_Rotation(computedValue));

                NotifyPropertyChanged("Rotation");

            }
        }



        /// <summary>
        /// Forwards the action unchanged to the container captured in the constructor.
        /// </summary>
        public void InvokeDomainMethod(Action method)
        {
            container.InvokeDomainMethod(method);
        }

    #endregion

    #region private methods

        /// <summary>
        /// Static so it can serve as the initializer for the PlaneKinds instance property, which
        /// cannot call instance members.
        /// </summary>
        private static IEnumerable<string> GetPlaneKinds()
        {
            return new List<string>
                       {
                           PlaneKindXY,
                           PlaneKindXZ,
                           PlaneKindYZ,
                           PlaneKindUV
                       };
        }

    #endregion

    #region Private properties

        /// <summary>
        /// Null when the wrapped object is not an IPCB_SketchesGridManager; the getters then fall
        /// back to false, "XY" or 0.
        /// </summary>
        private IPCB_SketchesGridManager SketchesGrid => WrappedObject as IPCB_SketchesGridManager;

        #endregion
    }
}
