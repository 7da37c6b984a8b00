/*
 * Adds note-specific fields (author, collapsed state and a solid flag) to the text-frame
 * properties inherited from SchTextFrameViewModel, and types the wrapped data objects as
 * SchNoteDataObject. Each setter passes through a per-property flag that ignores re-entrant
 * assignments while the private Set method writes through the base class by name and raises change
 * notification. The flag is cleared in finally, so a failed write does not block later edits.
 * Getters return null or false while no data objects are attached.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public class SchNoteViewModel : SchTextFrameViewModel
    {   
        #region MiscProperties

        /// <summary>
        /// Describes the type of IDataObject associated with this ViewModel.
        /// </summary>
        [ViewGeneratorIgnore]
        public override System.Type DataObjectType
        {
            get { return typeof(SchNoteDataObject); }
        }

        /// <summary>
        /// Returns the set of IDataObject items wrapped by this ViewModel, as properly-typed actual objects.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchNoteDataObject> DataObjects
        {
            // Cast is lazy, so an item that is not a SchNoteDataObject throws InvalidCastException
            // only when enumerated.
            get { return DataObjectsInternal?.Cast<SchNoteDataObject>(); }
            set
            {
                // This is a reference comparison, so assigning the same collection again raises no
                // notification.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get { return "Note"; }
        }

        #endregion //MiscProperties

        #region Properties

        public string Author
        {
            get { return GetAuthor(); }
            set
            {
                if (!supressAuthor)
                {
                    try
                    {
                        supressAuthor = true;
                        SetAuthor(value);
                    }
                    finally
                    {
                        supressAuthor = false;
                    }
                }
            }
        }
        private bool supressAuthor;

        public bool Collapsed
        {
            get { return GetCollapsed(); }
            set
            {
                if (!supressCollapsed)
                {
                    try
                    {
                        supressCollapsed = true;
                        SetCollapsed(value);
                    }
                    finally
                    {
                        supressCollapsed = false;
                    }
                }
            }
        }
        private bool supressCollapsed;

        [ViewGeneratorIgnore]
        public bool IsSolid
        {
            get { return GetIsSolid(); }
            set
            {
                if (!supressIsSolid)
                {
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
        }
        private bool supressIsSolid;

        #endregion //Properties

        #region Methods

        private string GetAuthor()
        {
            // Returns null, not an empty string, while no data objects are attached.
            if (DataObjectsInternal == null)
                return null;

            return (string)GetDataObjectPropertyValue(nameof(Author));
        }

        private void SetAuthor(string newValue)
        {
            // The value is written before it is announced, so notification handlers read the new
            // author.
            SetDataObjectPropertyValue(nameof(Author), newValue);
            OnPropertyChanged(nameof(Author));
        }

        private bool GetCollapsed()
        {
            // Notes read as expanded (false) while no data objects are attached.
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue(nameof(Collapsed));
        }

        private void SetCollapsed(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Collapsed), newValue);
            OnPropertyChanged(nameof(Collapsed));
        }

        private bool GetIsSolid()
        {
            // Reads as not solid (false) while no data objects are attached.
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue(nameof(IsSolid));
        }

        private void SetIsSolid(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsSolid), newValue);
            OnPropertyChanged(nameof(IsSolid));
        }

        #endregion //Methods
        
        #region Constructors

        public SchNoteViewModel()
        {
        }

        #endregion //Constructors
    }
}
