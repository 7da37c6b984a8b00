/*
 * Abstract base for PCB primitives that can act as keepouts, between the net-primitive view model
 * and concrete ones such as the fill view model. It adds Layer, with RestrictedOnLayer as an
 * alias, plus the Keepout flag and five per-object-kind keepout flags. Each is read from and
 * written to the selection by name through a guarded setter. It also supplies the choice lists for
 * the mask mode and the layer, hides net properties when a keepout is selected, appends "Keepout"
 * to the help topic, and refreshes the layer choices on every reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public abstract class PcbKeepoutPrimitiveViewModel : PcbNetPrimitiveViewModel
    {
        protected PcbKeepoutPrimitiveViewModel(INavigationPcbService navigationPcbService, ISettingsService settingsService) : base(navigationPcbService, settingsService)
        {
        }

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // Lists only the keepout behavior. A subclass that overrides this, like the fill view
            // model, has to repeat that behavior in its own list to keep it.
            return new List<Type>()
            {
                typeof(PcbKeepoutPrimitiveBehavior),
            };
        }
        
        public override IEnumerable<object> GetPropertyPossibleValues(System.Reflection.PropertyInfo prop)
        {
            // The choice list depends on the property name. The mask mode uses the shared static
            // list, the restricted layer uses the first selected object's layers, and any other
            // property goes to the base.
            switch (prop.Name)
            {
                case "SolderMaskExpansionMode":
                    return PcbPrimitiveViewModel.MaskExpansionModePossibleValues;
                
                case nameof(RestrictedOnLayer):
                    // Only the first selected object supplies layers, so a mixed selection shows
                    // that object's list. The result is null when nothing is selected, when the
                    // first object is not a PcbPrimitiveDataObject, or when the returned list
                    // cannot be used as IEnumerable<object>.
                    var obj = DataObjectsInternal?.FirstOrDefault();
                    return ((obj as PcbPrimitiveDataObject))?.GetLayerListInDisplayOrder(true, false, false, false, true) as IEnumerable<object>;
                
                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        /// <inheritdoc />
        public override bool IsAdvancedPropertyExcluded(IViewModelProperty property)
        {
            switch (property.Name)
            {
                case nameof(IsNetInformationShown):
                case nameof(Net):
                {
                    // Net properties are hidden once any selected object of the keepout data type
                    // has Keepout set. With no selection the base decides. A selection that holds
                    // no keepout-type objects gives false, not the base result.
                    return DataObjectsInternal?.OfType<PcbKeepoutPrimitiveDataObject>().Any((x) => x.Keepout) ?? base.IsAdvancedPropertyExcluded(property);
                }
            }

            return base.IsAdvancedPropertyExcluded(property);
        }

        public override string HelpTopic
        {
            get
            {
                var dataObjectId = GetDataObjectIdForHelpTopic();
                // For example, an id of "Fill" gives "FillKeepout". A null or empty id falls back
                // to the view model's Title. The fill subclass strips the suffix again for
                // non-keepout fills.
                if (!string.IsNullOrEmpty(dataObjectId))
                {
                    return dataObjectId + nameof(Keepout);
                }
                else
                {
                    return Title;
                }

            }
        }

        protected override void OnReload()
        {
            base.OnReload();
            // Runs after the base reload so the layer choices are rebuilt from the newly loaded
            // selection, whose first object supplies the list.
            UpdatePossibleValues(GetPropertyByName(nameof(RestrictedOnLayer)));
        }


        #region AbstractPcbArcViewModel

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbArcDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbArcDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<PcbArcDataObject>(); }
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// Subclasses such as the fill view model override this label with their own.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Keepout";

        #endregion

        #region PcbPrimitiveLayerRestrictionWithCustomArraysBehavior
        /// <summary>
        /// Alias of Layer. Reads and writes go through Layer's getter and guarded setter, and the
        /// attribute ties it to the data object's "Layer" property, so both names edit the same
        /// value.
        /// </summary>
        [DataObjectPropertyName("Layer")]
        public IBaseWrapper RestrictedOnLayer
        {
            get { return Layer; }
            set { Layer = value; }
        }
        #endregion

        #region PcbKeepoutPrimitiveBehavior
                        
        /// <summary>
        /// A null layer value from the selection comes back as the empty-selection entry of the
        /// layer list rather than as null (see GetLayer).
        /// </summary>
        public IBaseWrapper Layer
        {
            get
            {
                return GetLayer();
            }
            set
            {
                // Same guard as the other properties. A nested set of Layer during SetLayer is
                // dropped, including one arriving through RestrictedOnLayer.
                if (!supressLayer)
                {
                    try
                    {
                        supressLayer = true;
                        SetLayer(value);
                    }
                    finally
                    {
                        supressLayer = false;
                    }
                }
            }
        }

        private bool supressLayer;

        /// <summary>
        /// Read by this class and its subclasses to choose the display name, help topic, focused
        /// property and net-property visibility.
        /// </summary>
        public bool Keepout
        {
            get
            {
                return GetKeepout();
            }
            set
            {
                if (!supressKeepout)
                {
                    try
                    {
                        supressKeepout = true;
                        SetKeepout(value);
                    }
                    finally
                    {
                        supressKeepout = false;
                    }
                }
            }
        }

        private bool supressKeepout;

        /// <summary>
        /// The five IsKeepoutFor flags each map to a data-object property of the same name and
        /// share the guarded write path.
        /// </summary>
        public bool IsKeepoutForTrack
        {
            get
            {
                return GetIsKeepoutForTrack();
            }
            set
            {
                if (!supressIsKeepoutForTrack)
                {
                    try
                    {
                        supressIsKeepoutForTrack = true;
                        SetIsKeepoutForTrack(value);
                    }
                    finally
                    {
                        supressIsKeepoutForTrack = false;
                    }
                }
            }
        }

        private bool supressIsKeepoutForTrack;

        public bool IsKeepoutForVia
        {
            get
            {
                return GetIsKeepoutForVia();
            }
            set
            {
                if (!supressIsKeepoutForVia)
                {
                    try
                    {
                        supressIsKeepoutForVia = true;
                        SetIsKeepoutForVia(value);
                    }
                    finally
                    {
                        supressIsKeepoutForVia = false;
                    }
                }
            }
        }

        private bool supressIsKeepoutForVia;

        public bool IsKeepoutForCopper
        {
            get
            {
                return GetIsKeepoutForCopper();
            }
            set
            {
                if (!supressIsKeepoutForCopper)
                {
                    try
                    {
                        supressIsKeepoutForCopper = true;
                        SetIsKeepoutForCopper(value);
                    }
                    finally
                    {
                        supressIsKeepoutForCopper = false;
                    }
                }
            }
        }

        private bool supressIsKeepoutForCopper;

        public bool IsKeepoutForSmdPad
        {
            get
            {
                return GetIsKeepoutForSmdPad();
            }
            set
            {
                if (!supressIsKeepoutForSmdPad)
                {
                    try
                    {
                        supressIsKeepoutForSmdPad = true;
                        SetIsKeepoutForSmdPad(value);
                    }
                    finally
                    {
                        supressIsKeepoutForSmdPad = false;
                    }
                }
            }
        }

        private bool supressIsKeepoutForSmdPad;

        public bool IsKeepoutForThPad
        {
            get
            {
                return GetIsKeepoutForThPad();
            }
            set
            {
                if (!supressIsKeepoutForThPad)
                {
                    try
                    {
                        supressIsKeepoutForThPad = true;
                        SetIsKeepoutForThPad(value);
                    }
                    finally
                    {
                        supressIsKeepoutForThPad = false;
                    }
                }
            }
        }

        private bool supressIsKeepoutForThPad;
        #endregion

        #region PcbKeepoutPrimitiveBehavior
        private IBaseWrapper GetLayer()
        {
            // Raw layer object from the selection. Null is treated as nothing chosen.
            var value = GetDataObjectPropertyValue(nameof(Layer));

            if (value == null)
                return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;

            // Wraps the raw layer object as a PcbLayer wrapper for the view.
            var wrapper = WrapExternalObject(value, BaseWrapperType.PcbLayer);
            return wrapper;
        }

        private void SetLayer(IBaseWrapper newValue)
        {
            // Unwraps before writing, so the data object receives the raw layer object. A null
            // wrapper writes null.
            SetDataObjectPropertyValue(nameof(Layer), newValue?.WrappedObject);
            OnPropertyChanged(nameof(Layer));
        }

        private bool GetKeepout()
        {
            // With no selection, the primitive reads as not a keepout.
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue(nameof(Keepout));
        }

        private void SetKeepout(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Keepout), newValue);
            OnPropertyChanged(nameof(Keepout));
        }

        private bool GetIsKeepoutForTrack()
        {
            // Each flag getter returns false with no selection and otherwise unboxes the
            // data-object value as a bool.
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue(nameof(IsKeepoutForTrack));
        }

        private void SetIsKeepoutForTrack(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsKeepoutForTrack), newValue);
            OnPropertyChanged(nameof(IsKeepoutForTrack));
        }

        private bool GetIsKeepoutForVia()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue(nameof(IsKeepoutForVia));
        }

        private void SetIsKeepoutForVia(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsKeepoutForVia), newValue);
            OnPropertyChanged(nameof(IsKeepoutForVia));
        }

        private bool GetIsKeepoutForCopper()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue(nameof(IsKeepoutForCopper));
        }

        private void SetIsKeepoutForCopper(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsKeepoutForCopper), newValue);
            OnPropertyChanged(nameof(IsKeepoutForCopper));
        }

        private bool GetIsKeepoutForSmdPad()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue(nameof(IsKeepoutForSmdPad));
        }

        private void SetIsKeepoutForSmdPad(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsKeepoutForSmdPad), newValue);
            OnPropertyChanged(nameof(IsKeepoutForSmdPad));
        }

        private bool GetIsKeepoutForThPad()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue(nameof(IsKeepoutForThPad));
        }

        private void SetIsKeepoutForThPad(bool newValue)
        {
            // Writes before notifying, so listeners read back the new flag.
            SetDataObjectPropertyValue(nameof(IsKeepoutForThPad), newValue);
            OnPropertyChanged(nameof(IsKeepoutForThPad));
        }
        #endregion
    }
}
