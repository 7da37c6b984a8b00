/*
 * Base view model for one physical model of a harness. Each editable view setting reads from the
 * wrapped model and falls back to a default when there is none. Setting a value does not write it
 * directly: the write is packaged as a delegate and handed to ApplySettingsToLayoutDrawingAsync.
 * That method marks the view model as loading, awaits the subclass's UpdatePhysicalModel with the
 * model's image parameter and the delegate, and then re-raises every setting so the view shows the
 * stored values.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Rt_Schematic;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels
{
    public abstract class SchHarnessPhysicalModelViewModelBase : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Bound flag that is true while an update awaits the source.
        /// </summary>
        private bool isLoadingPhysicalModel;
        private bool showDetails;
        private RelayCommand removeItemCommand;

        #endregion

        #region Construction

        protected SchHarnessPhysicalModelViewModelBase(SchPhysicalModelWrapper physicalModel, ISchPhysicalModelSource physicalModelSource)
        {
            this.PhysicalModel = physicalModel;
            this.PhysicalModelSource = physicalModelSource;
        }

        #endregion

        #region Properties

        protected ISchPhysicalModelSource PhysicalModelSource { get; }

        public ICommand RemoveItemCommand
        {
            get
            {
                // Created on first use and reused afterwards. The can-execute predicate always
                // returns true, and the command parameter is ignored by RemoveItem.
                return removeItemCommand ?? (removeItemCommand = new RelayCommand(
                    param => this.RemoveItem(param),
                    p => true,
                    nameof(RemoveItemCommand),
                    this));
            }
        }

        public SchPhysicalModelWrapper PhysicalModel { get; }

        public Dictionary<TPhysicalModelViewSide, string> ViewSides => EnumsDescriptionUtils.PhysicalModelViewSides;

        public Dictionary<TRotationBy90, string> Rotations => EnumsDescriptionUtils.RotationBy90Description;

        public List<double> Zooms => EnumsDescriptionUtils.Zooms;


        [HiddenWhenPlacing]
        public TPhysicalModelViewType ViewType
        {
            // Without a wrapped model the getters report neutral defaults, such as no view type,
            // no side, rotation 0, zoom 1, size 0 and hidden.
            get => this.PhysicalModel?.ViewType ?? TPhysicalModelViewType.ePMV_None;
            set
            {
                // The setter only starts an update when the value differs, so rebinding an
                // unchanged value does not trigger a redraw.
                if (this.PhysicalModel?.ViewType != value)
                {
                    // The assignment is deferred into a delegate, so the source receives it
                    // together with the image parameter and the wrapper is not written here.
                    this.ApplySettingsToLayoutDrawingAsync(() => this.PhysicalModel.ViewType = value);
                }
            }
        }

        [HiddenWhenPlacing]
        public string ViewName
        {
            get => this.PhysicalModel?.ViewName ?? null;
            set
            {
                // Uses ordinal string comparison, so names that differ only in case still count as
                // a change.
                if (!string.Equals(this.PhysicalModel?.ViewName, value))
                {
                    this.ApplySettingsToLayoutDrawingAsync(() => this.PhysicalModel.ViewName = value);
                }
            }
        }

        [HiddenWhenPlacing]
        public TPhysicalModelViewSide ViewSide
        {
            get => this.PhysicalModel?.ViewSide ?? TPhysicalModelViewSide.ePMVS_None;
            set
            {
                if (this.PhysicalModel?.ViewSide != value)
                {
                    this.ApplySettingsToLayoutDrawingAsync(() => this.PhysicalModel.ViewSide = value);
                }
            }
        }

        [HiddenWhenPlacing]
        public TRotationBy90 Rotation
        {
            get => this.PhysicalModel?.Rotation ?? TRotationBy90.eRotateBy_0;
            set
            {
                if (this.PhysicalModel?.Rotation != value)
                {
                    this.ApplySettingsToLayoutDrawingAsync(() => this.PhysicalModel.Rotation = value);
                }
            }
        }

        [HiddenWhenPlacing]
        public double Zoom
        {
            get => this.PhysicalModel?.Zoom ?? 1;
            set
            {
                if (this.PhysicalModel?.Zoom != value)
                {
                    this.ApplySettingsToLayoutDrawingAsync(() => this.PhysicalModel.Zoom = value);
                }
            }
        }

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Width
        {
            // The wrapper stores a plain int, and the cast wraps it so the length converter named
            // in the attribute can format it.
            get => (SmartNumericValue<int>)(this.PhysicalModel?.Width ?? 0);
            set
            {
                // The comparison is made on the raw int, so only a different integer value starts
                // an update.
                if (this.PhysicalModel?.Width != (int)value)
                {
                    this.ApplySettingsToLayoutDrawingAsync(() => this.PhysicalModel.Width = (int)value);
                }
            }
        }

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Height
        {
            get => (SmartNumericValue<int>)(this.PhysicalModel?.Height ?? 0);
            set
            {
                if (this.PhysicalModel?.Height != (int)value)
                {
                    this.ApplySettingsToLayoutDrawingAsync(() => this.PhysicalModel.Height = (int)value);
                }
            }
        }

        [HiddenWhenPlacing]
        public bool KeepAspectRatio
        {
            get => this.PhysicalModel?.KeepAspectRatio ?? false;
            set
            {
                if (this.PhysicalModel?.KeepAspectRatio != value)
                {
                    this.ApplySettingsToLayoutDrawingAsync(() => this.PhysicalModel.KeepAspectRatio = value);
                }
            }
        }

        public bool IsLoadingPhysicalModel
        {
            get => this.isLoadingPhysicalModel;
            set
            {
                // No equality check is made, so every assignment raises a change, even one that
                // sets the same value.
                this.isLoadingPhysicalModel = value;
                OnPropertyChanged(nameof(IsLoadingPhysicalModel));
            }
        }

        public bool ShowDetails
        {
            get => this.showDetails;
            set
            {
                this.showDetails = value;
                OnPropertyChanged(nameof(ShowDetails));
            }
        }

        public bool IsHidden
        {
            // Unlike the view settings, this setter writes the wrapper directly and starts no
            // drawing update.
            get => this.PhysicalModel?.IsHidden ?? true;
            set => this.PhysicalModel.IsHidden = value;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Overrides call the base method after raising their own properties. ViewType and IsHidden
        /// are not among the properties raised here.
        /// </summary>
        public virtual void NotifyPropertiesChanged()
        {
            OnPropertyChanged(nameof(ViewName));
            OnPropertyChanged(nameof(ViewSide));
            OnPropertyChanged(nameof(Rotation));
            OnPropertyChanged(nameof(Zoom));
            OnPropertyChanged(nameof(Width));
            OnPropertyChanged(nameof(Height));
            OnPropertyChanged(nameof(KeepAspectRatio));
            // The loading flag is raised as well, so a refresh also updates the busy indicator.
            OnPropertyChanged(nameof(IsLoadingPhysicalModel));
        }

        #endregion

        #region Private and protected functions

        private void RemoveItem(object param)
        {
            this.PhysicalModelSource.RemovePhysicalModel(this.PhysicalModel);
        }

        /// <summary>
        /// The flag is set before the await, and the finally block resets it even when the update
        /// throws. NotifyPropertiesChanged and postAction run only after a successful update.
        /// </summary>
        public async void ApplySettingsToLayoutDrawingAsync(Action datamodelSetter, Action postAction = null)
        {
            this.IsLoadingPhysicalModel = true;
            try
            {                
                // A null wrapper passes a null image parameter.
                await UpdatePhysicalModel(this.PhysicalModel?.Parameter, datamodelSetter);
                this.NotifyPropertiesChanged();    
                postAction?.Invoke();
            }
            finally
            {
                this.IsLoadingPhysicalModel = false;
            }
        }

        /// <summary>
        /// Subclasses choose which source overload arguments to pass, and they must forward
        /// datamodelSetter.
        /// </summary>
        protected abstract Task<ISch_ImageParameter> UpdatePhysicalModel(ISch_ImageParameter imageParameter, Action datamodelSetter);

        #endregion
    }
}
