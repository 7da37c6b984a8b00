/*
 * Presents several footprint wrappers as one footprint for editing many objects at once, reading
 * each property through the base GetPropertyValue across the wrappers. Only IsCurrent can be set:
 * the value is pushed to every wrapper, reported to analytics and announced, in that order.
 * Wrappers and Remove are exposed through the group-edit interfaces by forwarding to the base.
 */
using System.Collections.Generic;
using System.ComponentModel;

using RT_Library;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchFootprintWrapperGroupEdit : WrapperGroupEditBase<ISchFootprint>, ISchFootprint, IWrapperGroupEdit<ISchFootprint>
    {
        protected override string EditTypeName { get; } = "Footprint";

        public SchFootprintWrapperGroupEdit(IEnumerable<SchFootprintWrapper> wrappers, IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, analyticsService)
        {

        }

        public SchFootprintWrapperGroupEdit(IEnumerable<SchFootprintWrapper> wrappers, IEnumerable<IDataObject> dataObjects, IViewModel viewModel,  IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, viewModel, analyticsService)
        {
        }

        #region Properties
        public string Name
        {
            get
            {
                return GetPropertyValue(p => p.Name);
            }
        }

        public string Description
        {
            get 
            { 
                return GetPropertyValue(p => p.Description); 
            }
        }

        public TLibIdentifierKind? LibIdentifierKind
        {
            get
            {
                return GetPropertyValue(p => p.LibIdentifierKind);
            }
        }

        public string LibraryIdentifier
        {
            get 
            {
                return GetPropertyValue(p => p.LibraryIdentifier);
            }
       }

        public string UniqueId
        {
            get
            {
                return GetPropertyValue(p => p.UniqueId);
            }
        }
        #endregion

        /// <summary>
        /// Reads true only when both the combined value and IsCurrentDefined are true.
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                return GetPropertyValue(p => p.IsCurrent) && IsCurrentDefined;
            }
            set
            {
                SetValue(p => p.IsCurrent = value);
                AnalyticsReportPropertyChanged("IsCurrent");
                OnPropertyChanged("IsCurrent");
            }
        }

        private bool IsCurrentDefined
        {
            get
            {
                return GetDefinedValue(p => p.IsCurrent);
            }
        }
        /// <summary>
        /// Does nothing for the group; changes to the current flag go through the IsCurrent setter.
        /// </summary>
        public void ChangeCurrent(bool current)
        {
            
        }


        /// <summary>
        /// Raises only Name; the other properties are not re-announced here.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            OnPropertyChanged("Name");
        }

        /// <summary>
        /// Shows the combined name as GetPropertyValue produces it.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Explicit interface implementation that forwards to the base Wrappers collection.
        /// </summary>
        IEnumerable<ISchFootprint> IWrapperGroupEdit<ISchFootprint>.Wrappers
        {
            get
            {
                return Wrappers;
            }
        }
        void IWrapperGroupEdit.Remove()
        {
            base.Remove();
        }

    }
}
