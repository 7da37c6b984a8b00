/*
 * Presents a drill span for property editing. It inherits the stack-wide settings of
 * BaseLayerStackDataObject and adds span-specific members read from an ILayerStackDrillSpanEntity
 * parent. Values pass straight through to the parent, and setters write only on change.
 */
using System;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager.Integrations;
using Melnotro.LayerStackManager.Integrations.DrillSpan;
using Melnotro.LayerStackManager.Integrations.Board;
using Melnotro.LayerStackManager.Module.IppIntegration.Adapters;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    public class LsmDrillSpanDataObject : BaseLayerStackDataObject
    {
        public LsmDrillSpanDataObject() { }
        public LsmDrillSpanDataObject(ILayerStackDrillSpanEntity parentObject, IDataObjectHelper dataObjectHelper) :
            base(parentObject, dataObjectHelper)
        {
        }

        /// <summary>
        /// Unlike the inherited members, the span members here dereference this cast without a null
        /// check, so they need a parent of type ILayerStackDrillSpanEntity.
        /// </summary>
        protected ILayerStackDrillSpanEntity ParentObject => base.ParentObject as ILayerStackDrillSpanEntity;

        public override int ObjectId => 4;

        public bool IsDrillSpanSelected => ParentObject.IsDrillSpanSelected;

        public string Name
        {
            get => ParentObject.Name;
            set { if (ParentObject.Name != value) ParentObject.Name = value; }
        }

        public Guid? StartLayerId
        {
            get => ParentObject.StartLayerId;
            set
            {
                // Null start or stop ids are ignored, so a span's end layers can be changed here
                // but not cleared.
                if (value != null && ParentObject.StartLayerId != value) ParentObject.StartLayerId = value;
            }
        }
        public Guid? StopLayerId
        {
            get => ParentObject.StopLayerId;
            set
            {
                if (value != null && ParentObject.StopLayerId != value) ParentObject.StopLayerId = value;
            }
        }

        public bool IsSymmetric
        {
            get => ParentObject.IsSymmetric;
            set { if (ParentObject.IsSymmetric != value) ParentObject.IsSymmetric = value; }
        }

        /// <summary>
        /// CanBeSymmetric and its reason text are settable pass-throughs like IsSymmetric, and this
        /// class applies no rule tying them to IsSymmetric.
        /// </summary>
        public bool CanBeSymmetric
        {
            get => ParentObject.CanBeSymmetric;
            set { if (ParentObject.CanBeSymmetric != value) ParentObject.CanBeSymmetric = value; }
        }

        public string CanNotBeSymmetricReason
        {
            get => ParentObject.CanNotBeSymmetricReason;
            set { if (ParentObject.CanNotBeSymmetricReason != value) ParentObject.CanNotBeSymmetricReason = value; }
        }

        public ConductiveLayerItem[] AvailableDrillSpanStartStopLayers => ParentObject.AvailableDrillSpanStartStopLayers;

        public IValidationResult DrillSpanValidationResults => ParentObject.DrillSpanValidationResults;
    }
}
