/*
 * Wraps one schematic footprint implementation object for the properties view. The constructor
 * stores the implementation, sets up a lazy lookup of its first datafile link and caches its name,
 * description and current flag, which NotifyPropertiesChanged reloads. The library identifier kind
 * and identifier are read through that link on demand. After Dispose clears the reference, getters
 * return null or false and ChangeCurrent does nothing, while Remove hands the wrapper back to its
 * owning data object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;
using RT_Library;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchFootprintWrapper : BaseExtrernalInterfaceWrapper, ISchFootprint, IWrapperGroupEdit<ISchFootprint>
    {
        #region Fields
        /// <summary>
        /// The owner that Remove reports to; the empty-value constructor leaves it unset.
        /// </summary>
        private readonly IWrapperGroupEditDataObject<SchFootprintWrapper> dataObject;

        private ISch_Implementation wrapper;
        private bool isDisposed;

        /// <summary>
        /// Resolved on the first read of LibIdentifierKind or LibraryIdentifier and kept
        /// afterwards; NotifyPropertiesChanged does not reset it.
        /// </summary>
        private Lazy<ISch_ModelDatafileLink> datafileLink;

        private string name;
        private string description;
        private bool isCurrent;

        /// <summary>
        /// Both are cached after the first non-null read; a null result is not kept, so it is
        /// looked up again on every read.
        /// </summary>
        private TLibIdentifierKind? libIdentifierKind;
        private string libraryIdentifier;
        #endregion

        #region Constructors
        public SchFootprintWrapper(object footPrintImplementation, IWrapperGroupEditDataObject<SchFootprintWrapper> dataObject)
            : base(footPrintImplementation)
        {
            this.dataObject = dataObject;
            // The cast throws when the wrapped object is not an ISch_Implementation.
            wrapper = (ISch_Implementation)WrappedObject;
            datafileLink = new Lazy<ISch_ModelDatafileLink>(GetModelDatafileLink);

            ReloadData();
        }
        /// <summary>
        /// Empty-value entry: the implementation, owner and lazy link all stay unset.
        /// </summary>
        public SchFootprintWrapper(string emptyValue)
            : base(emptyValue)
        {
        }
        #endregion



        #region Properties
        /// <summary>
        /// Reads the model name live from the implementation rather than from the cached name
        /// field.
        /// </summary>
        public override string ToString()
        {
            if (isDisposed)
            {
                return EmptyValue;
            }

            if (WrappedObject == null)
            {
                return EmptyValue;
            }

            return wrapper.GetState_ModelName();
        }


        public string UniqueId
        {
            get
            {
                if (isDisposed)
                {
                    return null;
                }

                return wrapper.GetState_UniqueId();
            }
        }
        #endregion

        public void NotifyPropertiesChanged()
        {
            ReloadData();

            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("IsCurrent");
            NotifyPropertyChanged("Description");
        }

        #region ISchFootprint Members
        public string Name
        {
            get 
            {
                if (isDisposed)
                {
                    return null;
                }

                return name; 
            }
        }

        public string Description
        {
            get 
            {
                if (isDisposed)
                {
                    return null;
                }

                return description;
            }
        }
        
        public bool IsCurrent 
        {
            get 
            {
                if (isDisposed)
                {
                    return false;
                }

                return isCurrent;
            }
            // Updates only the cached field and raises the change; the implementation itself is
            // written by ChangeCurrent.
            set
            {
                isCurrent = value;
                NotifyPropertyChanged("IsCurrent", true);
            }
        }

        public TLibIdentifierKind? LibIdentifierKind
        {
            get 
            {
                if (isDisposed)
                {
                    return null;
                }

                if (libIdentifierKind == null)
                {
                    return libIdentifierKind = datafileLink.Value?.GetState_LibIdentifierKind();
                }

                return libIdentifierKind;
            }
        }

        public string LibraryIdentifier
        {
            get 
            {
                if (isDisposed)
                {
                    return null;
                }

                if (libraryIdentifier == null)
                {
                    return libraryIdentifier = GetLibraryIdentifier();
                }

                return libraryIdentifier;
            }
        }

        /// <summary>
        /// Writes the flag to both the implementation and the cache without raising a change
        /// notification.
        /// </summary>
        public void ChangeCurrent(bool current)
        {
            if (isDisposed) return;
            wrapper.SetState_IsCurrent(current);
            isCurrent = current;
        }
        #endregion
        
        /// <summary>
        /// The fields are cleared only once, but base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if(!isDisposed)
            {
                wrapper = null;
                isDisposed = true;
            }
            
            base.Dispose(isDisposing);
        }

        #region Private
        /// <summary>
        /// Uses only the first link; with no links the result is null, and Lazy keeps that null.
        /// </summary>
        private ISch_ModelDatafileLink GetModelDatafileLink()
        {
            if (isDisposed)
            {
                return null;
            }

            if (wrapper.GetState_DatafileLinkCount() <= 0)
            {
                return null;
            }

            return wrapper.GetState_SchDatafileLink(0);
        }

        private void ReloadData()
        {
            if (isDisposed)
            {
                return;
            }

            description = wrapper.GetState_Description();
            name = wrapper.GetState_ModelName();
            isCurrent = wrapper.GetState_IsCurrent();
        }

        /// <summary>
        /// Database table names and disk file names use the link's library identifier, and a full
        /// path uses its location. Any other kind, including a null kind, gives an empty string,
        /// which LibraryIdentifier then caches because it is not null.
        /// </summary>
        private string GetLibraryIdentifier()
        {
            if (datafileLink.Value == null)
            {
                return null;
            }

            switch (LibIdentifierKind)
            {
                case TLibIdentifierKind.eIdIsDatabaseTableName:
                case TLibIdentifierKind.eIdIsDiskFilename:
                    return datafileLink.Value.GetState_LibraryIdentifier();
                case TLibIdentifierKind.eIdIsFullPath:
                    return datafileLink.Value.GetState_Location();
            }

            return string.Empty;
        }
        #endregion


        public IEnumerable<ISchFootprint> Wrappers { get; }
        /// <summary>
        /// Removal is delegated to the owning data object.
        /// </summary>
        public void Remove()
        {
            dataObject.RemoveWrapper(this);
        }
    }
}
