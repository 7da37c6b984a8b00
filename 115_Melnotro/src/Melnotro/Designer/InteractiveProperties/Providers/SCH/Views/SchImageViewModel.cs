/*
 * Presents a schematic image in the property editor: position, size, border, source file,
 * embedding, aspect and lock state. Each of these is read from and written to the base-class
 * data-object store under a string key. Each settable property pairs a guard flag, which drops a
 * nested write to the same property while one is running, with a private getter and a private
 * setter. The getter returns the type's default when there are no data objects, and the setter
 * writes the store and then raises a change notification. The file-picker command is the only path
 * here that sets a value without a caller supplying it: it opens a dialog and, on OK, assigns
 * FileName through its normal setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;


namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
	[WarmUp]
    public class SchImageViewModel : SchGraphicalObjectViewModel
    {

        /// <summary>
        /// Builds a new one-element list on each call, naming only the location behavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> { typeof(SchLocationBehavior) };
        }
        /// <summary>
        /// This name is passed to the RelayCommand constructor together with this view model when
        /// the command is first created.
        /// </summary>
        public const string SelectFileNameCommandName = "SelectFileNameCommand";
        private RelayCommand selectFileNameCommand;

        /// <summary>
		/// This property returns an ICommand that allows for commands to be databound to the underlying
		/// DataObject via InteractiveValueChangerBindings.
		/// </summary>
		public ICommand SelectFileNameCommand
        {
            // Created on the first read and cached, so every binding gets the same instance. The
            // can-execute predicate always returns true, and the command parameter is ignored.
            get
            {
                if (selectFileNameCommand == null)
                {
                    selectFileNameCommand = new RelayCommand(p => { SelectFileName(); }, p => true, SelectFileNameCommandName, this);
                }
                return selectFileNameCommand;
            }
        }

        /// <summary>
        /// Displays a file dialog so the user can select a image image to import.
        /// </summary>
        private void SelectFileName()
        {
            // The filter alternates display text and semicolon-separated patterns, separated by
            // '|'. Each pair becomes one entry in the dialog's type drop-down, in the order
            // written, starting with the combined image entry and ending with the all-files entry.
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "All Image Files (*.bmp,*.png,*.dib,*.rle,*.jpg,*.tif,*.wmf,*.emf,*.pcx,*.dcx,*.tga,*.svg)" +
                "|*.bmp;*.png;*.dib;*.rle;*.jpg;*.tif;*.wmf;*.pcx;*.dcx;*.tga;*.svg" +
                "|Windows Bitmap (*.bmp,*.dib,*.rle)|*.bmp;*.dib;*.rle" +
                "|PNG Images (*.png)|*.png" +
                "|JPEG Images (*.jpg)|*.jpg" +
                "|TIFF 5.0 Images (*.tiff)|*.tiff" +
                "|SVG Images (*.svg)|*.svg" +
                "|Other Files|*.png;*.wmf;*.emf;*.pcx;*.dcx;*.tga" +
                "|All files (*.*)|*.*";
            // With RestoreDirectory set, the dialog puts the process's current directory back
            // after it closes, so browsing does not move where later relative paths resolve.
            openFileDialog.RestoreDirectory = true;

            // Cancelling leaves FileName untouched. On OK, the path goes through the FileName
            // setter rather than SetFileName, so its guard applies and a FileName notification is
            // raised.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.FileName = openFileDialog.FileName;
            }
        }
        /// <summary>
		/// This property is required to work around the lack of support for generics in MEF.
		/// </summary>
		[ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchImageDataObject);

        /// <summary>
		/// This property is required to work around the lack of support for generics in MEF.
		/// </summary>
		[ViewGeneratorIgnore]
        public IEnumerable<SchImageDataObject> DataObjects
        {
            get
            {
                // Cast is lazy: a null store yields null, and a wrong element type throws
                // InvalidCastException only during enumeration.
                return DataObjectsInternal?.Cast<SchImageDataObject>();
            }
            set
            {
                // Assigning a value equal to the current one stores nothing and raises no
                // notification.
                if (DataObjectsInternal == value)
                    return;
                DataObjectsInternal = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
		/// Provides a handy displayname for the object(s) whose data is being viewed. Used extensively in the View
		/// that comes out of here to provides section titling etc. This simply returns the display name of the
		/// objects that this instance is associated with.
		/// This property is required to work around the lack of support for generics in MEF.
		/// </summary>
		[ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Image";

        /// <summary>
		/// Provides the name of the property that should initially be focused when the view is displayed.
		/// </summary>
		[ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => "FileName";

        /// <summary>
        /// Re-entrancy guard for X: a nested write to X during an X write returns at once, and the
        /// finally block clears the flag even if the write throws.
        /// </summary>
        private bool supressX = false;
		[ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get
            {
                return GetX();
            }
            set
            {
                if (supressX)
                    return;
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

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            // Two steps: the stored object is unboxed to int, then converted to
            // SmartNumericValue<int>. The unbox throws NullReferenceException for a null stored
            // value and InvalidCastException for any boxed type other than int, including long or
            // short.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X");
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // The store receives the SmartNumericValue<int> as given, while GetX reads this key
            // back as a boxed int.
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }


        /// <summary>
        /// Same guard pattern as X.
        /// </summary>
        private bool supressY = false;
		[ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get
            {
                return GetY();
            }
            set
            {
                if (supressY)
                    return;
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

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            // Same int unbox and conversion as GetX, with the same exceptions for null or non-int
            // values.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y");
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }


        /// <summary>
        /// Same guard pattern as X, for the width.
        /// </summary>
        private bool supressWidth = false;
		[ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Width
        {
            get
            {
                return GetWidth();
            }
            set
            {
                if (supressWidth)
                    return;
                try
                {
                    supressWidth = true;
                    SetWidth(value);
                }
                finally
                {
                    supressWidth = false;
                }
            }
        }

        private SmartNumericValue<int> GetWidth()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            // Same int unbox and conversion as GetX.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Width");
        }

        private void SetWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Width", newValue);
            OnPropertyChanged("Width");
        }


        /// <summary>
        /// Same guard pattern as X, for the height.
        /// </summary>
        private bool supressHeight = false;
		[ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Height
        {
            get
            {
                return GetHeight();
            }
            set
            {
                if (supressHeight)
                    return;
                try
                {
                    supressHeight = true;
                    SetHeight(value);
                }
                finally
                {
                    supressHeight = false;
                }
            }
        }

        private SmartNumericValue<int> GetHeight()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            // Same int unbox and conversion as GetX.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Height");
        }

        private void SetHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Height", newValue);
            OnPropertyChanged("Height");
        }


        /// <summary>
        /// Guard for the border width; nested writes to LineWidth during its own write are dropped.
        /// </summary>
        private bool supressLineWidth = false;
		[DisplayName("Border Width")]
        public TSize LineWidth
        {
            get
            {
                return GetLineWidth();
            }
            set
            {
                if (supressLineWidth)
                    return;
                try
                {
                    supressLineWidth = true;
                    SetLineWidth(value);
                }
                finally
                {
                    supressLineWidth = false;
                }
            }
        }

        private TSize GetLineWidth()
        {
            if (DataObjectsInternal == null)
                return default(TSize);

            // Unboxing to TSize requires the store to hold exactly that type under this key; a
            // null stored value throws.
            return (TSize)GetDataObjectPropertyValue("LineWidth");
        }

        private void SetLineWidth(TSize newValue)
        {
            SetDataObjectPropertyValue("LineWidth", newValue);
            OnPropertyChanged("LineWidth");
        }


        /// <summary>
        /// Guard for the border color, same pattern as the other properties.
        /// </summary>
        private bool supressColor = false;
		[DisplayName("Border Color")]
        public uint Color
        {
            get
            {
                return GetColor();
            }
            set
            {
                if (supressColor)
                    return;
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

        private uint GetColor()
        {
            if (DataObjectsInternal == null)
                return default(uint);

            // Unboxing to uint is exact: a boxed int holding the same bits still throws
            // InvalidCastException, so the store must keep this key as uint.
            return (uint)GetDataObjectPropertyValue("Color");
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
        }


        /// <summary>
        /// Guard for FileName; it also covers the assignment made by SelectFileName.
        /// </summary>
        private bool supressFileName = false;
		[HiddenWhenPlacing]
        public string FileName
        {
            get
            {
                return GetFileName();
            }
            set
            {
                if (supressFileName)
                    return;
                try
                {
                    supressFileName = true;
                    SetFileName(value);
                }
                finally
                {
                    supressFileName = false;
                }
            }
        }

        private string GetFileName()
        {
            if (DataObjectsInternal == null)
                return default(string);

            // A reference cast; a stored null is returned as null, the same as when there are no
            // data objects.
            return (string)GetDataObjectPropertyValue("FileName");
        }

        private void SetFileName(string newValue)
        {
            // Store first, then notify, so a listener that re-reads FileName after a dialog pick
            // sees the chosen path.
            SetDataObjectPropertyValue("FileName", newValue);
            OnPropertyChanged("FileName");
        }


        /// <summary>
        /// Same guard pattern, for the embedded flag.
        /// </summary>
        private bool supressEmbedImage = false;
		[DisplayName("Embedded")]
        [HiddenWhenPlacing]
        public bool EmbedImage
        {
            get
            {
                return GetEmbedImage();
            }
            set
            {
                if (supressEmbedImage)
                    return;
                try
                {
                    supressEmbedImage = true;
                    SetEmbedImage(value);
                }
                finally
                {
                    supressEmbedImage = false;
                }
            }
        }

        private bool GetEmbedImage()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            // Unboxing to bool: a null or non-bool stored value throws instead of returning false.
            return (bool)GetDataObjectPropertyValue("EmbedImage");
        }

        private void SetEmbedImage(bool newValue)
        {
            SetDataObjectPropertyValue("EmbedImage", newValue);
            OnPropertyChanged("EmbedImage");
        }


        /// <summary>
        /// Same guard pattern, for the border-on flag.
        /// </summary>
        private bool supressIsSolid = false;
		[DisplayName("Border On")]
        public bool IsSolid
        {
            get
            {
                return GetIsSolid();
            }
            set
            {
                if (supressIsSolid)
                    return;
                try
                {
                    supressIsSolid = true;
                    SetIsSolid(value);
                }
                finally
                {
                    supressIsSolid = false;
                }
            }
        }

        private bool GetIsSolid()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            // Same bool unbox as GetEmbedImage.
            return (bool)GetDataObjectPropertyValue("IsSolid");
        }

        private void SetIsSolid(bool newValue)
        {
            SetDataObjectPropertyValue("IsSolid", newValue);
            OnPropertyChanged("IsSolid");
        }


        /// <summary>
        /// Same guard pattern, for KeepAspect.
        /// </summary>
        private bool supressKeepAspect = false;
		public bool KeepAspect
        {
            get
            {
                return GetKeepAspect();
            }
            set
            {
                if (supressKeepAspect)
                    return;
                try
                {
                    supressKeepAspect = true;
                    SetKeepAspect(value);
                }
                finally
                {
                    supressKeepAspect = false;
                }
            }
        }

        private bool GetKeepAspect()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            // Same bool unbox as GetEmbedImage.
            return (bool)GetDataObjectPropertyValue("KeepAspect");
        }

        private void SetKeepAspect(bool newValue)
        {
            SetDataObjectPropertyValue("KeepAspect", newValue);
            OnPropertyChanged("KeepAspect");
        }


        /// <summary>
        /// Same guard pattern, for Locked.
        /// </summary>
        private bool supressLocked = false;
		public bool Locked
        {
            get
            {
                return GetLocked();
            }
            set
            {
                if (supressLocked)
                    return;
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

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            // Same bool unbox as GetEmbedImage.
            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

    }
}
