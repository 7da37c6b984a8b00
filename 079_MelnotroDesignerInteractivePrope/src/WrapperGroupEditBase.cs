using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Common
{
    /// <summary>
    /// One row that stands for the same row of several selected objects: it reads a value all
    /// wrappers share and writes a value to every wrapper.
    /// </summary>
    public abstract class WrapperGroupEditBase<T> : INotifyPropertyChanged where T : class, IWrapperGroupEdit
    {
        private readonly IAnalyticsService analyticsService;

        protected WrapperGroupEditBase(IEnumerable<T> wrappers, IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService)
            : this(wrappers, dataObjects, null, analyticsService)
        {
        }

        protected WrapperGroupEditBase(IEnumerable<T> wrappers, IEnumerable<IDataObject> dataObjects, IViewModel viewModel, IAnalyticsService analyticsService)
        {
            Wrappers = wrappers?.ToList();
            DataObjects = dataObjects;
            ViewModel = viewModel;
            this.analyticsService = analyticsService;
        }

        public IEnumerable<T> Wrappers { get; }

        public IEnumerable<IDataObject> DataObjects { get; }

        public IViewModel ViewModel { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The value every wrapper shares; default when they differ or there is none.</summary>
        protected TResult GetPropertyValue<TResult>(Func<T, TResult> getter)
        {
            var values = (Wrappers ?? Enumerable.Empty<T>()).Select(getter).Distinct().Take(2).ToList();
            return values.Count == 1 ? values[0] : default;
        }

        /// <summary>True when every wrapper has the same value.</summary>
        protected bool GetDefinedValue<TResult>(Func<T, TResult> getter)
        {
            return (Wrappers ?? Enumerable.Empty<T>()).Select(getter).Distinct().Take(2).Count() < 2;
        }

        /// <summary>The kind of row the analytics report names; none by default.</summary>
        protected virtual string EditTypeName => null;

        /// <summary>The key the grid keeps a selected row by.</summary>
        public virtual int SelectionKey => GetHashCode();

        protected void SetValue(Action<T> setter)
        {
            foreach (var wrapper in Wrappers ?? Enumerable.Empty<T>())
            {
                setter(wrapper);
            }
        }

        protected void AnalyticsReportPropertyChanged(string propertyName)
        {
            if (analyticsService != null && analyticsService.Enabled)
            {
                analyticsService.ReportPropertyValueChanged(ViewModel, propertyName);
            }
        }

        public void Remove()
        {
            foreach (var wrapper in (Wrappers ?? Enumerable.Empty<T>()).ToList())
            {
                wrapper.Remove();
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
