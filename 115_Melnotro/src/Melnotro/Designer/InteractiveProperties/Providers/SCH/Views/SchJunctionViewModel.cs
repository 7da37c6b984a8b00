/*
 * Presents a schematic junction in the property editor: integer coordinates, a size, a color and a
 * lock flag. Each is read from and written to the base-class data-object store under a string key.
 * Every property has the same three parts. A guard flag drops a nested write to that property
 * while one is running, a getter returns the type's default when there are no data objects, and a
 * setter writes the store before raising a change notification for that name. No behavior types,
 * converters or display-name attributes are declared here, so these properties appear under their
 * own names with their raw values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;


namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
	public class SchJunctionViewModel : SchGraphicalObjectViewModel
    {
        /// <summary>
		/// This property is required to work around the lack of support for generics in MEF.
		/// </summary>
		[ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchJunctionDataObject);

        /// <summary>
		/// This property is required to work around the lack of support for generics in MEF.
		/// </summary>
		[ViewGeneratorIgnore]
        public IEnumerable<SchJunctionDataObject> DataObjects
        {
            get
            {
                // Cast is lazy: a null store yields null, and an element that is not a
                // SchJunctionDataObject throws InvalidCastException only during enumeration.
                return DataObjectsInternal?.Cast<SchJunctionDataObject>();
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
        public override string DataObjectTypeDisplayName => "Junction";


        /// <summary>
        /// Re-entrancy guard for X: a nested write to X during an X write returns at once, and the
        /// finally block clears the flag even if the write throws.
        /// </summary>
        private bool supressX = false;
		public int X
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

        private int GetX()
        {
            if (DataObjectsInternal == null)
                return default(int);

            // X is exposed as a raw int, so the stored value is only unboxed. A null stored value
            // throws NullReferenceException and any boxed type other than int throws
            // InvalidCastException.
            return (int)GetDataObjectPropertyValue("X");
        }

        private void SetX(int newValue)
        {
            // The store is written before the notification, so listeners that re-read X see the
            // new value.
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }


        /// <summary>
        /// Same guard pattern as X.
        /// </summary>
        private bool supressY = false;
		public int Y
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

        private int GetY()
        {
            if (DataObjectsInternal == null)
                return default(int);

            // Same int unbox as GetX.
            return (int)GetDataObjectPropertyValue("Y");
        }

        private void SetY(int newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }


        /// <summary>
        /// Same guard pattern, for the junction size.
        /// </summary>
        private bool supressSize = false;
		public TSize Size
        {
            get
            {
                return GetSize();
            }
            set
            {
                if (supressSize)
                    return;
                try
                {
                    supressSize = true;
                    SetSize(value);
                }
                finally
                {
                    supressSize = false;
                }
            }
        }

        private TSize GetSize()
        {
            if (DataObjectsInternal == null)
                return default(TSize);

            // Unboxing to TSize requires the store to hold exactly that type under this key.
            return (TSize)GetDataObjectPropertyValue("Size");
        }

        private void SetSize(TSize newValue)
        {
            SetDataObjectPropertyValue("Size", newValue);
            OnPropertyChanged("Size");
        }


        /// <summary>
        /// Same guard pattern, for the color.
        /// </summary>
        private bool supressColor = false;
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

            // Unboxing to uint is exact: a boxed int with the same bits still throws
            // InvalidCastException.
            return (uint)GetDataObjectPropertyValue("Color");
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged("Color");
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

            // Unboxing to bool: a null stored value throws here, although an absent collection
            // returns false.
            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

    }
}
