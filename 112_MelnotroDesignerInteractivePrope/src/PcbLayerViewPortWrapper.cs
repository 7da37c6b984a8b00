/*
 * Extends the layer wrapper for a viewport layer list. It adds a visibility flag kept on the
 * wrapper, with an event raised when the flag changes, and sorts the layer into a category with a
 * display label for grouping.
 */
using System;

using Melnotro.Designer.InteractiveProperties.Contracts;

using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLayerViewPortWrapper : PcbLayerWrapper, INotifyObject
    {
        /// <summary>
        /// Kept only on this wrapper; it is neither read from nor written to the layer.
        /// </summary>
        private bool isVisible;

        public event EventHandler<EventArgs> OnVisibleChanged;

        public PcbLayerViewPortWrapper(object wrappedObject) : base(wrappedObject)
        {
        }

        public PcbLayerViewPortWrapper(string emptyValue) : base(emptyValue)
        {
        }

        public PcbLayerViewPortWrapper(object wrappedObject, string layerName) : base(wrappedObject, layerName)
        {
        }

        public PcbLayerViewPortWrapper(object wrappedObject, string layerName, Color layerColor) : base(wrappedObject, layerName, layerColor, false)
        {
        }

        /// <summary>
        /// Subscribers get OnVisibleChanged before the property notification; setting the same
        /// value raises neither.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    OnOnVisibleChanged();
                    NotifyPropertyChanged(nameof(IsVisible));
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins. For example, a paste layer that
        /// also reported as signal would be Mask. Any layer matching none of the checks falls into
        /// Mechanical.
        /// </summary>
        public PcbLayerCategory Category
        {
            get
            {
                if (IsBackGroundLayer)
                {
                    return PcbLayerCategory.None;
                }

                if (IsOverlayLayer)
                {
                    return PcbLayerCategory.Silkscreen;
                }

                if (IsPaste || IsSolder)
                {
                    return PcbLayerCategory.Mask;
                }

                if (IsInternalPlane)
                {
                    return PcbLayerCategory.InternalPlanes;
                }

                if (IsSignal)
                {
                    return PcbLayerCategory.Signal;
                }

                if (IsKeepOutLayer || IsMultiLayer || IsDrillGuide || IsDrillDrawing || IsPadHoleLayer || IsViaHoleLayer)
                {
                    return PcbLayerCategory.Other;
                }

                return PcbLayerCategory.Mechanical;
            }
        }

        /// <summary>
        /// None, and any value not listed, give an empty label.
        /// </summary>
        public string CategoryDescription
        {
            get
            {
                switch (Category)
                {
                    case PcbLayerCategory.None:
                        return string.Empty;
                    case PcbLayerCategory.Signal:
                        return "Signal";
                    case PcbLayerCategory.InternalPlanes:
                        return "Internal Planes";
                    case PcbLayerCategory.Silkscreen:
                        return "Silkscreen";
                    case PcbLayerCategory.Mask:
                        return "Mask";
                    case PcbLayerCategory.Mechanical:
                        return "Mechanical";
                    case PcbLayerCategory.Other:
                        return "Other";
                    default:
                        return string.Empty;
                }
            }
        }

        #region INotifyObject Members
        /// <summary>
        /// Raises only IsVisible; Category and CategoryDescription are not refreshed here.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("IsVisible");
        }
        #endregion

        /// <summary>
        /// Virtual so derived wrappers can add behaviour; it raises the event with EventArgs.Empty.
        /// </summary>
        protected virtual void OnOnVisibleChanged()
        {
            OnVisibleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
