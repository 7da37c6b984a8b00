/*
 * Backs the property editor for picture primitives. Position, size and the aspect-ratio flag are
 * read and written by name through the base class's GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue, and each write raises that property's change notification. A
 * per-property flag drops a nested write to a property while a write to it is under way. Rotation
 * instead reads the first picture's integer Rotation and writes the enum's integer value to every
 * selected picture.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SD.DataModel.DataObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views {

    public class SdPictureViewModel : SdPrimitiveViewModel<SdPictureDataObject> {    

        /// <summary>
        /// One flag per guarded property. Each is true only while that property's setter runs, so a
        /// write that re-enters the same setter, for example from a handler of the notification it
        /// raises, is dropped instead of recursing.
        /// </summary>
        private bool supressStartPointX;
        private bool supressStartPointY;
        private bool supressWidth;
        private bool supressHeight;
        private bool supressMaintainAspectRatio;

        public OrthogonalRotation Rotation {
            // With no selection, or with a first item that is null, the null-coalescing falls back
            // to 0, which is then cast to the OrthogonalRotation member whose value is 0.
            get => (OrthogonalRotation)(DataObjects?.FirstOrDefault()?.Rotation ?? 0);
            set {
                // Every selected picture receives the enum's underlying integer, so all of them
                // end up with the same rotation.
                foreach (var item in DataObjects) {
                    item.Rotation = (int)value;
                }
            }
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdPictureDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SdPictureDataObject> DataObjects {
            get { return DataObjectsInternal?.Cast<SdPictureDataObject>(); }
            set {
                // This is a reference comparison. Assigning the same instance again skips both the
                // store and the notification, while a different instance with equal contents still
                // raises it.
                if (DataObjectsInternal == value) {
                    return;
                }

                DataObjectsInternal = (IEnumerable<IDataObject>)value;

                OnPropertyChanged(nameof(DataObjects));
            }
        }
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Picture";


        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double StartPointX {
            get { return GetStartPointX(); }
            set {
                // The try/finally clears the guard even when SetStartPointX throws, so a failed
                // write doesn't leave the property blocked for later writes.
                if (!supressStartPointX) {
                    try {
                        supressStartPointX = true;
                        SetStartPointX(value);
                    }
                    finally {
                        supressStartPointX = false;
                    }
                }
            }
        }
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double StartPointY {
            get { return GetStartPointY(); }
            set {
                if (!supressStartPointY) {
                    try {
                        supressStartPointY = true;
                        SetStartPointY(value);
                    }
                    finally {
                        supressStartPointY = false;
                    }
                }
            }
        }
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double Width {
            get { return GetWidth(); }
            set {
                if (!supressWidth) {
                    try {
                        supressWidth = true;
                        SetWidth(value);
                    }
                    finally {
                        supressWidth = false;
                    }
                }
            }
        }
        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double Height {
            get { return GetHeight(); }
            set {
                if (!supressHeight) {
                    try {
                        supressHeight = true;
                        SetHeight(value);
                    }
                    finally {
                        supressHeight = false;
                    }
                }
            }
        }
        [DisplayName("MaintainAspectRatio")]
        public bool MaintainAspectRatio {
            get { return GetMaintainAspectRatio(); }
            set {
                if (!supressMaintainAspectRatio) {
                    try {
                        supressMaintainAspectRatio = true;
                        SetMaintainAspectRatio(value);
                    }
                    finally {
                        supressMaintainAspectRatio = false;
                    }
                }
            }
        }

        private double GetStartPointX() {
            // With a null selection, X reads as 0 and the base lookup is skipped. Otherwise the
            // object returned for the name is unboxed, so it has to be a boxed double.
            if (DataObjectsInternal == null) {
                return 0;
            }

            return (double)GetDataObjectPropertyValue(nameof(StartPointX));
        }

        private void SetStartPointX(double newValue) {
            // The key is nameof(StartPointX), so renaming the view-model property changes the name
            // passed to the base. The notification is raised while the public setter's guard is
            // still set, so a handler that assigns StartPointX back is ignored.
            SetDataObjectPropertyValue(nameof(StartPointX), newValue);
            this.OnPropertyChanged(nameof(StartPointX));
        }

        private double GetStartPointY() {
            if (DataObjectsInternal == null) {
                return 0;
            }

            return (double)GetDataObjectPropertyValue(nameof(StartPointY));
        }

        private void SetStartPointY(double newValue) {
            SetDataObjectPropertyValue(nameof(StartPointY), newValue);
            this.OnPropertyChanged(nameof(StartPointY));
        }

        private double GetWidth() {
            if (DataObjectsInternal == null) {
                return 0;
            }

            return (double)GetDataObjectPropertyValue(nameof(Width));
        }

        private void SetWidth(double newValue) {
            SetDataObjectPropertyValue(nameof(Width), newValue);
            this.OnPropertyChanged(nameof(Width));
        }

        private double GetHeight() {
            if (DataObjectsInternal == null) {
                return 0;
            }

            return (double)GetDataObjectPropertyValue(nameof(Height));
        }

        private void SetHeight(double newValue) {
            SetDataObjectPropertyValue(nameof(Height), newValue);
            this.OnPropertyChanged(nameof(Height));
        }

        private bool GetMaintainAspectRatio() {
            // A null selection reads as false; otherwise the lookup result is unboxed to bool.
            if (DataObjectsInternal == null) {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(MaintainAspectRatio));
        }

        private void SetMaintainAspectRatio(bool newValue) {
            SetDataObjectPropertyValue(nameof(MaintainAspectRatio), newValue);
            this.OnPropertyChanged(nameof(MaintainAspectRatio));
        }
    }
}
