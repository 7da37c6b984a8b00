/*
 * Exposes read-only net properties of selected connection lines to a property view. Each public
 * property calls a private getter that returns null when no data objects are set, and otherwise
 * reads the value by property name through the base class. NetClassName has its own rule for
 * whether its value is defined: it compares the Net of every selected line with the first one.
 * Every other property falls back to the base rule.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbConnectionLineViewModel : PcbPrimitiveViewModel
    {
        #region Constructors

        public PcbConnectionLineViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService)
        {
        }

        #endregion

        #region ViewModelBase

        public override bool GetPropertyValueDefined(IViewModelProperty prop)
        {
            if (prop.Name == nameof(NetClassName))
            {
                // With no data objects firstValue is null and the value counts as defined, as
                // for an empty selection.
                var firstValue = DataObjects?.FirstOrDefault()?.Net;
                // Compares each Net with the first using ==, so a single selected line always
                // matches itself and counts as defined.
                return DataObjects?.All(o => o.Net == firstValue) ?? true;
            }
            return base.GetPropertyValueDefined(prop);
        }

        #endregion

        #region Public Properties

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbConnectionLineDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbConnectionLineDataObject> DataObjects
        {
            // Cast is lazy, so an element of another type throws only when the sequence is
            // enumerated.
            get => DataObjectsInternal?.Cast<PcbConnectionLineDataObject>();
            set
            {
                // Reference check, so assigning the same collection again raises no change
                // notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "Connection Line";
            }
        }

        public string NetClassName
        {
            get
            {
                return GetNetClassName();
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<long> NetLength
        {
            get
            {
                return GetNetLength();
            }
        }

        public string NetName
        {
            get
            {
                return GetNetName();
            }
        }

        #endregion

        #region Data Model Getters and Setters

        private string GetNetClassName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (string)GetDataObjectPropertyValue(nameof(NetClassName));
        }

        private SmartNumericValue<long> GetNetLength()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            // The stored value must be a boxed long for the unboxing cast, and a boxed int would
            // throw here. It is then converted to SmartNumericValue<long> on return.
            return (long)GetDataObjectPropertyValue(nameof(NetLength));
        }

        private string GetNetName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            return (string)GetDataObjectPropertyValue(nameof(NetName));
        }

        #endregion
    }
}
