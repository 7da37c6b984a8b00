/*
 * Presents a layer-stack via-types entity as a data object, which the factory selects for entities
 * whose type value is 3. Every getter and setter reaches ParentObject without a null check, unlike
 * the impedance object, so each member requires a via-types parent. Setters compare with the
 * current entity value and skip the write when it is unchanged. The start and stop layer setters
 * also ignore null, so clearing either id in the UI leaves the entity's layer as it was. The
 * remaining read-only members pass through the entity's option lists and validation results.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.Integrations.ViaSpan;
using Melnotro.LayerStackManager.Module.IppIntegration.Adapters;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    public class LsmViaSpanDataObject : BaseLayerStackDataObject
    {
        public LsmViaSpanDataObject()
        {
            // Required for ScanningActivatorData activation (via empty ctor), but not meaningful to be used
        }

        public LsmViaSpanDataObject(ILayerStackViaTypesEntity parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper) { }

        /// <summary>
        /// The 'as' cast yields null for a parent of any other entity type. Members then throw
        /// NullReferenceException because they do not guard against null.
        /// </summary>
        protected new ILayerStackViaTypesEntity ParentObject => base.ParentObject as ILayerStackViaTypesEntity;

        public override int ObjectId => 3;

        /// <summary>
        /// Read-only flag, so there is no setter to guard.
        /// </summary>
        public bool IsViaSpanSelected => ParentObject.IsViaSpanSelected;

        public string Name
        {
            get => ParentObject.Name;
            set
            {
                if (ParentObject.Name == value)
                {
                    return;
                }

                ParentObject.Name = value;
            }
        }

        public bool CanEdit
        {
            get => ParentObject.CanEdit;
            set
            {
                if (ParentObject.CanEdit == value)
                {
                    return;
                }

                ParentObject.CanEdit = value;
            }
        }

        public ViaSpanType ViaType
        {
            get => ParentObject.ViaType;
            set
            {
                if (ParentObject.ViaType == value)
                {
                    return;
                }

                ParentObject.ViaType = value;
            }
        }

        public Guid? StartLayerId
        {
            get => ParentObject.StartLayerId;
            set
            {
                if (ParentObject.StartLayerId == value)
                {
                    return;
                }

                // The entity property takes a non-nullable Guid, so a null value is dropped and
                // the current start layer stays.
                if(value is not null)
                {
                    ParentObject.StartLayerId = value.Value;
                }
            }
        }

        public Guid? StopLayerId
        {
            get => ParentObject.StopLayerId;
            set
            {
                if (ParentObject.StopLayerId == value)
                {
                    return;
                }

                // The same rule applies here: a null stop layer is ignored rather than cleared.
                if (value is not null)
                {
                    ParentObject.StopLayerId = value.Value;
                }
            }
        }

        public bool IsSymmetric
        {
            get => ParentObject.IsSymmetric;
            set
            {
                if (ParentObject.IsSymmetric == value)
                {
                    return;
                }

                ParentObject.IsSymmetric = value;
            }
        }

        public bool CanBeSymmetric
        {
            get => ParentObject.CanBeSymmetric;
            set
            {
                if (ParentObject.CanBeSymmetric == value)
                {
                    return;
                }

                ParentObject.CanBeSymmetric = value;
            }
        }

        public string CanNotBeSymmetricReason
        {
            get => ParentObject.CanNotBeSymmetricReason;
            set
            {
                if (ParentObject.CanNotBeSymmetricReason == value)
                {
                    return;
                }

                ParentObject.CanNotBeSymmetricReason = value;
            }
        }

        /// <summary>
        /// Choices for ViaType, returned as the entity's own array.
        /// </summary>
        public ViaSpanItem[] AvailableViaTypes
            => ParentObject.AvailableViaTypes;

        /// <summary>
        /// Conductive layers offered for StartLayerId and StopLayerId.
        /// </summary>
        public ConductiveLayerItem[] AvailableViaSpanStartStopLayers
            => ParentObject.AvailableViaSpanStartStopLayers;

        public IValidationResult ViaSpanValidationResults =>
            ParentObject.ViaSpanValidationResults;
    }
}
