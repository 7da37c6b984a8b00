/*
 * Backs the property editor for text primitives. Geometry, text content and the font flags are
 * read and written by property name through the base class's GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue. Each write raises that property's change notification, and a
 * per-property guard flag drops a nested write to the same property. Rotation and both alignments
 * instead read the first text object's integer field and write the enum's integer value to every
 * selected object. The font behavior is registered alongside the read-only behavior.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SD.DataModel.DataObjects;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using InteractiveProperties.Providers.SD.Views.Behaviors;
using Rt_SystemDesign;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views {


    public class SdTextViewModel : SdPrimitiveViewModel<SdTextDataObject> {

        /// <summary>
        /// Each flag is true only while its property's setter runs. A handler of the notification
        /// raised inside that setter can therefore assign the same property without recursing,
        /// because its write is ignored.
        /// </summary>
        private bool supressStartPointX;
        private bool supressStartPointY;
        private bool supressWidth;
        private bool supressHeight;
        private bool supressText;
        private bool supressUseDocumentFont;
        private bool supressClipTextToBounds;
        private bool supressFontStyle;

        /// <summary>
        /// This replaces the base list rather than extending it, which is why SdIsReadOnlyBehavior
        /// is listed again next to the font behavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() {
            return new List<Type>() { typeof(SdTextFontBehavior), typeof(SdIsReadOnlyBehavior) };
        }

        public OrthogonalRotation Rotation {
            // Reads only the first text object through First(), which needs at least one object in
            // the selection. The stored integer is cast straight to the enum.
            get => (OrthogonalRotation)DataObjects?.First()?.Rotation;
            set {
                // Writes the enum's underlying integer to every selected object, then raises one
                // notification after the loop.
                foreach (var dataObject in DataObjects) {
                    dataObject.Rotation = (int)value;
                }
                OnPropertyChanged(nameof(Rotation));
            }
        }
        public HorizontalAlignment HorizontalAlignment {
            // The same pattern as Rotation: the first object is read, and every object is written
            // followed by a single notification.
            get => (HorizontalAlignment)DataObjects?.First()?.HorizontalAlignment;
            set {
                foreach (var dataObject in DataObjects) {
                    dataObject.HorizontalAlignment = (int)value;
                }
                OnPropertyChanged(nameof(HorizontalAlignment));
            }
        }
        public VerticalAlignment VerticalAlignment {
            get => (VerticalAlignment)DataObjects?.First()?.VerticalAlignment;
            set {
                // Here the notification is raised inside the loop, once for each object written.
                foreach (var dataObject in DataObjects) {
                    dataObject.VerticalAlignment = (int)value;
                    OnPropertyChanged(nameof(VerticalAlignment));
                }
            }
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdTextDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SdTextDataObject> DataObjects {
            get { return DataObjectsInternal?.Cast<SdTextDataObject>(); }
            set {
                if (DataObjectsInternal == value) {
                    return;
                }

                DataObjectsInternal = (IEnumerable<IDataObject>)value;

                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Text";

        [ConverterType("SystemDesignUnitValueConverter")]
        [HiddenWhenPlacing]
        public double StartPointX {
            get { return GetStartPointX(); }
            set {
                if (!supressStartPointX) {
                    // The try/finally clears the guard even when the write throws. Without it, a
                    // failed write would leave StartPointX ignoring every later assignment.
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
        [DisplayName("Text")]
        public string Text {
            get { return GetText(); }
            set {
                // While SetText notifies listeners the flag stays set, so a binding that pushes
                // Text back during that notification is dropped.
                if (!supressText) {
                    try {
                        supressText = true;
                        SetText(value);
                    }
                    finally {
                        supressText = false;
                    }
                }
            }
        }
        [DisplayName("UseDocumentFont")]
        public bool UseDocumentFont {
            get { return GetUseDocumentFont(); }
            set {
                if (!supressUseDocumentFont) {
                    try {
                        supressUseDocumentFont = true;
                        SetUseDocumentFont(value);
                    }
                    finally {
                        supressUseDocumentFont = false;
                    }
                }
            }
        }
        [DisplayName("ClipTextToBounds")]
        public bool ClipTextToBounds {
            get { return GetClipTextToBounds(); }
            set {
                if (!supressClipTextToBounds) {
                    try {
                        supressClipTextToBounds = true;
                        SetClipTextToBounds(value);
                    }
                    finally {
                        supressClipTextToBounds = false;
                    }
                }
            }
        }
        [DisplayName("FontStyle")]
        public FontStyle FontStyle {
            get { return GetFontStyle(); }
            set {
                if (!supressFontStyle) {
                    try {
                        supressFontStyle = true;
                        SetFontStyle(value);
                    }
                    finally {
                        supressFontStyle = false;
                    }
                }
            }
        }

        /// <summary>
        /// Computed on each read, with no setter and no guard flag. It is null without a selection,
        /// otherwise the base lookup result for the name Font cast to SdFontWrapper.
        /// </summary>
        public SdFontWrapper Font => GetFont();

        private double GetStartPointX() {
            // With a null selection, geometry reads as 0 and the base lookup is skipped. Otherwise
            // the lookup result is unboxed, so it must be a boxed double.
            if (DataObjectsInternal == null) {
                return 0;
            }

            return (double)GetDataObjectPropertyValue(nameof(StartPointX));
        }

        private void SetStartPointX(double newValue) {
            // The key is the view-model property's own name through nameof, so a rename changes
            // the name passed to the base. The notification comes after the write.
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

        private string GetText() {
            // A null selection reads as null. The reference cast also passes a null lookup result
            // through unchanged.
            if (DataObjectsInternal == null) {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(Text));
        }

        private void SetText(string newValue) {
            SetDataObjectPropertyValue(nameof(Text), newValue);
            this.OnPropertyChanged(nameof(Text));
        }

        private bool GetUseDocumentFont() {
            // A null selection reads as false; otherwise the lookup result is unboxed to bool. The
            // same applies to ClipTextToBounds below.
            if (DataObjectsInternal == null) {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(UseDocumentFont));
        }

        private void SetUseDocumentFont(bool newValue) {
            SetDataObjectPropertyValue(nameof(UseDocumentFont), newValue);
            this.OnPropertyChanged(nameof(UseDocumentFont));
        }

        private bool GetClipTextToBounds() {
            if (DataObjectsInternal == null) {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(ClipTextToBounds));
        }

        private void SetClipTextToBounds(bool newValue) {
            SetDataObjectPropertyValue(nameof(ClipTextToBounds), newValue);
            this.OnPropertyChanged(nameof(ClipTextToBounds));
        }

        private FontStyle GetFontStyle() {
            if (DataObjectsInternal == null) {
                // Without a selection, a default-constructed FontStyle is returned; otherwise the
                // lookup result is cast to FontStyle.
                return new FontStyle();
            }

            return (FontStyle)GetDataObjectPropertyValue(nameof(FontStyle));
        }

        private void SetFontStyle(FontStyle newValue) {

            SetDataObjectPropertyValue(nameof(FontStyle), newValue);
            // The notification is raised while the FontStyle guard is still set, so a handler that
            // reassigns FontStyle has no effect.
            this.OnPropertyChanged(nameof(FontStyle));
        }
        private SdFontWrapper? GetFont() {
            // Returns null without a selection, which Font hands straight to its readers.
            if (DataObjectsInternal == null) {
                return null;
            }

            return (SdFontWrapper)GetDataObjectPropertyValue(nameof(Font));
        }
    }
}
