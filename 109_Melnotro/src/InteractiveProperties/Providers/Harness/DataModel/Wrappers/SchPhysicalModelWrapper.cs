/*
 * Exposes the view settings of a physical-model image parameter (view type, name and side,
 * rotation, zoom, size, aspect lock, associated part and hidden flag) as bindable properties.
 * Getters other than IsHidden cast the parameter to ISchImageParameter and fall back to a default
 * (zero, false or null) when it is not one. Setters write to the parameter and raise a
 * notification for the edited property. Width and Height honour KeepAspectRatio by resizing both
 * dimensions together.
 */
using System.Runtime.CompilerServices;
using InteractiveProperties.Providers.Harness.DataModel.Helpers;
using SCHInterfaces;
using Rt_Schematic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers
{
    public class SchPhysicalModelWrapper: SchGraphicalObjectDataObject, INotifyObject
    {
        public SchPhysicalModelWrapper(ISch_ImageParameter wrappedObject)
        {
            Parameter = wrappedObject;
        }

        public ISch_ImageParameter Parameter { get; }

        public TPhysicalModelViewType ViewType
        {
            get => (Parameter as ISchImageParameter)?.GetState_ViewType() ?? default;
            // Setters cast without a null check, so they require Parameter to be an
            // ISchImageParameter.
            set
            {
                (Parameter as ISchImageParameter).SetState_ViewType(value);
                OnPropertyChanged(nameof(ViewType));
            }
        }

        public string ViewName
        {
            get => (Parameter as ISchImageParameter)?.GetState_ViewName();
            set
            {
                (Parameter as ISchImageParameter).SetState_ViewName(value);
                OnPropertyChanged(nameof(ViewName));
            }
        }
        public TPhysicalModelViewSide ViewSide
        {
            get => (Parameter as ISchImageParameter)?.GetState_ViewSide() ?? default;
            set
            {
                (Parameter as ISchImageParameter).SetState_ViewSide(value);
                OnPropertyChanged(nameof(ViewSide));
            }
        }
        
        public TRotationBy90 Rotation
        {
            get => (Parameter as ISchImageParameter)?.GetState_Rotation() ?? default;
            set
            {
                (Parameter as ISchImageParameter).SetState_Rotation(value);
                OnPropertyChanged(nameof(Rotation));
            }
        }
        
        public double Zoom
        {
            get => (Parameter as ISchImageParameter)?.GetState_Zoom() ?? 0;
            set
            {
                (Parameter as ISchImageParameter).SetState_Zoom(value);
                OnPropertyChanged(nameof(Zoom));
            }
        }
        
        public int Width
        {
            get => (Parameter as ISchImageParameter)?.GetState_Width() ?? 0;
            set 
            {
                // With the ratio locked, the helper receives the current size and the requested
                // size with the height unchanged. Both returned dimensions are stored and
                // notified, because either may change.
                if (KeepAspectRatio)
                {
                    var size = PhysicalModelUtils.ApplyAspectRatio(Width, Height, value, Height);
                    
                    if (Parameter is ISchImageParameter imageParameter)
                    {
                        imageParameter.SetState_Width(size.width);
                        imageParameter.SetState_Height(size.height);
                        OnPropertyChanged(nameof(Width));
                        OnPropertyChanged(nameof(Height));
                    }
                }
                else
                {
                    // Without the lock only the width changes, written through InvokeDomainMethod
                    // on the parameter.
                    InvokeDomainMethod(Parameter, () => (Parameter as ISchImageParameter).SetState_Width(value));
                    OnPropertyChanged(nameof(Width));
                }
            }
        }
        
        public int Height
        {
            get => (Parameter as ISchImageParameter)?.GetState_Height() ?? 0;
            set
            {   
                if (KeepAspectRatio)
                {
                    // Mirrors Width: the requested height is passed with the width held at its
                    // current value.
                    var size = PhysicalModelUtils.ApplyAspectRatio(Width, Height, Width, value);
                    if (Parameter is ISchImageParameter imageParameter)
                    {
                        imageParameter.SetState_Width(size.width);
                        imageParameter.SetState_Height(size.height);
                        OnPropertyChanged(nameof(Width));
                        OnPropertyChanged(nameof(Height));
                    }
                }
                else
                {
                    InvokeDomainMethod(Parameter, () => (Parameter as ISchImageParameter).SetState_Height(value));
                    OnPropertyChanged(nameof(Height));
                }
            }
        }
        
        public bool KeepAspectRatio
        {
            get => (Parameter as ISchImageParameter)?.GetState_KeepAspectRatio() ?? false;
            set
            {
                (Parameter as ISchImageParameter).SetState_KeepAspectRatio(value);
                OnPropertyChanged(nameof(KeepAspectRatio));
            }
        }
        
        public string AssociatedPartUniqueId
        {
            get => (Parameter as ISchImageParameter)?.GetState_AssociatedPartUniqueId();
            set
            {
                (Parameter as ISchImageParameter).SetState_AssociatedPartUniqueId(value);
                OnPropertyChanged(nameof(AssociatedPartUniqueId));
            }
        }
        
        public bool IsHidden
        {
            // A null parameter reads as hidden; a write to a null parameter does nothing because
            // of the null-conditional call.
            get => Parameter?.GetState_IsHidden() ?? true;
            set => InvokeDomainMethod(Parameter, () => Parameter?.SetState_IsHidden(value));
        }
        
        /// <summary>
        /// Lets callers refresh the bound view and size values in one call.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            OnPropertyChanged(nameof(ViewName));
            OnPropertyChanged(nameof(ViewSide));
            OnPropertyChanged(nameof(Rotation));
            OnPropertyChanged(nameof(Zoom));
            OnPropertyChanged(nameof(Width));
            OnPropertyChanged(nameof(Height));
            OnPropertyChanged(nameof(KeepAspectRatio));
        }
    }
}
